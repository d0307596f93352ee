/*
 * Reads sales, stock, hierarchy and report data through stored procedures and maps the returned
 * result sets onto business models. Each method builds a DbParam array, calls Db.GetDataSet, and
 * walks the rows of the first table, with later tables holding totals, checklists or further
 * lookup lists. GetRoleCodeFromUserId is shared: the stock report, conversion report, delivery
 * search and enquiry search call it first and pass the resulting role code to their procedure. The
 * delivery view and both search methods treat the first row's result column as a status, where
 * zero or less means the procedure's message is returned with no data. Several methods catch
 * exceptions and report them through a Message property instead of throwing.
 */
namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    using Zalbevan.CDMS.BusinessModel.Admin;
    using Zalbevan.CDMS.BusinessModel.Reports;
    using Zalbevan.CDMS.BusinessModel.Sales;
    using Zalbevan.CDMS.BusinessModel.Sync;
    using Zalbevan.CDMS.Common;
    using Zalbevan.CDMS.Repository.Contracts.Admin;
    using Zalbevan.CDMS.Repository.Contracts.Sales;
    using System;
    using System.Collections.Generic;
    using System.Data;


    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Returns the Id/Name pairs produced by the salesman-by-manager procedure for the given
        /// parent and company. Only the first result table is read. A null dataset or one with no
        /// tables gives an empty list, never null.
        /// </summary>
        public List<IdName> GetSalesmenByManager(int parentId, int companyId)
        {
            var result = new List<IdName>();
            DbParam[] dbParam = new DbParam[]
            {
        new DbParam("@parent_id", parentId, SqlDbType.Int),
        new DbParam("@company_id", companyId, SqlDbType.Int)
            };

            var ds = Db.GetDataSet("usp_mst_get_salesman_by_salesmanager", dbParam);
            if (ds != null && ds.Tables.Count > 0)
            {
                // Each row must carry both Id and Name columns, because the DataRow name indexer
                // throws when a column is missing.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    result.Add(new IdName
                    {
                        Id = Db.ToInteger(row["Id"]),
                        Name = Db.ToString(row["Name"])
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Returns one page of the vehicle stock report together with the overall row count. The
        /// caller's filters are combined with the session user's id and role so the procedure can
        /// scope the rows. The count comes from a second result set, so the caller can page without
        /// a separate query.
        /// </summary>
        public (IList<VehicleStock> VehicleStockList, int TotalRecords) GetVehicleStockList(
            int companyId,
            int dealerId,
            int? branchId = null,
            int? modelId = null,
            int? variantId = null,
            string financialYear = null,
            DateTime? fromDate = null,
            DateTime? toDate = null,
            string search = null,
            int pageNo = 1,
            int pageSize = 20)
        {
            var VehicleStockL = new List<VehicleStock>();
            // Stays 0 when the procedure returns no second table or that table has no rows, so
            // callers cannot tell "no count returned" from "zero matches".
            int totalRecords = 0;

            // The role is looked up from the session user, and that same user id is sent as
            // @LoginUserId, so the two parameters always describe one user. A failed lookup yields
            // an empty role rather than an exception, because GetRoleCodeFromUserId swallows
            // errors.
            string LoginRole = GetRoleCodeFromUserId(Common.Session_UserId());
            // The nullable filters are passed as they come. Only the search text is coalesced to
            // an empty string, so the procedure receives "" rather than null for it.
            var parameters = new List<DbParam>
    {
        new DbParam("@CompanyId", companyId, SqlDbType.Int),
        new DbParam("@DealerId", dealerId, SqlDbType.Int),
        new DbParam("@BranchId", branchId, SqlDbType.Int),
        new DbParam("@ModelId", modelId, SqlDbType.Int),
        new DbParam("@VariantId", variantId, SqlDbType.Int),
        new DbParam("@FinancialYear", financialYear, SqlDbType.NVarChar),
        new DbParam("@FromDate", fromDate, SqlDbType.Date),
        new DbParam("@ToDate", toDate, SqlDbType.Date),
        new DbParam("@Search", search ?? "", SqlDbType.NVarChar),
        new DbParam("@PageNo", pageNo, SqlDbType.Int),
        new DbParam("@PageSize", pageSize, SqlDbType.Int),
        new DbParam("@LoginUserId", Common.Session_UserId(), SqlDbType.Int),
         new DbParam("@LoginRole", LoginRole, SqlDbType.NVarChar),

            };

            var dsVehicleStock = Db.GetDataSet("sp_GetVehicleStockReport", parameters.ToArray());

            // With a null dataset, the null-conditional makes the comparison null > 0, which is
            // false, so the method falls through and returns an empty list with a count of 0.
            if (dsVehicleStock?.Tables.Count > 0)
            {
                // Data rows
                if (dsVehicleStock.Tables[0].Rows.Count > 0)
                {
                    // Rows are mapped in the order the procedure returns them. pageNo and pageSize
                    // are applied by the procedure, not here.
                    foreach (DataRow dr in dsVehicleStock.Tables[0].Rows)
                    {
                        VehicleStockL.Add(FillVehicleStock(dr));
                    }
                }

                // Total count from second result set (if exists)
                if (dsVehicleStock.Tables.Count > 1 && dsVehicleStock.Tables[1].Rows.Count > 0)
                {
                    // Only the first row of the second table is read. Its TotalRecords value must
                    // be non-null, since Convert.ToInt32 throws on DBNull and nothing in this
                    // method catches it.
                    totalRecords = Convert.ToInt32(dsVehicleStock.Tables[1].Rows[0]["TotalRecords"]);
                }
            }

            return (VehicleStockL, totalRecords);
        }

        /// <summary>
        /// Maps one stock-report row onto a VehicleStock. Every listed column must be present in
        /// the result set, because the name indexer throws on an unknown column, and that exception
        /// propagates to GetVehicleStockList's caller.
        /// </summary>
        private VehicleStock FillVehicleStock(DataRow row)
        {
            return new VehicleStock
            {
                DealerShip = Db.ToString(row["Dealer"]),
                AdmStockId = Db.ToInt(row["AdmStockId"]),
                SerialNo = Db.ToString(row["SerialNo"]),
                EngineNo = Db.ToString(row["EngineNo"]),
                Colour = Db.ToString(row["Colour"]),
                MfgYear = Db.ToString(row["MfgYear"]),
                MfgMonth = Db.ToString(row["MfgMonth"]),
                InvoiceNo = Db.ToString(row["InvoiceNo"]),
                InvoiceDate = Db.ToDateTime(row["InvoiceDate"]),
                BinNo = Db.ToString(row["BinNo"]),
                BinLocation = Db.ToString(row["BinLocation"]),
                MaterialCode = Db.ToString(row["MaterialCode"]),
                MaterialName = Db.ToString(row["MaterialName"]),
                MaterialDescription = Db.ToString(row["MaterialDescription"]),
                ModelCode = Db.ToString(row["ModelCode"]),
                ModelName = Db.ToString(row["ModelName"]),
                ModelDescription = Db.ToString(row["ModelDescription"]),
                DealerName = Db.ToString(row["DealerName"]),
                BranchId = Db.ToInt(row["BranchId"]),
                FinancialYear = Db.ToString(row["FinancialYear"])
            };
        }

        /// <summary>
        /// Returns the role_code of the first employee row for the user. It returns an empty string
        /// when the dataset is null, has no tables or rows, or when any exception is thrown, so
        /// callers get the same value for "no role" and "lookup failed".
        /// </summary>
        public string GetRoleCodeFromUserId(int userId)
        {
            string role = string.Empty;

            try
            {
                DbParam[] dbParam = new DbParam[1];
                dbParam[0] = new DbParam("@UserId", userId, SqlDbType.Int);

                DataSet dsEmployeeDetail = Db.GetDataSet("usp_GetEmployeeDetailsByUserId", dbParam);

                // Only the first row is used. If the procedure returns several rows for one user,
                // the rest are ignored.
                if (dsEmployeeDetail != null && dsEmployeeDetail.Tables.Count > 0 && dsEmployeeDetail.Tables[0].Rows.Count > 0)
                {
                    role = Db.ToString(dsEmployeeDetail.Tables[0].Rows[0]["role_code"]);
                }
            }
            catch (Exception)
            {
                // Any failure, including a database error, is reduced to an empty role so that the
                // report and search methods that call this one can still run.
                role = string.Empty;
            }

            return role;
        }

        /// <summary>
        /// Reads the zone, area office, dealer, vendor and state for a user and role from the first
        /// row of the hierarchy procedure. When no row comes back, the default-constructed
        /// EmployeeHierarchy from the first line is returned instead of null. Exceptions are not
        /// caught here.
        /// </summary>
        public EmployeeHierarchy GetEmployeeHierarchy(int admUserId, string role)
        {
            EmployeeHierarchy result = new EmployeeHierarchy();

            DbParam[] dbParam = new DbParam[]
            {
        new DbParam("@adm_user_id", admUserId, SqlDbType.Int),
        new DbParam("@role", role, SqlDbType.VarChar)
            };

            DataSet ds = Db.GetDataSet("usp_get_employee_hierarchy", dbParam);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Additional rows beyond the first are ignored, so the procedure is expected to
                // resolve one hierarchy per user and role.
                var row = ds.Tables[0].Rows[0];

                result = new EmployeeHierarchy
                {
                    ZoneId = Db.ToInteger(row["mst_zone_id"]),
                    ZoneName = Db.ToString(row["zone_name"]),
                    AreaOfficeId = Db.ToInteger(row["mst_AreaOffice_id"]),
                    AreaOfficeName = Db.ToString(row["area_office_name"]),
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    DealerName = Db.ToString(row["dealer_name"]),
                    VendorId= Db.ToInt( row["mst_vendor_id"]),
                    VendorName= Db.ToString(row["vendor_name"]),
                    StateId = Db.ToInteger(row["state_id"]),
                    StateName = Db.ToString(row["state_name"])
                };
            }

            return result;
        }

        /// <summary>
        /// Builds the lead/conversion report for a user and dealer. The role code is derived from
        /// criteria.UserId rather than taken from the caller. On every path, including exceptions,
        /// listConversionEnquiryDetails is set to a non-null list and Message describes the
        /// outcome.
        /// </summary>
        public ConversionEnquiry_Detailed GetConversionEnquiryReportDetails(ConversionEnquiryReportSearch_Criteria criteria)
        {
            ConversionEnquiry_Detailed conversionDetails = new ConversionEnquiry_Detailed();
            
            try
            {
                // Get role code for the user
                string roleCode = GetRoleCodeFromUserId(criteria.UserId);
                
                DbParam[] dbParams = new DbParam[3];
                // The coalesce keeps the parameter non-null even if the role lookup produces null,
                // so the procedure always receives a string.
                dbParams[0] = new DbParam("@role", roleCode ?? string.Empty, SqlDbType.VarChar);
                dbParams[1] = new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int);
                dbParams[2] = new DbParam("@user_id", criteria.UserId, SqlDbType.Int);
                
                DataSet ds = Db.GetDataSet("usp_reports_get_lead_data", dbParams);
                
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    conversionDetails.listConversionEnquiryDetails = new List<ConversionEnquiryDetail>();
                    
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // EnquiryDate and InvoiceDate are kept as the strings the procedure
                        // returns, while ActionDate is checked against DBNull first so that a
                        // missing action date reaches the model as null instead of passing through
                        // Db.ToDateTime.
                        var conversionEnquiryDetail = new ConversionEnquiryDetail
                        {
                            StatusType = Db.ToString(dr["StatusType"]),
                            EnquiryId = Db.ToInteger(dr["EnquiryId"]),
                            EnquiryNumber = Db.ToString(dr["EnquiryNumber"]),
                            EnquiryDate = Db.ToString(dr["EnquiryDate"]),
                            InvoiceDate = Db.ToString(dr["InvoiceDate"]),
                            InvoiceNo = Db.ToString(dr["InvoiceNo"]),
                            ChassisNumber = Db.ToString(dr["ChassisNumber"]),
                            MobileNumber = Db.ToString(dr["MobileNumber"]),
                            CustomerName = Db.ToString(dr["CustomerName"]),
                            FatherName = Db.ToString(dr["FatherName"]),
                            Address = Db.ToString(dr["Address"]),
                            Pincode = Db.ToString(dr["Pincode"]),
                            ModelName = Db.ToString(dr["ModelName"]),
                            SalesmanName = Db.ToString(dr["SalesmanName"]),
                            Status = Db.ToString(dr["Status"]),
                            UserId = Db.ToInteger(dr["UserId"]),
                            UserName = Db.ToString(dr["UserName"]),
                            ActionDate = dr["ActionDate"] != DBNull.Value ? (DateTime?)Db.ToDateTime(dr["ActionDate"]) : null,
                            DecisionName = Db.ToString(dr["DecisionName"]),
                            Remarks = Db.ToString(dr["Remarks"]),
                        };

                        conversionDetails.listConversionEnquiryDetails.Add(conversionEnquiryDetail);
                    }
                    
                    // The count reflects rows mapped in this call. With 3 result rows the message
                    // reads "Found 3 records".
                    conversionDetails.Message = $"Found {conversionDetails.listConversionEnquiryDetails.Count} records";
                }
                else
                {
                    conversionDetails.listConversionEnquiryDetails = new List<ConversionEnquiryDetail>();
                    conversionDetails.Message = "No records found for the selected criteria";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown partway through mapping, discards the rows
                // already collected. The replacement below leaves an empty list beside the error
                // text.
                conversionDetails.Message = $"Error occurred while fetching data: {ex.Message}";
                conversionDetails.listConversionEnquiryDetails = new List<ConversionEnquiryDetail>();
            }
            
            return conversionDetails;
        }

        /// <summary>
        /// Loads one delivery record with its checklist, identified by delivery challan id and/or
        /// enquiry id. Either id may be null and is then sent as DBNull. The first result table
        /// carries a status, a message and the header fields in the same row. The second table,
        /// when present, holds checklist items.
        /// </summary>
        public M_DeliveryDetailsView GetDeliveryDetailsView(int? deliveryChallanId, int? enquiryId, M_Lead_Request request)
        {
            // This initial object is what the caller receives on the failure paths (status ≤ 0, no
            // rows, or an exception before the replacement below), so its checklist is already
            // non-null there.
            var deliveryDetails = new M_DeliveryDetailsView
            {
                DeliveryChallanCheckList = new List<M_DeliveryChallanCheckList>(),
                Message = "Initializing delivery details"
            };

            try
            {
                DbParam[] dbParam = new DbParam[6];
                dbParam[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
                dbParam[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
                dbParam[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                dbParam[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                // Sending DBNull explicitly, instead of the nullable itself, lets the procedure
                // see "not supplied" for a missing id. This is how a lookup by enquiry id alone is
                // expressed.
                dbParam[4] = new DbParam("@delivery_challan_id", deliveryChallanId.HasValue ? (object)deliveryChallanId.Value : DBNull.Value, SqlDbType.Int);
                dbParam[5] = new DbParam("@enquiry_id", enquiryId.HasValue ? (object)enquiryId.Value : DBNull.Value, SqlDbType.Int);

                var ds = Db.GetDataSet("usp_api_get_delivery_details", dbParam);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    var row = ds.Tables[0].Rows[0];
                    // A result of zero or less means the procedure declined. Its message column is
                    // then returned to the caller and none of the detail columns are read.
                    int result = Db.ToInteger(row["result"]);

                    if (result <= 0)
                    {
                        deliveryDetails.Message = Db.ToString(row["message"]);
                        return deliveryDetails;
                    }

                    // The whole object is replaced rather than updated, so the initial message is
                    // discarded. With a null deliveryChallanId, the interpolated message ends
                    // after "DeliveryChallanId: " with nothing printed.
                    deliveryDetails = new M_DeliveryDetailsView
                    {
                        // Delivery Challan Info
                        DeliveryChallanCode = Db.ToString(row["DeliveryChallanCode"]),
                        DeliveredDate = Db.ToString(row["DeliveredDate"]),
                        Status = Db.ToString(row["Status"]),

                        // Enquiry Info
                        ProspectCode = Db.ToString(row["ProspectCode"]),
                        ProspectDate = Db.ToString(row["ProspectDate"]),
                        EnquiryType = Db.ToString(row["EnquiryType"]),
                        SourceOfEnquiry = Db.ToString(row["SourceOfEnquiry"]),
                        SalesPerson = Db.ToString(row["SalesPerson"]),
                        Remarks = Db.ToString(row["Remarks"]),

                        // Model & Stock Info
                        ModelCode = Db.ToString(row["ModelCode"]),
                        ModelName = Db.ToString(row["ModelName"]),
                        AllotmentTractorColour = Db.ToString(row["AllotmentTractorColour"]),
                        AllotmentTractorChasisNo = Db.ToString(row["AllotmentTractorChasisNo"]),
                        AllotmentTractorEngineNo = Db.ToString(row["AllotmentTractorEngineNo"]),

                        // Vehicle Delivery Info
                        VehicleDeliveryFrom = Db.ToString(row["VehicleDeliveryFrom"]),

                        // Customer Info
                        CustomerCode = Db.ToString(row["CustomerCode"]),
                        Name = Db.ToString(row["Name"]),
                        Mobile = Db.ToString(row["Mobile"]),
                        AddressLine1 = Db.ToString(row["AddressLine1"]),
                        AddressLine2 = Db.ToString(row["AddressLine2"]),
                        AddressLine3 = Db.ToString(row["AddressLine3"]),
                        Tehsil = Db.ToString(row["Tehsil"]),
                        City = Db.ToString(row["City"]),
                        State = Db.ToString(row["State"]),
                        PinCode = Db.ToString(row["PinCode"]),
                        Village = Db.ToString(row["Village"]),
                        Country = Db.ToString(row["Country"]),
                        Email = Db.ToString(row["Email"]),

                        // Payment & Finance Info
                        ModeOfPayment = Db.ToString(row["ModeOfPayment"]),
                        IsFinanceRequired = Db.ToInteger(row["IsFinanceRequired"]) == 1,
                        FinanceSchemeName = Db.ToString(row["FinanceSchemeName"]),
                        FinanceInstitution = Db.ToString(row["FinanceInstitution"]),
                        FinanceLocation = Db.ToString(row["FinanceLocation"]),
                        MarginAmount = Db.ToDecimal(row["MarginAmount"]),
                        ExpectedPaymentDate = Db.ToString(row["ExpectedPaymentDate"]),

                        // Exchange Vehicle Info
                        IsExchangeRequired = Db.ToInteger(row["IsExchangeRequired"]) == 1,
                        ExchangeVehicleBrand = Db.ToString(row["ExchangeVehicleBrand"]),
                        ExchangeVehicleModel = Db.ToString(row["ExchangeVehicleModel"]),
                        ExchangeVehicleModelOther = Db.ToString(row["ExchangeVehicleModelOther"]),
                        ExchangeModelYear = Db.ToString(row["ExchangeModelYear"]),
                        ExchangeAmount = Db.ToDecimal(row["ExchangeAmount"]),

                        DeliveryChallanCheckList = new List<M_DeliveryChallanCheckList>(),
                        Message = $"Found delivery details for DeliveryChallanId: {deliveryChallanId}"
                    };

                    // Map CheckList
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        // Checklist rows are added only when the second table exists and has rows.
                        // Otherwise the list stays empty but non-null. IsDelivered is true only
                        // for the value 1, so a stored 2 or a null maps to false.
                        foreach (DataRow checkListRow in ds.Tables[1].Rows)
                        {
                            deliveryDetails.DeliveryChallanCheckList.Add(new M_DeliveryChallanCheckList
                            {
                                CheckListId = Db.ToInteger(checkListRow["CheckListId"]),
                                Name = Db.ToString(checkListRow["Name"]),
                                IsDelivered = Db.ToInteger(checkListRow["IsDelivered"]) == 1
                            });
                        }
                    }
                }
                else
                {
                    deliveryDetails.Message = "No delivery details found for the specified criteria";
                }
            }
            catch (Exception ex)
            {
                // If the exception occurs after the replacement above, the partly filled new
                // object is returned with this error message, not the initial one.
                deliveryDetails.Message = $"Error occurred while fetching delivery details: {ex.Message}";
            }

            return deliveryDetails;
        }

        /// <summary>
        /// Returns one page of delivery records matching the filters. The role code sent to the
        /// procedure is looked up from request.UserId. Empty or null filter strings are sent as
        /// DBNull, so the procedure can treat them as "no filter". Message describes the outcome on
        /// every path.
        /// </summary>
        public DeliverySearchResult GetDeliverySearchList(M_Lead_Request request, DeliverySearchFilters filters, string role, int pageNo, int pageSize)
        {
            var result = new DeliverySearchResult
            {
                DeliveryList = new List<DeliverySearchItem>(),
                Message = "Initializing delivery search"
            };

            try
            {
                // Get role code for the user
                string roleCode = GetRoleCodeFromUserId(request.UserId);
                
                DbParam[] dbParam = new DbParam[11];
                dbParam[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
                dbParam[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
                dbParam[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                dbParam[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                dbParam[4] = new DbParam("@role", roleCode ?? string.Empty, SqlDbType.VarChar);
                // Dates are sent as VarChar strings exactly as the caller supplied them. Their
                // format is not checked or converted here.
                dbParam[5] = new DbParam("@from_date", !string.IsNullOrEmpty(filters.FromDate) ? (object)filters.FromDate : DBNull.Value, SqlDbType.VarChar);
                dbParam[6] = new DbParam("@to_date", !string.IsNullOrEmpty(filters.ToDate) ? (object)filters.ToDate : DBNull.Value, SqlDbType.VarChar);
                dbParam[7] = new DbParam("@customer_name", !string.IsNullOrEmpty(filters.CustomerName) ? (object)filters.CustomerName : DBNull.Value, SqlDbType.VarChar);
                dbParam[8] = new DbParam("@mobile", !string.IsNullOrEmpty(filters.Mobile) ? (object)filters.Mobile : DBNull.Value, SqlDbType.VarChar);
                dbParam[9] = new DbParam("@page_index", pageNo, SqlDbType.Int);
                dbParam[10] = new DbParam("@page_size", pageSize, SqlDbType.Int);

                var ds = Db.GetDataSet("usp_api_get_delivery_search_list", dbParam);

                if (ds != null && ds.Tables.Count > 0)
                {
                    var dataTable = ds.Tables[0];
                    if (dataTable.Rows.Count > 0)
                    {
                        var firstRow = dataTable.Rows[0];
                        // The status is read from the first row only. That row is also mapped
                        // below as a delivery item, so data rows and the status share one table.
                        int resultCode = Db.ToInteger(firstRow["result"]);
                        
                        if (resultCode <= 0)
                        {
                            result.Message = Db.ToString(firstRow["message"]);
                            return result;
                        }

                        // Map delivery items
                        foreach (DataRow row in dataTable.Rows)
                        {
                            result.DeliveryList.Add(new DeliverySearchItem
                            {
                                Id = Db.ToString(row["Id"]),
                                DocumentNumber = Db.ToString(row["DocumentNumber"]),
                                CustomerName = Db.ToString(row["CustomerName"]),
                                Mobile = Db.ToString(row["Mobile"]),
                                Date = Db.ToString(row["Date"]),
                                Status = Db.ToString(row["Status"])
                            });
                        }

                        // Get total records count from second table if available
                        if (ds.Tables.Count > 1)
                        {
                            // Only the first row of the second table is read. If that table is
                            // empty, Rows[0] throws, and the catch below replaces the message
                            // while the already-mapped DeliveryList is kept.
                            result.TotalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalRecords"]);
                        }

                        // TotalRecords is not assigned when only one table comes back, so the
                        // message then shows whatever default the result model holds, not the
                        // number of mapped rows.
                        result.Message = $"Found {result.TotalRecords} delivery records";
                    }
                    else
                    {
                        result.Message = "No delivery records found";
                    }
                }
                else
                {
                    // Reached when the dataset is null or has no tables, which is distinct from a
                    // table with zero rows handled just above.
                    result.Message = "No data returned from search";
                }
            }
            catch (Exception ex)
            {
                result.Message = $"Error occurred while searching deliveries: {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Mirrors GetDeliverySearchList step for step for enquiries. It uses the same eleven
        /// parameters, the status in the first row, and the total in the second table. Only the
        /// procedure name, item type and message texts differ, so a change to one search usually
        /// needs the same change in the other.
        /// </summary>
        public EnquirySearchResult GetEnquirySearchList(M_Lead_Request request, EnquirySearchFilters filters, string role, int pageNo, int pageSize)
        {
            var result = new EnquirySearchResult
            {   
                EnquiryList = new List<EnquirySearchItem>(),
                Message = "Initializing enquiry search"
            };

            try
            {
                // Get role code for the user
                string roleCode = GetRoleCodeFromUserId(request.UserId);
                
                DbParam[] dbParam = new DbParam[11];
                dbParam[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
                dbParam[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
                dbParam[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                dbParam[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                // As in the delivery search, the role code comes from the lookup on
                // request.UserId.
                dbParam[4] = new DbParam("@role", roleCode ?? string.Empty, SqlDbType.VarChar);
                dbParam[5] = new DbParam("@from_date", !string.IsNullOrEmpty(filters.FromDate) ? (object)filters.FromDate : DBNull.Value, SqlDbType.VarChar);
                dbParam[6] = new DbParam("@to_date", !string.IsNullOrEmpty(filters.ToDate) ? (object)filters.ToDate : DBNull.Value, SqlDbType.VarChar);
                dbParam[7] = new DbParam("@customer_name", !string.IsNullOrEmpty(filters.CustomerName) ? (object)filters.CustomerName : DBNull.Value, SqlDbType.VarChar);
                dbParam[8] = new DbParam("@mobile", !string.IsNullOrEmpty(filters.Mobile) ? (object)filters.Mobile : DBNull.Value, SqlDbType.VarChar);
                dbParam[9] = new DbParam("@page_index", pageNo, SqlDbType.Int);
                dbParam[10] = new DbParam("@page_size", pageSize, SqlDbType.Int);

                var ds = Db.GetDataSet("usp_api_get_enquiry_search_list", dbParam);

                if (ds != null && ds.Tables.Count > 0)
                {
                    var dataTable = ds.Tables[0];
                    if (dataTable.Rows.Count > 0)
                    {
                        var firstRow = dataTable.Rows[0];
                        // A result of zero or less returns the procedure's message with an empty
                        // EnquiryList. Otherwise the first row is also mapped as an item.
                        int resultCode = Db.ToInteger(firstRow["result"]);
                        
                        if (resultCode <= 0)
                        {
                            result.Message = Db.ToString(firstRow["message"]);
                            return result;
                        }

                        // Map enquiry items
                        foreach (DataRow row in dataTable.Rows)
                        {
                            result.EnquiryList.Add(new EnquirySearchItem
                            {
                                Id = Db.ToString(row["Id"]),
                                EnquiryNumber = Db.ToString(row["EnquiryNumber"]),
                                CustomerName = Db.ToString(row["CustomerName"]),
                                Mobile = Db.ToString(row["Mobile"]),
                                Date = Db.ToString(row["Date"]),
                                Status = Db.ToString(row["Status"])
                            });
                        }

                        // Get total records count from second table if available
                        if (ds.Tables.Count > 1)
                        {
                            // Relies on the second table having at least one row. An empty one
                            // throws into the catch below, which replaces Message but leaves the
                            // mapped enquiries in place.
                            result.TotalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalRecords"]);
                        }

                        result.Message = $"Found {result.TotalRecords} enquiry records";
                    }
                    else
                    {
                        result.Message = "No enquiry records found";
                    }
                }
                else
                {
                    result.Message = "No data returned from search";
                }
            }
            catch (Exception ex)
            {
                result.Message = $"Error occurred while searching enquiries: {ex.Message}";
            }

            return result;
        }
        /// <summary>
        /// Loads all the dropdown lists for a dealer, company, user and branch from one procedure
        /// call. Result tables are matched by position, in this order: sale types, follow-up
        /// actions, follow-up purposes, titles, customer types, vehicle colours and customers. A
        /// missing or empty table leaves its list untouched, and exceptions are not caught.
        /// </summary>
        public M_MasterResponse GetDropdownMasters(int DealerId, int CompanyId,int UserId , int BranchId)
        {
            M_MasterResponse masterResponse = new M_MasterResponse();
            DbParam[] dbParam = new DbParam[4];
            dbParam[0] = new DbParam("@DealerId", DealerId, SqlDbType.Int);
            dbParam[1] = new DbParam("@CompanyId", CompanyId, SqlDbType.Int);
            dbParam[2] = new DbParam("@UserId", UserId, SqlDbType.Int);
            dbParam[3] = new DbParam("@BranchId", BranchId , SqlDbType.Int);
            
            // The table count is read directly from the returned dataset with no null check, so a
            // null dataset would raise a NullReferenceException to the caller.
            DataSet dsGetDropdownMasters = Db.GetDataSet("usp_get_dropdown_masters", dbParam);

            // Sale Types
            if (dsGetDropdownMasters.Tables.Count > 0 && dsGetDropdownMasters.Tables[0].Rows.Count > 0)
            {
                // Items are appended directly to the response's lists, so M_MasterResponse must
                // create these collections itself. Reordering the procedure's result sets would
                // silently load rows into the wrong list.
                foreach (DataRow dr in dsGetDropdownMasters.Tables[0].Rows)
                {
                    M_SaleType _m_saleType = new M_SaleType();
                    _m_saleType.Id = Db.ToInteger(dr["Id"]);
                    _m_saleType.Name = Db.ToString(dr["Name"]);
                    masterResponse.SaleTypes.Add(_m_saleType);
                }
            }
            // FollowUp Actions
            if (dsGetDropdownMasters.Tables.Count > 1 && dsGetDropdownMasters.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow dr in dsGetDropdownMasters.Tables[1].Rows)
                {
                    M_FollowUpAction m_FollowUpAction = new M_FollowUpAction();
                    m_FollowUpAction.Id = Db.ToInteger(dr["Id"]);
                    m_FollowUpAction.Name = Db.ToString(dr["Name"]);
                    masterResponse.FollowUpActions.Add(m_FollowUpAction);
                }
            }

            // FollowUp Purposes
            if (dsGetDropdownMasters.Tables.Count > 2 && dsGetDropdownMasters.Tables[2].Rows.Count > 0)
            {
                foreach (DataRow dr in dsGetDropdownMasters.Tables[2].Rows)
                {
                    M_FollowUpPurpose m_FollowUpPurposes = new M_FollowUpPurpose();
                    m_FollowUpPurposes.Id = Db.ToInteger(dr["Id"]);
                    m_FollowUpPurposes.Name = Db.ToString(dr["Name"]);
                    masterResponse.FollowUpPurposes.Add(m_FollowUpPurposes);
                }
            }


            // Titles
            if (dsGetDropdownMasters.Tables.Count > 3 && dsGetDropdownMasters.Tables[3].Rows.Count > 0)
            {
                foreach (DataRow dr in dsGetDropdownMasters.Tables[3].Rows)
                {
                    M_Title m_Title = new M_Title();
                    m_Title.Id = Db.ToInteger(dr["Id"]);
                    m_Title.Name = Db.ToString(dr["Name"]);
                    masterResponse.Titles.Add(m_Title);
                }
            }

            // Customer Types
            if (dsGetDropdownMasters.Tables.Count > 4 && dsGetDropdownMasters.Tables[4].Rows.Count > 0)
            {
                // The target property is spelled CustomerTypess on the response model, and that is
                // the list callers will find customer types in.
                foreach (DataRow dr in dsGetDropdownMasters.Tables[4].Rows)
                {
                    M_CustomerType m_CustomerType = new M_CustomerType();
                    m_CustomerType.Id = Db.ToInteger(dr["Id"]);
                    m_CustomerType.Name = Db.ToString(dr["Name"]);
                    masterResponse.CustomerTypess.Add(m_CustomerType);
                }
            }
            // Vehicle Colors
            if (dsGetDropdownMasters.Tables.Count > 5 && dsGetDropdownMasters.Tables[5].Rows.Count > 0)
            {
                foreach (DataRow dr in dsGetDropdownMasters.Tables[5].Rows)
                {
                    M_VehicleColor m_VehicleColor = new M_VehicleColor();
                    // Colour ids are read as strings, unlike every other list here, which uses
                    // integer ids.
                    m_VehicleColor.Id = Db.ToString(dr["Id"]);
                    m_VehicleColor.Name = Db.ToString(dr["Name"]);
                    masterResponse.VehicleColors.Add(m_VehicleColor);
                }
            }

            // Customers
            if (dsGetDropdownMasters.Tables.Count > 6 && dsGetDropdownMasters.Tables[6].Rows.Count > 0)
            {
                // Customers come from the seventh result set, at index 6. Any result sets after it
                // are not read.
                foreach (DataRow dr in dsGetDropdownMasters.Tables[6].Rows)
                {
                    M_Customer m_Customer = new M_Customer();
                    m_Customer.Id = Db.ToInteger(dr["Id"]);
                    m_Customer.Name = Db.ToString(dr["Name"]);
                    masterResponse.Customers.Add(m_Customer);
                }
            }

            return masterResponse;
        }
    }
}
