/*
 * Reads and writes admin, customer-journey and dashboard data by running stored procedures through
 * the shared Db helper and mapping result tables into business-model objects. Each method builds
 * its own DbParam array, runs one procedure and copies columns by name, so a renamed column in a
 * procedure breaks the mapping at run time. Lookups that find no rows return a freshly built model
 * or an empty list rather than null. The dashboard and enquiry report methods also aggregate what
 * they read, grouping counts into nested dictionaries or totalling HOT, WARM and COLD statuses.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.FinancialYear;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Lists finance institutions for the given user, branch, dealer and company by adding each
        /// row of the first result table to the FinanceInstitutions collection of a new
        /// M_MasterResponse. That collection must already exist once the response is constructed,
        /// since rows are added to it directly.
        /// </summary>
        public M_MasterResponse FinanceInstitution(int DealerId, int CompanyId, int UserId, int BranchId)
        {
            M_MasterResponse returnFinanceInstitution = new M_MasterResponse();

            DbParam[] Params = new DbParam[]
                {
                    new DbParam("@user_id", UserId, SqlDbType.Int),
                    new DbParam("@branch_id", BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", DealerId, SqlDbType.Int),
                    new DbParam("@company_id", CompanyId, SqlDbType.Int),
                };
            var ds = Db.GetDataSet("usp_get_finance_institution", Params);

            // Needs at least one table with at least one row; otherwise the response goes back
            // with nothing added to it.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_FinanceInstitution obj = new M_FinanceInstitution();

                    obj.Id = Db.ToInteger(dr["mst_finance_institution_id"]);
                    obj.FinanceModeId = Db.ToInteger(dr["mst_finance_mode_id"]);
                    obj.Code = Db.ToString(dr["code"]);
                    obj.Name = Db.ToString(dr["name"]);
                    obj.Description = Db.ToString(dr["description"]);
                    // IsActive is kept as the column's text rather than converted to a boolean, so
                    // callers compare strings.
                    obj.IsActive = Db.ToString(dr["is_active"]);

                    returnFinanceInstitution.FinanceInstitutions.Add(obj);
                }
            }
            return returnFinanceInstitution;
        }
        /// <summary>
        /// Saves delivery order number, date and finance institution against the record given by
        /// obj.id, returning the id from Db.Insert. The date travels as VarChar, so its text format
        /// is whatever the caller put in do_date.
        /// </summary>
        public int SaveDeliveryChallanDoData(SaveDeliveryChallans obj)
        {
            int id = 0;
            // Any exception leaves id at 0, so a return of 0 means either the insert threw or
            // Db.Insert itself returned 0.
            try
            {
                DbParam[] Params = new DbParam[]
                {
                    new DbParam("@do_no", obj.do_no, SqlDbType.VarChar),
                    new DbParam("@do_date", obj.do_date, SqlDbType.VarChar),
                    new DbParam("@finance_institution_id", obj.finance_institution_id, SqlDbType.Int),
                    new DbParam("@id", obj.id, SqlDbType.Int)
                };

                id = Db.Insert("usp_save_delivery_challan_do_details", Params, true);
            }
            catch (Exception)
            {
            }
           

            return id;
        }
        /// <summary>
        /// Dispatches on recordType with case-sensitive string equality: "F" returns the result of
        /// UpdateUseLockColumn, "S" calls SetZeroUseLockColumn and returns 0. Any other value,
        /// including null or lowercase "f", does nothing and returns 0.
        /// </summary>
        public int SetOTPLoginCount(string recordType, int adm_user_id, int company_id)
        {
            int id = 0;
            if (recordType == "F")
            {
               id= UpdateUseLockColumn(adm_user_id,company_id);
            }
            if (recordType == "S")
            {
                SetZeroUseLockColumn(adm_user_id, company_id);
            }
            return id;
        }
        /// <summary>
        /// Builds one customer summary for the dealer from the search text. Only the first row of
        /// the first table is read; extra rows are ignored.
        /// </summary>
        public CustomerJourney CustomerJourney(int adm_dealer_id, string search)
        {
            CustomerJourney _CustomerJourney = new CustomerJourney();
            DbParam[] Params = new DbParam[]
               {
                    new DbParam("@adm_dealer_id", adm_dealer_id, SqlDbType.Int),
                    new DbParam("@search", search, SqlDbType.VarChar),

               };
            var ds = Db.GetDataSet("usp_get_customer_journey_details", Params);
            if (ds != null)
            {
                // With no table or no rows, the CustomerJourney keeps the default values it was
                // constructed with.
                if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
                {
                    _CustomerJourney.customer_id = Db.ToInteger(ds.Tables[0].Rows[0]["customer_id"]);
                    _CustomerJourney.firstname = Db.ToString(ds.Tables[0].Rows[0]["firstname"]);
                    _CustomerJourney.fathername = Db.ToString(ds.Tables[0].Rows[0]["fathername"]);
                    _CustomerJourney.cityname = Db.ToString(ds.Tables[0].Rows[0]["city_name"]);
                    _CustomerJourney.mob_number = Db.ToString(ds.Tables[0].Rows[0]["mob_number"]);
                    _CustomerJourney.address = Db.ToString(ds.Tables[0].Rows[0]["address1"]);
                    _CustomerJourney.customer_created = Db.ToString(ds.Tables[0].Rows[0]["customer_created"]);
                    _CustomerJourney.total_delivery = Db.ToInteger(ds.Tables[0].Rows[0]["total_delivery"]);
                    _CustomerJourney.total_jobcard = Db.ToInteger(ds.Tables[0].Rows[0]["total_jobcard"]);
                    _CustomerJourney.total_complaint = Db.ToInteger(ds.Tables[0].Rows[0]["total_complaint"]);
                    _CustomerJourney.total_booking = Db.ToInteger(ds.Tables[0].Rows[0]["total_booking"]);

                }
            }
            return _CustomerJourney;
        }
        /// <summary>
        /// Lists the documents behind one customer's journey, with recordType forwarded unchanged
        /// so the procedure decides which kind of record is returned. Every row of the first table
        /// becomes one entry.
        /// </summary>
        public List<CustomerJourneyInner> CustomerJourneyInnear(int adm_dealer_id, int customer_id, string recordType)
        {
            List<CustomerJourneyInner> _CustomerJourneyInner = new List<CustomerJourneyInner>();
            DbParam[] Params = new DbParam[]
               {
                    new DbParam("@adm_dealer_id", adm_dealer_id, SqlDbType.Int),
                    new DbParam("@customer_id", customer_id, SqlDbType.Int),
                     new DbParam("@recordType", recordType, SqlDbType.VarChar)
               };
            var ds = Db.GetDataSet("usp_get_customer_journey_innear_details", Params);
            if (ds != null)
            {
                if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        CustomerJourneyInner customerJourneyInner = new CustomerJourneyInner();
                        customerJourneyInner.docno = Db.ToString(dr["doc_no"]);
                        customerJourneyInner.date = Db.ToString(dr["date"]);
                        customerJourneyInner.chasis = Db.ToString(dr["chasis_no"]);
                        customerJourneyInner.status = Db.ToString(dr["status"]);
                        customerJourneyInner.paymode = Db.ToString(dr["paymentmode"]);
                        // The model shown comes from the description column and the material code
                        // from the code column.
                        customerJourneyInner.model = Db.ToString(dr["description"]);
                        customerJourneyInner.materialcode = Db.ToString(dr["code"]);
                        _CustomerJourneyInner.Add(customerJourneyInner);
                    }
                }
            }
            return _CustomerJourneyInner;
        }

        /// <summary>
        /// Reads the state, district, tehsil and address for the user's dealer from the first row
        /// only; with no row the returned DealerLocation keeps its defaults.
        /// </summary>
        public DealerLocation GetDealerLocationDetails(int userId)
        {
            DealerLocation _DealerLocation = new DealerLocation();
            DbParam[] Params = new DbParam[]
               {
                    new DbParam("@user_id", userId, SqlDbType.Int),
               };
            var ds = Db.GetDataSet("usp_adm_get_dealer_location", Params);
            if (ds != null)
            {
                if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
                {
                    _DealerLocation.State = Db.ToString(ds.Tables[0].Rows[0]["state"]);
                    _DealerLocation.District = Db.ToString(ds.Tables[0].Rows[0]["district"]);
                    _DealerLocation.Tehsil = Db.ToString(ds.Tables[0].Rows[0]["tehsil"]);
                    _DealerLocation.Address = Db.ToString(ds.Tables[0].Rows[0]["address"]);
                }
            }
            return _DealerLocation;
        }

        /// <summary>
        /// Get Pending E- Invoice Dealer Invoice
        /// </summary>
        public List<Dealer> GetPendingEinvoiceDealerInvoice()
        {
            try
            {
                // DealerID is always sent as 0. Each row becomes a Dealer whose Code holds the
                // invoice number rather than a dealer code.
                List<Dealer> _PendingEinvoice = new List<Dealer>();
                DbParam[] Params = new DbParam[]
                {
                     new DbParam("@DealerID", 0, SqlDbType.Int)
                };

                var ds = Db.GetDataSet("[usp_cpn_GetPendingEinvoiceDealerInvoice]", Params);
                if (ds != null)
                {
                    // Only the table count is checked, so an empty first table gives an empty
                    // list.
                    if ((ds.Tables.Count > 0))
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            Dealer model = new Dealer();
                            model.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                            model.Code = Db.ToString(dr["InvoiceNo"]);
                            _PendingEinvoice.Add(model);
                        }
                    }
                }
                return _PendingEinvoice;
            }
            catch (Exception ex)
            {
                // Exceptions are not handled here; they reach the caller.
                throw ex;
            }
        }
        /// <summary>
        /// Get List of Financial Year 
        /// </summary>
        public List<FinancialYearVM> GetListFinancialYearList(int userId)
        {
            // The list is created outside the try, so if reading fails partway the rows already
            // added are still returned.
            List<FinancialYearVM> financialYearList = new List<FinancialYearVM>();
            try
            {
                DbParam[] Params = new DbParam[]
                {
                    new DbParam("@userId", userId, SqlDbType.Int)

                };
                var ds = Db.GetDataSet("[get_list_financial_year_list]", Params);

                if (ds != null)
                {
                    if ((ds.Tables.Count > 0))
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            FinancialYearVM _Area = new FinancialYearVM();

                            _Area.FinancialYearId = Db.ToInteger(dr["mst_financial_year_id"]);
                            _Area.FinancialYearName = Db.ToString(dr["code"]);
                            // IsSelected is true only when is_selected equals 1; 0, 2 or any other
                            // value gives false.
                            _Area.IsSelected = Db.ToInteger(dr["is_selected"]) == 1 ? true : false;

                            financialYearList.Add(_Area);
                        }
                    }
                }
                return financialYearList;
            }
            catch (Exception)
            {
            }
            return financialYearList;
        }


        /// <summary>
        /// Runs a caller-named procedure that receives sourceTable as the table parameter called
        /// tableParamName, plus dealer, company and user ids, through Db.GetDataSetBulk2. The
        /// procedure reports its outcome in the first row of its first table.
        /// </summary>
        public DbResult ValidateAndSaveCSV(string spName, DataTable sourceTable, string tableParamName, int dealerId, int companyId, int userId)
        {
            // 1. Prepare Parameters
            DbParam[] Params = new DbParam[]
            {
                new DbParam("@adm_dealer_id", dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id", companyId,SqlDbType.Int),
                new DbParam("@c_by", userId,SqlDbType.Int)
            };

            var ds = Db.GetDataSetBulk2(spName, sourceTable, tableParamName, Params);
            
               

            // 3. Handle Result
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only this first row is read, so one result is returned even if the procedure
                // sends back several.
                DataRow row = ds.Tables[0].Rows[0];

                // A DBNull row_num becomes 0; for example a row with error_type text and a DBNull
                // row_num yields that ErrorType with RowNum 0. A DBNull error_type or
                // error_message becomes an empty string through ToString.
                return new DbResult
                {
                    ErrorType = row["error_type"]?.ToString(),
                    RowNum = row["row_num"] != DBNull.Value ? Convert.ToInt32(row["row_num"]) : 0,
                    ErrorMessage = row["error_message"]?.ToString() ?? "Unknown error"
                };
            }

            // With no dataset, no table or no row, a CatchError result is built so callers always
            // get a DbResult.
            return new DbResult
            {
                ErrorType = "CatchError",
                RowNum = 0,
                ErrorMessage = "No response from server."
            };
        }

        /// <summary>
        /// usp_mst_get_ids_by_location_name
        /// </summary>
        public Pincode GetIdsByLocationName(Pincode input,int dealerId,int companyId, int userId, int idFlag=0)
        {
            // Resolves village, tehsil, district and state names or ids, plus pincode, into one
            // matched location for the dealer and company. The result's Success and Message tell
            // the caller whether a match was found, none matched or an exception occurred.
            var result = new Pincode();

            try
            {
                // A null input throws on the first property read inside the try, so it ends in
                // Success false with the exception's message.
                DbParam[] Params = new DbParam[]
                {
                    new DbParam("@village_name", input.VillageName, SqlDbType.NVarChar),
                    new DbParam("@tehsil_name", input.TehsilName, SqlDbType.NVarChar),
                    new DbParam("@district_name",input.DistrictName,SqlDbType.NVarChar),
                    new DbParam("@state_name", input.StateName, SqlDbType.NVarChar),
                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                    new DbParam("@mst_pincode", input.Pin, SqlDbType.NVarChar),
                    new DbParam("@IdFlag", idFlag, SqlDbType.Bit),
                    new DbParam("@mst_state_id", input.StateId==0 ? DBNull.Value : (object)input.StateId, SqlDbType.Int),
                    new DbParam("@mst_district_id", input.DistrictId==0 ? DBNull.Value : (object)input.DistrictId, SqlDbType.Int),
                    new DbParam("@mst_tehsil_id", input.TehsilId==0 ? DBNull.Value : (object)input.TehsilId, SqlDbType.Int),
                    new DbParam("@mst_village_id", input.VillageId==0 ? DBNull.Value : (object)input.VillageId, SqlDbType.Int),
                    new DbParam("@c_by", userId, SqlDbType.Int),
                };

                // Ids of 0 are sent as DBNull so the procedure sees no id; for example StateId 5
                // with DistrictId 0 sends @mst_state_id 5 and @mst_district_id NULL. idFlag is an
                // int but goes as a Bit parameter.
                var ds = Db.GetDataSet("[usp_mst_get_ids_by_location_name]", Params);

                // 3. Handle Result
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first matching row is used; the names are taken from the
                    // procedure's row, not from the input.
                    var row = ds.Tables[0].Rows[0];

                    result.Success = true;
                    result.VillageId = Db.ToInteger(row["mst_village_id"]);
                    result.VillageName = Db.ToString(row["village_name"]);
                    result.TehsilId = Db.ToInteger(row["mst_tehsil_id"]);
                    result.TehsilName = Db.ToString(row["tehsil_name"]);
                    result.DistrictId = Db.ToInteger(row["mst_district_id"]);
                    result.DistrictName = Db.ToString(row["district_name"]);
                    result.StateId = Db.ToInteger(row["mst_state_id"]);
                    result.StateName = Db.ToString(row["state_name"]);
                    result.Message = "Location found successfully.";
                }
                else
                {
                    result.Success = false;
                    result.Message = "No location matched the input.";
                }
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = "An error occurred: " + ex.Message;
            }

            return result;
        }
        /// <summary>
        /// Collects dashboard figures for a dealer and company; a SelectedFinancialYear of 0 is
        /// sent as DBNull. The first table gives counts per service type and job type, the second
        /// gives lead and document totals.
        /// </summary>
        public DashboardCount_Reponse GetDashboardCounts(DashboardCount_Request dashboardRequest) 
        {
            DbParam[] Params = new DbParam[]
            {
                new DbParam("@dealer_id",dashboardRequest.DealerId,SqlDbType.Int),
                new DbParam("@company_id",dashboardRequest.CompanyId,SqlDbType.Int),
                new DbParam("@year_id",dashboardRequest.SelectedFinancialYear==0?DBNull.Value:(object)dashboardRequest.SelectedFinancialYear,SqlDbType.Int),

            };

            var counts = new DashboardCount_Reponse();

            // ServiceJobTypeCounts is set before the procedure's result is read, so even a failure
            // returns an empty dictionary; an exception while reading rows returns counts filled
            // up to that point.
            try
            {
                // Execute stored procedure
                var ds = Db.GetDataSet("usp_dashboard_details", Params);

                // 2. Handle Result
                counts.ServiceJobTypeCounts = new Dictionary<string, Dictionary<string, int>>();
                // Both tables must be present; with fewer, only the empty dictionary is set and
                // the other counts keep their defaults.
                if (ds != null && ds.Tables.Count>=2)
                {
                    var dt = ds.Tables[0];

                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // Names are trimmed, so " Paid" and "Paid" fall under one key. A
                            // DBNull name becomes an empty string through ToString, giving an
                            // empty key rather than null.
                            string serviceType = row["service_type_name"]?.ToString()?.Trim();
                            string jobType = row["job_type_name"]?.ToString()?.Trim();
                            // A DBNull count becomes 0; a non-numeric value throws from
                            // Convert.ToInt32 and ends the loop through the catch.
                            int count = row["count"] != DBNull.Value ? Convert.ToInt32(row["count"]) : 0;

                            // Groups by service type, then job type: rows (Paid, Repair, 3),
                            // (Paid, Service, 2) and (Free, Repair, 1) give Paid mapped to Repair
                            // 3 and Service 2, and Free mapped to Repair 1. A repeated pair keeps
                            // the later row's count.
                            if (!counts.ServiceJobTypeCounts.ContainsKey(serviceType))
                            {
                                counts.ServiceJobTypeCounts[serviceType] = new Dictionary<string, int>();
                            }

                            counts.ServiceJobTypeCounts[serviceType][jobType] = count;
                        }
                    }


                    var dtLeadCounts = ds.Tables[1];

                    if (dtLeadCounts.Rows.Count > 0)
                    {
                        // Only the first row of the second table is read; each DBNull column
                        // becomes 0.
                        DataRow row = dtLeadCounts.Rows[0];

                        counts.HotLeads = row["HotLeads"] != DBNull.Value ? Convert.ToInt32(row["HotLeads"]) : 0;
                        counts.WarmLeads = row["WarmLeads"] != DBNull.Value ? Convert.ToInt32(row["WarmLeads"]) : 0;
                        counts.ColdLeads = row["ColdLeads"] != DBNull.Value ? Convert.ToInt32(row["ColdLeads"]) : 0;
                        counts.UnderWarranty = row["UnderWarranty"] != DBNull.Value ? Convert.ToInt32(row["UnderWarranty"]) : 0;
                        counts.PostWarranty = row["PostWarranty"] != DBNull.Value ? Convert.ToInt32(row["PostWarranty"]) : 0;
                        counts.Delivery = row["Delivery"] != DBNull.Value ? Convert.ToInt32(row["Delivery"]) : 0;
                        counts.JobcardCount = row["JobCards"] != DBNull.Value ? Convert.ToInt32(row["JobCards"]) : 0;
                        counts.InstallationCount = row["Installation"] != DBNull.Value ? Convert.ToInt32(row["Installation"]) : 0;
                        counts.InvoiceCount = row["Invoices"] != DBNull.Value ? Convert.ToInt32(row["Invoices"]) : 0;
                    }
                }
            }
            catch (Exception)
            {
            }

            return counts;
        }
        /// <summary>
        /// Runs the enquiry detailed report and returns its rows together with HOT, WARM and COLD
        /// totals. Unset dates, either null or DateTime.MinValue, and ids of 0 are sent as DBNull,
        /// while empty text filters are sent as empty strings, not DBNull.
        /// </summary>
        public Enquiry_Detailed GetEnquiryDetailedReport(EnquiryReportSearch_Criteria obj)
        {
            Enquiry_Detailed  response = new Enquiry_Detailed();
            List<EnquiryDetailed> _EnquiryDetailed = new List<EnquiryDetailed>();
            DbParam[] Params = new DbParam[]
            {
                new DbParam("@StartDate",((obj.StartDate == null) || (obj.StartDate == DateTime.MinValue))? (object)DBNull.Value: obj.StartDate, SqlDbType.DateTime),
                new DbParam("@EndDate", ((obj.EndDate == null) || (obj.EndDate == DateTime.MinValue))? (object)DBNull.Value: obj.EndDate, SqlDbType.DateTime),
                new DbParam("@State_Id",(obj.StateId == 0)? (object)DBNull.Value: obj.StateId,SqlDbType.Int ),
                new DbParam("@Source",(string.IsNullOrEmpty(obj.Source))?"":obj.Source,SqlDbType.VarChar),
                new DbParam("@enq_Status",(string.IsNullOrEmpty(obj.enq_Status))?"":obj.enq_Status,SqlDbType.VarChar),
                new DbParam("@cc_Status",(string.IsNullOrEmpty(obj.cc_Status))?"":obj.cc_Status,SqlDbType.VarChar),
                new DbParam("@SeacrhText",(string.IsNullOrEmpty(obj.SearchText))?"":obj.SearchText,SqlDbType.VarChar),
                new DbParam("@Emp_Id",obj.Emp_Id==0?(object)DBNull.Value:obj.Emp_Id,SqlDbType.Int),
                new DbParam("@Role",(string.IsNullOrEmpty(obj.Role))?"":obj.Role,SqlDbType.VarChar),
                new DbParam("@DealersText",(string.IsNullOrEmpty(obj.srchtxt_dds))?"":obj.srchtxt_dds,SqlDbType.VarChar),
                new DbParam("@CompanyId",(obj.CompanyId==0)?(object)DBNull.Value:obj.CompanyId,SqlDbType.Int)
            };

            // Execute stored procedure
            var ds = Db.GetDataSet("[dbo].[usp_mgmt_EnquiryDetailedReport]", Params);
            if (ds != null && ds.Tables.Count > 0)
            {
                // With no rows, listEnquiryDetailed and EnquiryCount are left as the response was
                // constructed.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        EnquiryDetailed _dvm = new EnquiryDetailed();
                        _dvm.enquiry_no = Db.ToString(dr["enquiry_no"]);
                        _dvm.State = Db.ToString(dr["State"]);
                        _dvm.SH = Db.ToString(dr["SH"]);
                        _dvm.ZH = Db.ToString(dr["ZH"]);
                        _dvm.AM = Db.ToString(dr["AM"]);
                        _dvm.TM = Db.ToString(dr["TM"]);
                        _dvm.TM = Db.ToString(dr["TM"]);
                        _dvm.Village = Db.ToString(dr["Village"]);
                        _dvm.Tehsil = Db.ToString(dr["Tehsil"]);
                        _dvm.District = Db.ToString(dr["District"]);
                        _dvm.exp_purchase_date = Db.ToString(dr["exp_purchase_date"]);
                        _dvm.CallCenterContactDate = Db.ToString(dr["CallCenterContactDate"]);
                        _dvm.DealerCode = Db.ToString(dr["DealerCode"]);
                        _dvm.enquiry_date = Db.ToString(dr["enquiry_date"]);
                        _dvm.customer_name = Db.ToString(dr["customer_name"]);
                        _dvm.model_name = Db.ToString(dr["model_name"]);
                        _dvm.enquiry_status = Db.ToString(dr["enquiry_status"]);
                        _dvm.DealerShip = Db.ToString(dr["DealerShip"]);
                        _dvm.DealerLocation = Db.ToString(dr["DealerLocation"]);
                        _dvm.SourceOfEnquiry = Db.ToString(dr["SourceOfEnquiry"]);
                        _dvm.Salesman = Db.ToString(dr["Salesman"]);
                        _dvm.Rcnm = Db.ToString(dr["Rcnm"]);
                        _dvm.Salesmanager = Db.ToString(dr["Salesmanager"]);
                        _dvm.CustomerMobileNumber = Db.ToString(dr["CustomerMobileNumber"]);
                        _dvm.Remarks = Db.ToString(dr["Remarks"]);
                        _dvm.lastFollowupdate = Db.ToString(dr["lastFollowupdate"]);
                        _dvm.callCenterStatus = Db.ToString(dr["callCenterStatus"]);
                        _dvm.callCenterRemarks = Db.ToString(dr["callCenterRemarks"]);
                        _dvm.callCenterRejectionReason = Db.ToString(dr["callCenterRejectionReason"]);
                        _EnquiryDetailed.Add(_dvm);
                    }

                    // Sorts by the enquiry_date text as returned by the procedure, so the order is
                    // a string order that depends on that column's date format.
                    List<EnquiryDetailed> EnquiryList = _EnquiryDetailed.OrderByDescending(z => z.enquiry_date).ToList();
                    response.listEnquiryDetailed = EnquiryList;
                    // Counts use the unsorted list, which holds the same items. Matching is exact
                    // and case-sensitive, so statuses other than HOT, WARM and COLD are not
                    // counted.
                    response.EnquiryCount = new EnquiryCount
                    {
                        HOT = _EnquiryDetailed.Count(x => x.enquiry_status == "HOT"),
                        WARM = _EnquiryDetailed.Count(x => x.enquiry_status == "WARM"),
                        COLD = _EnquiryDetailed.Count(x => x.enquiry_status == "COLD")
                    };
                    // TOTAL is the sum of the three counts, not the number of rows: 4 HOT, 2 WARM,
                    // 1 COLD and 3 other statuses give TOTAL 7 while the list holds 10.
                    response.EnquiryCount.TOTAL = response.EnquiryCount.HOT + response.EnquiryCount.WARM + response.EnquiryCount.COLD;
                }
            }
            return response;
        }
    }
}
