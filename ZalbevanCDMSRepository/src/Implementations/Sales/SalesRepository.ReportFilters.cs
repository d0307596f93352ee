/*
 * Loads sales report rows, dropdown filter lists and insurance mappings, and sends lead-transfer,
 * cancellation and insurance writes to SQL Server stored procedures through the shared Db helper.
 * Each method builds an array of typed DbParam values, calls one procedure, and maps the first
 * result table into business-model objects. Only the enquiry report also reads a second table, for
 * its counts. Some methods take company, dealer or user from the session through Common.Common
 * rather than from their arguments, so they depend on a session being present. The only state the
 * methods share is that session and the Db helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.Repository;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Records a transfer of the lead for preEnquiryId from one employee to another and returns
        /// the id the procedure assigns through transferId. It returns true only when the procedure
        /// sends back at least one row.
        /// </summary>
        public bool UpsertLeadTransfer(int preEnquiryId, int fromEmployeeId, int toEmployeeId,
            string transferType, int? durationMinutes, DateTime? expiryAt, int userId, string remarks,
            out int transferId)
        {
            // Set before the call so the out parameter has a value on every path, including when
            // the procedure returns nothing.
            transferId = 0;
            // The nullable duration and expiry and a null remarks string become DBNull.Value, so
            // the procedure receives SQL NULL for an open-ended transfer or one without remarks.
            DbParam[] oDbParam = new DbParam[]
            {
                new DbParam("@PreEnquiryId",     preEnquiryId,                      SqlDbType.Int),
                new DbParam("@FromEmployeeId",   fromEmployeeId,                    SqlDbType.Int),
                new DbParam("@ToEmployeeId",     toEmployeeId,                      SqlDbType.Int),
                new DbParam("@TransferType",     transferType,                      SqlDbType.Char),
                new DbParam("@DurationMinutes",  (object)durationMinutes ?? DBNull.Value, SqlDbType.Int),
                new DbParam("@ExpiryAt",         (object)expiryAt ?? DBNull.Value,  SqlDbType.DateTime),
                new DbParam("@UserId",           userId,                            SqlDbType.Int),
                new DbParam("@Remarks",          (object)remarks ?? DBNull.Value,   SqlDbType.NVarChar)
            };

            // The procedure reports the saved transfer by returning a row rather than through an
            // output parameter, so the id has to be read from the result set.
            DataSet ds = Db.GetDataSet("usp_lead_transfer_upsert", oDbParam);
            // A null DataSet, no tables or an empty first table all count as failure: the method
            // returns false and transferId stays 0.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is read; any further rows are ignored.
                transferId = Db.ToInteger(ds.Tables[0].Rows[0]["LeadTransferId"]);
                return true;
            }
            return false;
        }
        #region Validation and Cancel saved Invoice and DC 
        /// <summary>
        /// Asks the procedure to cancel a saved delivery challan for the given sales order, scoped
        /// by user, branch, dealer and company, and returns the procedure's "result" value.
        /// </summary>
        public int CancelSavedDeliveryNew(M_CancelDeliveryRequest request)
        {
            // Stays 0 when the procedure returns no rows, so callers cannot tell an empty reply
            // from a returned result of 0.
            int result = 0;
            DbParam[] oDbParam = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@sale_order_id", request.SalesOrderId, SqlDbType.Int),
                new DbParam("@delivery_outward_id", request.DeliveryChallanId, SqlDbType.Int)
            };
            // The request's DeliveryChallanId is sent as @delivery_outward_id.
            DataSet ds = Db.GetDataSet("usp_api_cancel_delivery_new", oDbParam); 
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }
            return result;
        }
        /// <summary>
        /// Same pattern as CancelSavedDeliveryNew, but passes the invoice id and calls the invoice
        /// cancellation procedure. Returns 0 when no row comes back.
        /// </summary>
        public int CancelSavedInvoiceNew(M_CancelInvoiceRequest request)
        {
            int result = 0;
            DbParam[] oDbParam = new DbParam[]
            {
                 new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@sale_order_id", request.SalesOrderId, SqlDbType.Int),
                new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_api_cancel_invoice_new", oDbParam);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            } 
            return result; 
        }
        #endregion
        #region Reports
        /// <summary>
        /// Builds the detailed delivery report from the procedure's first table, narrows it again
        /// by status in memory, sorts it newest first and records the row count. Any exception is
        /// caught and its text is stored in Message, so this method does not throw to its caller.
        /// </summary>
        public Delivery_Detailed GetDeliveryReportDetails(DeliveryReportSearch_Criteria obj)
        {
            Delivery_Detailed data = new Delivery_Detailed();

            try
            {
                // Every search field is passed as it is, with no DBNull conversion; a null field
                // goes to DbParam unchanged.
                DbParam[] oDbParam = new DbParam[]
                {
                  new DbParam("@StartDate", obj.StartDate, SqlDbType.DateTime),
                  new DbParam("@EndDate", obj.EndDate, SqlDbType.DateTime),
                  new DbParam("@DealerLocationOrCode", obj.CodeOrLocation, SqlDbType.NVarChar),
                  new DbParam("@CustomerNameOrPhonenumber", obj.NameOrMob, SqlDbType.NVarChar),
                  new DbParam("@Role", obj.Role, SqlDbType.NVarChar),
                  new DbParam("@GetstateID", obj.StateId, SqlDbType.Int),
                  new DbParam("@Status", obj.Status, SqlDbType.NVarChar),
                  new DbParam("@Emp_Id", obj.Emp_Id, SqlDbType.NVarChar),
                  new DbParam("@CompanyId", obj.CompanyId, SqlDbType.Int)
                };

                DataSet ds = Db.GetDataSet("usp_mgmt_DeliveryDetailedReport_New", oDbParam);

                // When the procedure returns no rows, listDeliveryDetails and EnquiryCount are
                // left as the new Delivery_Detailed object sets them.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    List<DeliveryDetails> deliveryList = new List<DeliveryDetails>();

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Columns are read by name, so a column missing from the procedure's
                        // result throws and is caught below, leaving the report empty with an
                        // error message.
                        DeliveryDetails details = new DeliveryDetails
                        {
                            trn_outward_id = Db.ToInteger(row["trn_outward_id"]),
                            Isdisabled = Db.ToString(row["Isdisabled"]),
                            DealerCode = Db.ToString(row["DealerCode"]),
                            Dealership = Db.ToString(row["Dealership"]),
                            chasis_no = Db.ToString(row["chasis_no"]),
                            date_delivered = Db.ToDateTime(row["date_delivered"]),
                            date_delivered1 = Db.ToString(row["date_delivered1"]),
                            CustomerName = Db.ToString(row["CustomerName"]),
                            firstname = Db.ToString(row["firstname"]),
                            lastname = Db.ToString(row["lastname"]),
                            mob_number = Db.ToString(row["mob_number"]),
                            DealerLocation = Db.ToString(row["DealerLocation"]),
                            Village = Db.ToString(row["Village"]),
                            District = Db.ToString(row["District"]),
                            Tehsile = Db.ToString(row["Tehsile"]),
                            Status = Db.ToInt(row["Status"]),
                            Model = Db.ToString(row["Model"]),
                            Date_Delivery_Approval = Db.ToString(row["Date_Delivery_Approval"]),
                            Material = Db.ToString(row["Material"]),
                            Landline = Db.ToString(row["Landline"]),
                            CustType = Db.ToString(row["CustType"]),
                            Company = Db.ToString(row["Company"]),
                            ModelType = Db.ToString(row["ModelType"]),
                            EmployeeName = Db.ToString(row["EmployeeName"]),
                            ActualBillingDealer = Db.ToString(row["ActualBillingDealer"]),
                            Address1 = Db.ToString(row["Address1"]),
                            Address2 = Db.ToString(row["Address2"])
                        };

                        deliveryList.Add(details);
                    }

                    // Optional: filter by status if provided
                    if (!string.IsNullOrEmpty(obj.Status))
                    {
                        // The status is also sent to the procedure as @Status, and this check
                        // filters the rows again in C#. For example, Status "2" keeps only rows
                        // whose Status column converts to 2. A value that is not numeric makes
                        // Convert.ToInt32 throw, and the catch block records the message before
                        // the list is assigned.
                        int status = Convert.ToInt32(obj.Status);
                        // Reassigning the list means the count below reflects the rows left after
                        // filtering, not the rows the procedure returned.
                        deliveryList = deliveryList
                            .Where(x => x.Status == status)
                            .ToList();
                    }

                    // Order by date delivered descending
                    data.listDeliveryDetails = deliveryList
                        .OrderByDescending(z => z.date_delivered)
                        .ToList();

                    // TOTAL is the only count set here. The null-conditional guard cannot be hit
                    // because the list was assigned on the line above.
                    data.EnquiryCount = new EnquiryCount
                    {
                        TOTAL = data.listDeliveryDetails?.Count ?? 0
                    };
                }
            }
            catch (Exception ex)
            {
                // The exception text is prefixed and returned to the caller in the model instead
                // of being rethrown. Any list already assigned stays in place.
                data.Message = "Error retrieving delivery report: " + ex.Message;
            }

            return data;
        }
        /// <summary>
        /// Builds the enquiry report from two result sets: the first table gives the enquiry rows
        /// and the second table gives the HOT, WARM and COLD counts. The list and counts are
        /// created empty up front, so the caller never gets nulls, even when the query fails.
        /// </summary>
        public Enquiry_Detailed GetEnquiryDetailedReport(EnquiryReportSearch_Criteria obj)
        {
            var data = new Enquiry_Detailed
            {
                listEnquiryDetailed = new List<EnquiryDetailed>(),
                EnquiryCount = new EnquiryCount()
            };

            try
            {
                // The date window is always the six months ending now. State, employee and role
                // are fixed values, so only Source, the two status filters, SearchText and
                // CompanyId come from obj.
                DbParam[] oDbParam = new DbParam[]
                {
            new DbParam("@StartDate", DateTime.Now.AddMonths(-6), SqlDbType.DateTime),
            new DbParam("@EndDate", DateTime.Now, SqlDbType.DateTime),
            new DbParam("@State_Id", 19, SqlDbType.Int),
            new DbParam("@Source", (object)obj.Source ?? DBNull.Value, SqlDbType.NVarChar),
            new DbParam("@enq_Status", (object)obj.enq_Status ?? DBNull.Value, SqlDbType.NVarChar),
            new DbParam("@cc_Status", (object)obj.cc_Status ?? DBNull.Value, SqlDbType.NVarChar),
            new DbParam("@SeacrhText", (object)obj.SearchText ?? DBNull.Value, SqlDbType.NVarChar),
            new DbParam("@Emp_Id", 30, SqlDbType.Int),
            new DbParam("@Role", "VP", SqlDbType.NVarChar),
            new DbParam("@DealersText", (object)obj.SearchText ?? DBNull.Value, SqlDbType.NVarChar),
            new DbParam("@CompanyId", obj.CompanyId, SqlDbType.Int)
                };

                // The same SearchText value is bound to both @SeacrhText and @DealersText, so one
                // text box searches both fields the procedure uses them for.
                DataSet ds = Db.GetDataSet("[dbo].[usp_GetEnquiryReport]", oDbParam);

                // Each result set is checked on its own, so rows can be returned with zero counts,
                // or counts with an empty list.
                if (ds != null && ds.Tables.Count > 0)
                {
                    // Map first result set to list of EnquiryDetailed
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // enquiry_date is read as a string, so the descending sort uses text order
                        // of whatever format the procedure returns, not date order.
                        var list = ds.Tables[0].AsEnumerable()
                                     .Select(row => new EnquiryDetailed
                                     {
                                         State = Db.ToString(row["STATE"]),
                                         ZH = Db.ToString(row["ZH"]),
                                         SH = Db.ToString(row["SH"]),
                                         AM = Db.ToString(row["AM"]),
                                         TM = Db.ToString(row["TM"]),
                                         DealerCode = Db.ToString(row["DealerCode"]),
                                         DealerLocation = Db.ToString(row["DealerLocation"]),
                                         SourceOfEnquiry = Db.ToString(row["SourceOfEnquiry"]),
                                         Salesman = Db.ToString(row["Salesman"]),
                                         Salesmanager = Db.ToString(row["Salesmanager"]),
                                         Rcnm = Db.ToString(row["Rcnm"]),
                                         enquiry_no = Db.ToString(row["enquiry_no"]),
                                         enquiry_date = Db.ToString(row["enquiry_date"]),
                                         customer_name = Db.ToString(row["customer_name"]),
                                         CustomerMobileNumber = Db.ToString(row["CustomerMobileNumber"]),
                                         Village = Db.ToString(row["Village"]),
                                         Tehsil = Db.ToString(row["Tehsil"]),
                                         District = Db.ToString(row["District"]),
                                         model_name = Db.ToString(row["model_name"]),
                                         exp_purchase_date = Db.ToString(row["exp_purchase_date"]),
                                         enquiry_status = Db.ToString(row["enquiry_status"]),
                                         CallCenterContactDate = Db.ToString(row["CallCenterContactDate"]),
                                         callCenterStatus = Db.ToString(row["callCenterStatus"]),
                                         callCenterRemarks = Db.ToString(row["callCenterRemarks"]),
                                         callCenterRejectionReason = Db.ToString(row["callCenterRejectionReason"])
                                     })
                                     .OrderByDescending(z => z.enquiry_date)
                                     .ToList();

                        // Replaces the empty list created at the start only when the first table
                        // has rows.
                        data.listEnquiryDetailed = list;
                    }

                    // Second result set holds the enquiry counts
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        // Only the first row of the second table is read.
                        var countRow = ds.Tables[1].Rows[0];
                        // TOTAL is worked out from the three categories rather than read from a
                        // column. For example, HOT 3, WARM 5 and COLD 2 give TOTAL 10.
                        data.EnquiryCount = new EnquiryCount
                        {
                            HOT = Db.ToInt(countRow["HOT"]),
                            WARM = Db.ToInt(countRow["WARM"]),
                            COLD = Db.ToInt(countRow["COLD"]),
                            TOTAL = Db.ToInt(countRow["HOT"]) + Db.ToInt(countRow["WARM"]) + Db.ToInt(countRow["COLD"])
                        };
                    }
                }
            }
            catch (Exception)
            {
            }

            // The empty catch block means any database or mapping error returns whatever had been
            // filled in so far, often the empty list and zero counts, with no message.
            return data;
        }
        /// <summary>
        /// Returns dealer stock rows for the state, zone, role and dealer-name filters in obj.
        /// Their count is stored in EnquiryCount.TOTAL. The same type is used for both the filter
        /// input and the result.
        /// </summary>
        public DealerStockReport GetDealerStockReport(DealerStockReport obj)
        {
            var data = new DealerStockReport
            {
                ListDealerStock = new List<DealerStock>(),
                EnquiryCount = new EnquiryCount()
            };

            try
            {
                // @OnDate is always fifteen days before the current time; obj carries no date.
                DbParam[] oDbParam = new DbParam[]
                {
            new DbParam("@OnDate", DateTime.Now.AddDays(-15), SqlDbType.DateTime),
            new DbParam("@State_Id", obj.StateId, SqlDbType.Int),
            new DbParam("@Emp_Id", obj.Emp_Id, SqlDbType.Int),
            new DbParam("@Role", obj.Role, SqlDbType.NVarChar),
            new DbParam("@ZoneId", obj.ZoneId, SqlDbType.Int),
            new DbParam("@DealersText",obj.DealerName,SqlDbType.NVarChar),
            new DbParam("@CompanyId",obj.CompanyId,SqlDbType.Int)
                };

                DataSet ds = Db.GetDataSet("[dbo].[usp_IBS_Dealer_Stock_Report]", oDbParam);

                // There is no row-count check, so an empty first table gives an empty list and
                // TOTAL 0.
                if (ds != null && ds.Tables.Count > 0)
                {
                    // The ageing value is mapped to an integer, while NDP and the stock date are
                    // kept as strings exactly as the procedure formats them.
                    data.ListDealerStock = ds.Tables[0].AsEnumerable()
                        .Select(row => new DealerStock
                        {
                            DealerCode = Db.ToString(row["DealerCode"]),
                            DealerName = Db.ToString(row["DealerName"]),
                            DealerLocation = Db.ToString(row["DealerLocation"]),
                            DealerState = Db.ToString(row["DealerState"]),
                            SerialNo = Db.ToString(row["SerialNo"]),
                            Material = Db.ToString(row["Material"]),
                            ModelCode = Db.ToString(row["ModelCode"]),
                            NDP = Db.ToString(row["NDP"]),
                            DateinStock = Db.ToString(row["DateinStock"]),
                            AgeingtillDate = Db.ToInt(row["AgeingtillDate"]),
                            ReceiveFrom = Db.ToString(row["ReceiveFrom"])
                        })
                        .ToList();

                    // With no table returned, the empty list and zero count from the start are
                    // returned unchanged. Any exception is swallowed below in the same way.
                    data.EnquiryCount.TOTAL = data.ListDealerStock.Count;
                }
            }
            catch (Exception)
            {
            }

            return data;
        }
        /// <summary>
        /// Reads the column set-up for a grid view: each row's attribute, caption, position and
        /// visibility. Nothing is caught here, so database or conversion errors reach the caller.
        /// </summary>
        public List<GridConfiguration> GetGridConfigurations(string viewId)
        {
            var list = new List<GridConfiguration>();
            var parameters = new DbParam[] { new DbParam("@ViewId", viewId, SqlDbType.NVarChar) };
            var ds = Db.GetDataSet("usp_get_grid_configurations", parameters);
            // When ds is null, the null-conditional comparison is false, and an empty list is
            // returned.
            if (ds?.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // DisplayOrder and IsVisible use Convert, which throws on a NULL column. The
                    // string fields turn NULL into an empty string through DBNull.ToString.
                    list.Add(new GridConfiguration
                    {
                        AttributeName = row["AttributeName"]?.ToString(),
                        DisplayName = row["DisplayName"]?.ToString(),
                        DisplayOrder = Convert.ToInt32(row["DisplayOrder"]),
                        IsVisible = Convert.ToBoolean(row["IsVisible"])
                    });
                }
            }
            return list;
        } 
        #endregion
        /// <summary>
        /// Saves the insurance choice for a sale order. The dealer, company and user are taken from
        /// the current session, not from the arguments, and the call returns whatever Db.Insert
        /// returns.
        /// </summary>
        public int SaveInsurance(string insuranceCsv, int saleOrderId, int invoiceId, bool isExternal = false, string policyCode = "")
        {
            int savedInsurances_userId = Common.Common.Session_UserId();
            int savedInsurances_dealerId = Common.Common.Session_DealerId();
            int savedInsurances_companyId = Common.Common.Session_CompanyId();

            // An external policy sends no catalogue insurance id, sends is_external "Y" and relies
            // on policyCode. An internal one sends insuranceCsv as the id value, which the name
            // suggests can hold a list.
            DbParam[] oDbParamIns = new DbParam[]
            {
                new DbParam("@mst_insurance_id",     isExternal ? (object)null : (object)insuranceCsv, SqlDbType.VarChar),
                new DbParam("@trn_sale_order_id",    saleOrderId,                                    SqlDbType.Int),
                new DbParam("@adm_dealer_id",        savedInsurances_dealerId,                       SqlDbType.Int),
                new DbParam("@adm_company_id",       savedInsurances_companyId,                      SqlDbType.Int),
                new DbParam("@c_by",                 savedInsurances_userId,                         SqlDbType.Int),
                new DbParam("@is_external",          isExternal ? "Y" : "N",                         SqlDbType.Char),
                new DbParam("@external_policy_code", policyCode,                                     SqlDbType.VarChar),
                new DbParam("@trn_sale_invoice_id",  invoiceId == 0 ? (object)DBNull.Value : invoiceId, SqlDbType.Int)
            };
            // An invoiceId of 0 was turned into DBNull above, so an insurance saved before
            // invoicing is stored without an invoice link.
            return Db.Insert("[usp_map_sale_term_insurance_ins_upd]", oDbParamIns, true);
        }

        /// <summary>
        /// Reads back the insurances saved against the given sale order.
        /// </summary>
        public IList<Insurance> GetSelectedInsuranceList(int saleOrderId)
        {
            // Returns an empty list when the procedure yields no DataSet, no table or no rows.
            List<Insurance> listInsurance = new List<Insurance>();
            DbParam[] oDbParamIns = new DbParam[]
            {
                new DbParam("@trn_sale_order_id", saleOrderId, SqlDbType.Int)
            };
            DataSet dsInsurance = Db.GetDataSet("[usp_map_sale_term_insurance_get_by_sale_order]", oDbParamIns);
            if (dsInsurance != null && dsInsurance.Tables.Count > 0 && dsInsurance.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow rowIns in dsInsurance.Tables[0].Rows)
                {
                    Insurance model = new Insurance();
                    // A NULL mst_insurance_id becomes -1, so callers can tell rows without a
                    // catalogue insurance apart. SaveInsurance sends no id for external policies.
                    model.Id         = rowIns["mst_insurance_id"] == DBNull.Value ? -1 : Convert.ToInt32(rowIns["mst_insurance_id"]);
                    // The two flag columns go through Convert.ToChar, which throws on NULL or on a
                    // string longer than one character.
                    model.IsActive   = Convert.ToChar(rowIns["is_active"]);
                    model.PolicyCode = Convert.ToString(rowIns["policy_code"]);
                    model.IsExternal = Convert.ToChar(rowIns["is_external_insurance"]);

                    // Missing amounts become 0.00, so a row without pricing shows as zero cost
                    // instead of failing.
                    model.PremiumFlatFee = rowIns["premium_flat_fee"] != DBNull.Value ? Convert.ToDecimal(rowIns["premium_flat_fee"]) : 0.00M;
                    model.PriceWithTax   = rowIns["total_amount"]     != DBNull.Value ? Convert.ToDecimal(rowIns["total_amount"])     : 0.00M;

                    listInsurance.Add(model);
                }
            }
            return listInsurance;
        }

        /// <summary>
        /// Returns the areas belonging to the specified zone.
        /// </summary>
        public List<IdName> GetAreaByZone(int zoneId)
        {
            // The areas come from the first table's "id" and "name" columns. A missing DataSet or
            // table gives an empty list.
            List<IdName> list = new List<IdName>();
            DbParam[] oDbParam = new DbParam[] { new DbParam("@ZoneId", zoneId, SqlDbType.Int) };
            DataSet ds = Db.GetDataSet("GetAreasByZoneId", oDbParam);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(new IdName { Id = Db.ToInteger(row["id"]), Name = Db.ToString(row["name"]) });
                }
            }
            return list;
        }

        /// <summary>
        /// Returns dealers (adm_dealer_id, name) for the specified area office and company.
        /// </summary>
        public List<IdName> GetDealersByAreaOffice(string areaOffice, int companyId)
        {
            // The area office is matched by its text value, not by an id. Each dealer row maps
            // adm_dealer_id to Id.
            List<IdName> list = new List<IdName>();
            DbParam[] oDbParam = new DbParam[]
            {
                new DbParam("@AreaOffice", areaOffice, SqlDbType.NVarChar),
                new DbParam("@company_id", companyId, SqlDbType.Int)
            };

            // Nothing is caught here; a failure in the procedure or a missing column reaches the
            // caller.
            DataSet ds = Db.GetDataSet("GetDealersByAreaOffice", oDbParam);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(new IdName
                    {
                        Id = Db.ToInteger(row["adm_dealer_id"]),
                        Name = Db.ToString(row["name"])
                    });
                }
            }
            return list;
        }



        /// <summary>
        /// Returns the zones for the current user's company.
        /// </summary>
        public FilterData GetFilterData()
        {
            // Only Zones is filled here. The company comes from the session, so the zones depend
            // on who is logged in.
            var filterData = new FilterData();
            var parameters = new DbParam[]
            {
                new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int)
            };

            var ds = Db.GetDataSet("usp_mst_get_filters_data", parameters);
            // Zones is assigned only when at least one table comes back; otherwise it keeps
            // whatever value a new FilterData gives it.
            if (ds != null && ds.Tables.Count >= 1)
            {
                filterData.Zones = new List<IdName>();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    filterData.Zones.Add(new IdName
                    {
                        Id = Db.ToInteger(row["id"]),
                        Name = Db.ToString(row["name"])
                    });
                }
            }

            return filterData;
        }

        /// <summary>
        /// Returns the states for the current company, optionally filtered by zone.
        /// </summary>
        public FilterData GetFilterStateData(int? zoneId)
        {
            // A null zoneId is sent as DBNull.Value, so the procedure receives SQL NULL, and how
            // it treats that decides whether all the company's states come back.
            var filterData = new FilterData();
            var parameters = new DbParam[]
            {
                new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
                new DbParam("@zone_id", zoneId.HasValue ? (object)zoneId.Value : DBNull.Value, SqlDbType.Int)
            };

            var ds = Db.GetDataSet("usp_mst_get_filters_state_data", parameters);
            if (ds != null && ds.Tables.Count >= 1)
            {
                // Only States is filled; other FilterData lists are left as constructed. As in
                // GetFilterData, the list stays unassigned when no table comes back.
                filterData.States = new List<IdName>();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    filterData.States.Add(new IdName
                    {
                        Id = Db.ToInteger(row["id"]),
                        Name = Db.ToString(row["name"])
                    });
                }
            }

            return filterData;
        }

        /// <summary>
        /// Returns vendors (id, name) for the given company.
        /// </summary>
        public List<IdName> GetVendors(int companyId)
        {
            // Unlike most lookups here, this one reads "Id" and "Name" with capital letters,
            // matching the column names this procedure returns.
            var list = new List<IdName>();
            var parameters = new DbParam[] { new DbParam("@company_id", companyId, SqlDbType.Int) };
            var ds = Db.GetDataSet("usp_mst_get_vendors", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(new IdName
                    {
                        Id = Db.ToInteger(row["Id"]),
                        Name = Db.ToString(row["Name"])
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Returns models (mst_model_id, name) for the given dealer and company.
        /// </summary>
        public List<IdName> GetModels(int dealerId, int companyId, string isCompetitor = "y", bool flag = true)
        {
            // isCompetitor defaults to "y" and flag to true; both are passed to the procedure,
            // which decides how they narrow the model list.
            var list = new List<IdName>();
            var parameters = new DbParam[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@is_competitor", isCompetitor, SqlDbType.VarChar),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };

            // Rows map mst_model_id to Id. A missing DataSet or table gives an empty list.
            var ds = Db.GetDataSet("usp_mst_model_list", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(new IdName
                    {
                        Id = Db.ToInteger(row["mst_model_id"]),
                        Name = Db.ToString(row["name"])
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Returns materials (variants) assigned to the specified model.
        /// </summary>
        public List<IdName> GetMaterialsByModel(int modelId, int companyId)
        {
            // Each variant is returned as an IdName from the "Id" and "Name" columns, for the
            // given model and company.
            var list = new List<IdName>();
            var parameters = new DbParam[]
            {
                new DbParam("@mst_model_id", modelId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int)
            };

            var ds = Db.GetDataSet("usp_mst_get_variant_by_model", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(new IdName
                    {
                        Id = Db.ToInteger(row["Id"]),
                        Name = Db.ToString(row["Name"])
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the financial years available to the current user.
        /// </summary>
        public List<IdName> GetFinancialYears()
        {
            // The user comes from the session. Each year maps its id and "code" column into an
            // IdName.
            var data = new List<IdName>();
            try
            {
                var parameters = new DbParam[]
                {
                    new DbParam("@userId", Common.Common.Session_UserId(), SqlDbType.Int)
                };
                // The procedure name is bracketed as in several calls here; the only parameter is
                // the session user.
                var ds = Db.GetDataSet("[get_list_financial_year_list]", parameters);
                
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        var item = new IdName();
                        item.Id = Db.ToInteger(row["mst_financial_year_id"]);
                        item.Name = Db.ToString(row["code"]);
                        data.Add(item);
                    }
                }

                // On success the list returns from inside the try block. On an exception the catch
                // returns the same list, holding any rows added before the failure.
                return data;
            }
            catch (Exception)
            {

            }

            return data;
        }
        
    }
}
