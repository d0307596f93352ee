/*
 * Reads and writes coupon tax invoices, invoice reports, OTP login data, dealer dashboard counts,
 * open lead consent lists, area manager dealers and delivery challans through stored procedures.
 * Each method fills a positional DbParam array, runs one procedure through Db.GetDataSet, and maps
 * the columns of table 0 into business models by name. Some methods also read table 1, either for
 * detail rows or for a total count. Paged lists return the current page and report the overall
 * total through an out parameter. The only state the methods share is the Db helper; the invoice
 * save method also uses a logger.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.Common;
using System.Globalization;
using static Zalbevan.CDMS.Common.Common;
using System.Web;
using Zalbevan.CDMS.BusinessModel.Master;
using log4net;
using Zalbevan.CDMS.BusinessModel.EInvoice;
using Zalbevan.CDMS.BusinessModel.Marketing;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Builds one coupon invoice from the header rows in table 0 and the coupon lines in table
        /// 1. When the header marks the invoice eligible, it also generates an e-invoice through
        /// GenerateInvoice. If the data set is null or has no tables, a new empty model is
        /// returned. Each header row overwrites the same model, so if there are several rows, the
        /// values from the last one remain.
        /// </summary>
        public CouponInvoiceModel GetCouponInvoiceDetailsNew(int DealerId, string plant_code)
        {
            DbParam[] dbParams = new DbParam[2];
            dbParams[0] = new DbParam("@plant_code", plant_code, SqlDbType.VarChar);
            dbParams[1] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            CouponInvoiceModel model = new CouponInvoiceModel();
            // The procedure is expected to return the header table first and the coupon line table
            // second; the loops below index them as 0 and 1.
            DataSet ds = Db.GetDataSet("usp_cpn_get_coupon_invoice_dtl_new", dbParams);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    model.DealerName = Db.ToString(dr["name"]);
                    model.DealerCode = Db.ToString(dr["dealer_code"]);
                    model.Address = Db.ToString(dr["address1"]);
                    model.PinCode = Db.ToString(dr["pincode"]);
                    model.Mobile = Db.ToString(dr["mobile"]);
                    model.GSTNumber = Db.ToString(dr["gstnumber"]);
                    model.CityName = Db.ToString(dr["city_name"]);
                    model.Invoiceno = Db.ToString(dr["invoiceno"]);
                    model.invoicedate = Db.ToDateTime(dr["invoicedate"]);
                    model.DealerState = Db.ToString(dr["dealerstate"]);
                    model.is_eligible = Db.ToString(dr["is_eligible"]);
                    model.BillToParty = Db.ToString(dr["BillToPartyAddress"]);
                    model.BillToPartyGST = Db.ToString(dr["PlantGST"]);
                    model.PlantStateCode = Db.ToString(dr["PlantStateCode"]);
                    model.PlantStateCode = Db.ToString(dr["PlantStateCode"]);
                    model.claimNo = Db.ToString(dr["claim_no"]);
                    // The line list is recreated for every header row, so table 1 ends up in the
                    // model once rather than once per header row.
                    model.CouponReportList = new List<CouponReportModel>();
                    foreach (DataRow drow in ds.Tables[1].Rows)
                    {
                        model.CouponReportList.Add(FillCouponInv(drow));
                    }
                    // Only the exact string "Y" triggers e-invoice generation. Any other value,
                    // such as "N", lowercase "y" or an empty string, leaves the e-invoice fields
                    // at their defaults.
                    if (Db.ToString(dr["is_eligible"]) == "Y")
                    { 
                        // The invoice number just read from this header row goes to
                        // GenerateInvoice together with the literal "S" and the caller's dealer
                        // id.
                        EInvoiceRespons objInvoice = GenerateInvoice(model.Invoiceno, "S", DealerId);

                        // A non-empty Irn counts as success. Both the empty string and null send
                        // the call down the error branch.
                        if (objInvoice.Irn != "" && objInvoice.Irn != null)
                        {
                            model.Irn = objInvoice.Irn;
                            model.AckNo = objInvoice.AckNo;
                            model.AckDt = objInvoice.AckDt;
                            model.SignedInvoice = objInvoice.SignedInvoice;
                            model.SignedQRCode = objInvoice.SignedQRCode;
                            model.EwbNo = objInvoice.EwbNo;
                            model.EwbDt = objInvoice.EwbDt;
                            model.EwbValidTill = objInvoice.EwbValidTill;
                            model.Remarks = objInvoice.Remarks;
                            model.Status = objInvoice.Status;
                        }
                        else
                        {
                            // On failure, only the error JSON and message are copied. Irn,
                            // acknowledgement and e-way bill fields keep their defaults, so
                            // callers can tell the two outcomes apart by looking at Irn.
                            model.errorjson = objInvoice.errorjson;
                            model.errormsg = objInvoice.errormsg;
                        }
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// Returns one page of a user's coupon tax invoice report, filtered by date range,
        /// generation flag, invoice number, job card invoice number and chassis number. The total
        /// row count is returned through recordsCount.
        /// </summary>
        public IList<CouponReportList> TaxInvoiceGetCouponReportList( int userId, string coupontaxinvoicefromdate, string coupontaxinvoicetodate,string coupontaxinvoicegen, string coupontaxinvoiceNo,string jobcardinvoiceNo,string machinechassisNo, string sortby, string sorttype, out int recordsCount, int pageno = 0, int pagesize = 0)
        {

            // Dates arrive as dd_MM_yyyy text and are rewritten in the FullDateDB layout before
            // they reach the procedure. An empty from date becomes MinDateDB, which leaves the
            // range open at the start.
            if (coupontaxinvoicefromdate != "")
            {
                coupontaxinvoicefromdate = Common.Common.FormatDate(coupontaxinvoicefromdate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            else
            {
                coupontaxinvoicefromdate = Common.Common.MinDateDB;
            }
            if (coupontaxinvoicetodate != "")
            {
                coupontaxinvoicetodate = Common.Common.FormatDate(coupontaxinvoicetodate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            else
            {
                // An empty to date becomes the current moment. It is formatted with the invariant
                // culture so the text layout does not depend on the server's regional settings.
                coupontaxinvoicetodate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
            }
            IList<CouponReportList> model = new List<CouponReportList>();
            // Eleven parameters are filled by index. The two date strings are declared as
            // SqlDbType.DateTime, so they must already be in a layout the database can parse.
            DbParam[] dbParams = new DbParam[11];
            dbParams[0] = new DbParam("@userId", userId, SqlDbType.Int);
            dbParams[1] = new DbParam("@coupontaxinvoicefromdate", coupontaxinvoicefromdate, SqlDbType.DateTime);
            dbParams[2] = new DbParam("@coupontaxinvoicetodate", coupontaxinvoicetodate, SqlDbType.DateTime);
            dbParams[3] = new DbParam("@coupontaxinvoicegen", coupontaxinvoicegen, SqlDbType.VarChar);
            dbParams[4] = new DbParam("@coupontaxinvoiceNo", coupontaxinvoiceNo,SqlDbType.VarChar);
            dbParams[5] = new DbParam("@jobcardinvoiceNo", jobcardinvoiceNo, SqlDbType.VarChar);
            dbParams[6] = new DbParam("@machinechassisNo", machinechassisNo, SqlDbType.VarChar);
            dbParams[7] = new DbParam("@sortby", sortby, SqlDbType.VarChar);
            dbParams[8] = new DbParam("@sorttype", sorttype, SqlDbType.VarChar);
            dbParams[9] = new DbParam("@pageno", pageno, SqlDbType.Int);
            dbParams[10] = new DbParam("@pagesize", pagesize, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_cpn_get_coupon_tax_invoice_report_distinct", dbParams);
            // recordsCount stays 0 when the data set is null or table 0 has no rows.
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    model.Add(FillCouponTaxInvoice(dr));
                    // Every row carries the overall total in TotalCount, so the count is taken
                    // from the first mapped row. For example, a page of 10 rows that each report
                    // TotalCount 47 yields recordsCount 47.
                    recordsCount = model[0].TotalCount;
                }
            }
            return model;
        }
        /// <summary>
        /// Maps one report row. Dates, URLs and the amount are kept as the strings the procedure
        /// returns, with no parsing or formatting.
        /// </summary>
        private CouponReportList FillCouponTaxInvoice(DataRow row)
        {
            CouponReportList model = new CouponReportList();
            model.Id = Db.ToInteger(row["Id"]);
            model.TotalCount = Db.ToInteger(row["TotalCount"]);            
            model.InvoiceUrl = Db.ToString(row["InvoiceUrl"]);
            model.InvoiceNo = Db.ToString(row["InvoiceNo"]);
            model.InvoiceDate = Db.ToString(row["InvoiceDate"]);
            model.CreditNoteNo = Db.ToString(row["CreditNoteNo"]);
            model.CreditNoteDate = Db.ToString(row["CreditNoteDate"]);
            model.CreditNoteUrl = Db.ToString(row["CreditNoteUrl"]);
            model.Amount = Db.ToString(row["Amount"]);
            return model;
        }
        /// <summary>
        /// Returns one page of the admin coupon tax invoice report, filtered by state, dealer,
        /// location, service type, coupon type, company and invoice date range. Unlike the user
        /// report above, a null or empty date is passed through unchanged instead of being replaced
        /// with a default bound.
        /// </summary>
        public IList<CPNReportList> GetCPNTaxInvoiceReportList(string Dealer, string ServiceType, string Location, string sortby, string sorttype, string InvoiceDateFrom, string InvoiceDateto, string CouponType, out int recordsCount, int pageno = 0, int pagesize = 0,int? StateId=0,int companyId=0)
        {
            if (!string.IsNullOrEmpty(InvoiceDateFrom))
            {
                // Only non-empty dates are converted from dd_MM_yyyy to the FullDateDB layout.
                InvoiceDateFrom = Common.Common.FormatDate(InvoiceDateFrom, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            if (!string.IsNullOrEmpty(InvoiceDateto))
            {
                InvoiceDateto = Common.Common.FormatDate(InvoiceDateto, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            IList<CPNReportList> model = new List<CPNReportList>();
            // Twelve parameters, including the nullable StateId, which defaults to 0, and the
            // company id.
            DbParam[] dbParams = new DbParam[12]; 
            dbParams[0] = new DbParam("@StateId", StateId, SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer", Dealer, SqlDbType.VarChar);
            dbParams[2] = new DbParam("@location", Location, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@sortby", sortby, SqlDbType.VarChar);
            dbParams[4] = new DbParam("@sorttype", sorttype, SqlDbType.VarChar); 
            dbParams[5] = new DbParam("@pageno", pageno, SqlDbType.Int);
            dbParams[6] = new DbParam("@pagesize", pagesize, SqlDbType.Int);
            dbParams[7] = new DbParam("@ServiceType", ServiceType, SqlDbType.VarChar);
            dbParams[8] = new DbParam("@InvoiceDateFrom", InvoiceDateFrom, SqlDbType.DateTime);
            dbParams[9] = new DbParam("@InvoiceDateTo", InvoiceDateto, SqlDbType.DateTime);
            dbParams[10] = new DbParam("@CouponType", CouponType, SqlDbType.VarChar);
            dbParams[11] = new DbParam("@CompanyId", companyId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_cpn_wc_get_coupon_tax_invoice_report_admin_list_distinct", dbParams);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    model.Add(FillCPNTaxInvoice(dr));
                    // The total comes from the first row's TotalCount, exactly as in the user
                    // report.
                    recordsCount = model[0].TotalCount;
                }
            }
            return model;
        }

        /// <summary>
        /// Maps one admin report row. On top of the invoice and credit note fields, it reads the
        /// dealer code, location, state, dealer id and claim number.
        /// </summary>
        private CPNReportList FillCPNTaxInvoice(DataRow row)
        {
            CPNReportList model = new CPNReportList();
            model.Id = Db.ToInteger(row["Id"]);
            model.TotalCount = Db.ToInteger(row["TotalCount"]);
            model.InvoiceUrl = Db.ToString(row["InvoiceUrl"]);
            model.InvoiceNo = Db.ToString(row["InvoiceNo"]);
            model.InvoiceDate = Db.ToString(row["InvoiceDate"]);
            model.CreditNoteUrl = Db.ToString(row["CreditNoteUrl"]);
            model.CreditNoteNo = Db.ToString(row["CreditNoteNo"]);
            model.CreditNoteDate = Db.ToString(row["CreditNoteDate"]);
            model.DealerCode= Db.ToString(row["dealer_code"]);
            model.DealerLocation= Db.ToString(row["dealer_location"]);
            model.State= Db.ToString(row["STATE"]);
            model.Amount = Db.ToString(row["Amount"]);
            model.DealerID = Db.ToInteger(row["adm_dealer_id"]);
            model.ClaimNo = Db.ToString(row["claim_no"]);
            return model;
        }
        /// <summary>
        /// Loads the logged-in user for a user id and OTP id. It returns null when the procedure
        /// yields no user row, so callers must check for null. Otherwise the user comes from the
        /// first row of table 0 and the menu permissions from table 1.
        /// </summary>
        public LoggedInUser GetOTPLoginDetails(int UserId, int OtpId)
        {
            DbParam[] dbparams = new DbParam[2];
            LoggedInUser model = null;
            dbparams[0] = new DbParam("@UserId", UserId, SqlDbType.Int);
            dbparams[1] = new DbParam("@OTPID", OtpId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_adm_user_cdms_otp_login", dbparams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                model = new LoggedInUser();
                DataRow row = ds.Tables[0].Rows[0];
                model.UserId = Db.ToInteger(row["adm_user_id"]);
                model.UserName = Db.ToString(row["username"]);
                model.Email = Db.ToString(row["email"]);
                model.RoleId = Db.ToInteger(row["adm_role_id"]);
                model.RoleName = Db.ToString(row["rolename"]);
                model.RoleCode = Db.ToString(row["rolecode"]);
                // These assignments write into model.Dealer and model.Dealer.Company, so both
                // objects must already exist when LoggedInUser is constructed, or a
                // NullReferenceException follows.
                model.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                model.Dealer.Code = Db.ToString(row["dealercode"]);
                model.Dealer.DealerName = Db.ToString(row["dealername"]);
                model.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                model.Dealer.Company.CompanyName = Db.ToString(row["companyname"]);
                // The temporary-password flag is kept as a string, not a bool.
                model.isTempPwd = Db.ToString(row["is_temp_pwd"]);
                model.BranchId = Db.ToInteger(row["branch_id"]);
                // The lock count comes from the login_attempt_count column.
                model.LockUserCount = Db.ToInteger(row["login_attempt_count"]);
                model.LoginCount = Db.ToInteger(row["LoginCount"]);
                // The permission table is optional. When it is absent or empty, UserPermissions
                // keeps whatever the new LoggedInUser started with.
                if (ds.Tables.Count > 1)
                {
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row1 in ds.Tables[1].Rows)
                        {
                            var p = new UserPermission();
                            p.MenuId = Db.ToInteger(row1["MenuId"]);
                            p.MenuCode = Db.ToString(row1["MenuCode"]);
                            p.MenuName = Db.ToString(row1["MenuName"]);
                            // The menu's parent level column is stored as ParentId.
                            p.ParentId = Db.ToInteger(row1["MenuParentLevel"]);
                            // Each Can* permission is kept as the string the procedure returns,
                            // not converted to a bool.
                            p.CanAdd = Db.ToString(row1["CanAdd"]);
                            p.CanDelete = Db.ToString(row1["CanDelete"]);
                            p.CanPrint = Db.ToString(row1["CanPrint"]);
                            p.CanUpdate = Db.ToString(row1["CanUpdate"]);
                            p.CanView = Db.ToString(row1["CanView"]);
                            // Adds to the existing UserPermissions collection, which therefore
                            // must be non-null.
                            model.UserPermissions.Add(p);
                        }
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// Returns four dashboard counts for a user, dealer and financial year. When no row comes
        /// back, a response with default counts is returned rather than null.
        /// </summary>
        public DashboardCount_Reponse GetDealerDashboardCount(DashboardCount_Request count_Request)
        {
            DashboardCount_Reponse countResponse = new DashboardCount_Reponse();
            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@user_id", (count_Request.UserId), SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer_id", (count_Request.DealerId), SqlDbType.Int);
            dbParams[2] = new DbParam("@year_id", (count_Request.SelectedFinancialYear), SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_dealer_dashboard_count", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                countResponse.MonthlySaleCount = Db.ToInteger(ds.Tables[0].Rows[0]["Monthlysale"]);
                countResponse.DeliveryCount = Db.ToInteger(ds.Tables[0].Rows[0]["Delivery"]);
                // "Installtion" is the column name the procedure returns. The lookup must keep
                // that exact spelling.
                countResponse.InstallationCount = Db.ToInteger(ds.Tables[0].Rows[0]["Installtion"]);
                countResponse.JobcardCount = Db.ToInteger(ds.Tables[0].Rows[0]["srv_jobcard"]);
            }
            return countResponse;
        }

        /// <summary>
        /// Returns one page of open call center leads with their consent and MFSL flags, plus the
        /// total count read from table 1.
        /// </summary>
        public List<M_OpenLeadsConsent> GetOpenLeadsConsentRecords(int pageIndex, int pageSize, string from_date, string to_date, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount)
        {
            // These rows are read with Convert instead of the Db helpers. Convert.ToInt32 throws
            // when Id or EnquiryId is DBNull, while Convert.ToString turns DBNull into an empty
            // string.
            List<M_OpenLeadsConsent> t_dealerlist = new List<M_OpenLeadsConsent>();
            DbParam[] dbParams = new DbParam[11];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            // The dates are passed as NVarChar text, unconverted, so the procedure receives them
            // exactly as the caller supplied them.
            dbParams[2] = new DbParam("@from_date", from_date, SqlDbType.NVarChar);
            dbParams[3] = new DbParam("@to_date", to_date, SqlDbType.NVarChar);
            dbParams[4] = new DbParam("@search_string", search, SqlDbType.NVarChar);
            dbParams[5] = new DbParam("@type", type, SqlDbType.NVarChar);
            dbParams[6] = new DbParam("@dealerId", DealerId, SqlDbType.Int);
            dbParams[7] = new DbParam("@companyId", companyId, SqlDbType.Int);
            dbParams[8] = new DbParam("@branchId", BranchId, SqlDbType.Int);
            dbParams[9] = new DbParam("@userId", UserId, SqlDbType.Int);
            dbParams[10] = new DbParam("@SortDir", sortdir, SqlDbType.NVarChar);

            DataSet ds = Db.GetDataSet("usp_adm_dealer_call_center_open_leads_New_Consent", dbParams);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    var t = new M_OpenLeadsConsent();
                    ((BaseData)t).Id = Convert.ToInt32(row["Id"]);
                    t.EnquiryId = Convert.ToInt32(row["EnquiryId"]);                    
                    t.EnquiryNo = Convert.ToString(row["EnquiryNo"]);
                    t.EnquiryDate = Convert.ToString(row["EnquiryDate"]);
                    t.DeliveryDate = Convert.ToString(row["DeliveryDate"]);
                    t.InitialStatus = Convert.ToString(row["InitialStatus"]);
                    t.CustomerName = Convert.ToString(row["CustomerName"]);
                    t.MobileNumber = Convert.ToString(row["MobileNumber"]);
                    // Address is filled from the Tehsil column, not from a full address column.
                    t.Address = Convert.ToString(row["Tehsil"]);
                    t.PreferredModel = Convert.ToString(row["PreferredModel"]);
                    t.FollowUpdate = Convert.ToString(row["FollowUpdate"]);
                    t.NextFollowUpDate = Convert.ToString(row["NextFollowUpDate"]);
                    // IsConsent is taken from the is_enquiry column.
                    t.IsConsent = Convert.ToString(row["is_enquiry"]);
                    t.IsMFSL = Convert.ToString(row["is_MFSL"]);
                    t_dealerlist.Add(t);
                }
                // The total for paging comes from the count column of the first row of the second
                // table.
                DataRow dr1 = ds.Tables[1].Rows[0];
                if (dr1 != null)
                {
                    recordsCount = Db.ToInteger(dr1["count"]);
                }
            }
            return t_dealerlist;
        }

        /// <summary>
        /// Same procedure and mapping as GetOpenLeadsConsentRecords. The only difference is that it
        /// also sends the MFSL and consent filters, so the procedure must accept the two extra
        /// parameters.
        /// </summary>
        public List<M_OpenLeadsConsent> GetOpenLeadsConsentRecordsLead(int pageIndex, int pageSize, string from_date, string to_date, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount,string leadmfsl,string leadconsent)
        {
            List<M_OpenLeadsConsent> t_dealerlist = new List<M_OpenLeadsConsent>();
            DbParam[] dbParams = new DbParam[13];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@from_date", from_date, SqlDbType.NVarChar);
            dbParams[3] = new DbParam("@to_date", to_date, SqlDbType.NVarChar);
            dbParams[4] = new DbParam("@search_string", search, SqlDbType.NVarChar);
            dbParams[5] = new DbParam("@type", type, SqlDbType.NVarChar);
            dbParams[6] = new DbParam("@dealerId", DealerId, SqlDbType.Int);
            dbParams[7] = new DbParam("@companyId", companyId, SqlDbType.Int);
            dbParams[8] = new DbParam("@branchId", BranchId, SqlDbType.Int);
            dbParams[9] = new DbParam("@userId", UserId, SqlDbType.Int);
            dbParams[10] = new DbParam("@SortDir", sortdir, SqlDbType.NVarChar);
            // The parameter name is spelled @ismsfl and must match the procedure's declaration for
            // the MFSL filter to arrive.
            dbParams[11] = new DbParam("@ismsfl", leadmfsl, SqlDbType.NVarChar);
            dbParams[12] = new DbParam("@isconsent", leadconsent, SqlDbType.NVarChar);
            DataSet ds = Db.GetDataSet("usp_adm_dealer_call_center_open_leads_New_Consent", dbParams);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    var t = new M_OpenLeadsConsent();
                    ((BaseData)t).Id = Convert.ToInt32(row["Id"]);
                    t.EnquiryId = Convert.ToInt32(row["EnquiryId"]);
                    t.EnquiryNo = Convert.ToString(row["EnquiryNo"]);
                    t.EnquiryDate = Convert.ToString(row["EnquiryDate"]);
                    t.DeliveryDate = Convert.ToString(row["DeliveryDate"]);
                    t.InitialStatus = Convert.ToString(row["InitialStatus"]);
                    t.CustomerName = Convert.ToString(row["CustomerName"]);
                    t.MobileNumber = Convert.ToString(row["MobileNumber"]);
                    t.Address = Convert.ToString(row["Tehsil"]);
                    t.PreferredModel = Convert.ToString(row["PreferredModel"]);
                    t.FollowUpdate = Convert.ToString(row["FollowUpdate"]);
                    t.NextFollowUpDate = Convert.ToString(row["NextFollowUpDate"]);
                    t.IsConsent = Convert.ToString(row["is_enquiry"]);
                    t.IsMFSL = Convert.ToString(row["is_MFSL"]);
                    t_dealerlist.Add(t);
                }
                // As in the method above, the total comes from the count column of the first row
                // of table 1.
                DataRow dr1 = ds.Tables[1].Rows[0];
                if (dr1 != null)
                {
                    recordsCount = Db.ToInteger(dr1["count"]);
                }
            }
            return t_dealerlist;
        }

        /// <summary>
        /// Returns the dealers assigned to a user, with only the id and code filled. A DBNull
        /// dealer id makes Convert.ToInt32 throw.
        /// </summary>
        public IList<Dealer> GetAMDealerList(int userId)
        {
            IList<Dealer> lstDealerlist = new List<Dealer>();
            DbParam[] dbParams1 = new DbParam[1];
            dbParams1[0] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_get_am_dealers", dbParams1);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    Dealer dealer = new Dealer();
                    dealer.Id = Convert.ToInt32(dr["adm_dealer_id"]);
                    dealer.Code = Convert.ToString(dr["dealer_code"]);
                    lstDealerlist.Add(dealer);
                }
            }
            return lstDealerlist;
        }

        /// <summary>
        /// Rebuilds a coupon invoice by invoice number from stored data. Unlike
        /// GetCouponInvoiceDetailsNew, it never calls GenerateInvoice; it reads the IRN,
        /// acknowledgement number and date, and QR code already saved with the invoice.
        /// </summary>
        public CouponInvoiceModel GetCouponInvoiceDetailsByInvoiceNo(string invoiceNo, int DealerId)
        {
            DbParam[] dbParams = new DbParam[2];
            dbParams[0] = new DbParam("@invoiceno", invoiceNo, SqlDbType.VarChar);
            dbParams[1] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            CouponInvoiceModel model = new CouponInvoiceModel();
            DataSet ds = Db.GetDataSet("Usp_cpn_get_coupon_invoice_dtl_new_byinvoiceno", dbParams);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    model.DealerName = Db.ToString(dr["name"]);
                    model.DealerCode = Db.ToString(dr["dealer_code"]);
                    model.Address = Db.ToString(dr["address1"]);
                    model.PinCode = Db.ToString(dr["pincode"]);
                    model.Mobile = Db.ToString(dr["mobile"]);
                    model.GSTNumber = Db.ToString(dr["gstnumber"]);
                    model.CityName = Db.ToString(dr["city_name"]);
                    model.Invoiceno = Db.ToString(dr["invoiceno"]);
                    model.invoicedate = Db.ToDateTime(dr["invoicedate"]);
                    model.DealerState = Db.ToString(dr["dealerstate"]);
                    model.is_eligible = Db.ToString(dr["is_eligible"]);
                    model.BillToParty = Db.ToString(dr["BillToPartyAddress"]);
                    model.BillToPartyGST = Db.ToString(dr["PlantGST"]);
                    model.PlantStateCode = Db.ToString(dr["PlantStateCode"]);  
                    model.Irn= Db.ToString(dr["einvoice_IRN"]);
                    // The acknowledgement number is read as a long, while its date stays a string.
                    model.AckNo = Db.ToLong(dr["einvoice_ackno"]) ;
                    model.AckDt= Db.ToString(dr["einvoice_ackdate"]);
                    model.SignedQRCode = Db.ToString(dr["SignedQRCode"]);
                    model.claimNo = Db.ToString(dr["claim_no"]);
                    model.CouponReportList = new List<CouponReportModel>();
                    // Coupon lines again come from table 1 and are rebuilt for each header row, as
                    // in the method above.
                    foreach (DataRow drow in ds.Tables[1].Rows)
                    {
                        model.CouponReportList.Add(FillCouponInv(drow));
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// Stores the generated invoice file path for an invoice and may e-mail the file. The
        /// return value is 1 on success and 0 when saving or mailing throws.
        /// </summary>
        public int SaveInvoiceDetailsByInvoiceNo(int DealerId, int CompanyId, int UserId, string url,string invoiceno)
        {
            // The update procedure runs first and the e-mail is sent afterwards. If mailing
            // throws, the path update may already be saved even though 0 is returned.
            try
            {
                DbParam[] dbParams = new DbParam[5];
                dbParams[0] = new DbParam("@userId", UserId, SqlDbType.Int);
                dbParams[1] = new DbParam("@dealerId", DealerId, SqlDbType.Int);
                dbParams[2] = new DbParam("@companyId", CompanyId, SqlDbType.Int);
                dbParams[3] = new DbParam("@InvoiceUrlPath", url, SqlDbType.VarChar);
                dbParams[4] = new DbParam("@InvoiceNo", invoiceno, SqlDbType.VarChar);
                DataSet ds = Db.GetDataSet("Usp_wc_update_coupon_tax_invoice_by_invoiceno", dbParams);
                // The mail step runs only when the procedure returns at least one row. With no
                // row, nothing is mailed and 1 is returned.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // JobcardInvoiceGetPath is formatted with 0 and the dealer id, turned into a
                    // physical server path, and then the stored relative url is appended to point
                    // at the attachment.
                    string CouponInvoiceGetTemplatePath1 = string.Format(Common.Common.JobcardInvoiceGetPath,  0, DealerId);
                    // HttpContext.Current is only available while an ASP.NET request is in
                    // progress. Calling this from a background thread makes it null, and the
                    // resulting exception leads to a return of 0.
                    string TemplatePath = HttpContext.Current.Server.MapPath(CouponInvoiceGetTemplatePath1) + url;
                    
                    // Mail is sent only when the procedure's sendemail column is exactly "1".
                    if (Db.ToString(ds.Tables[0].Rows[0]["sendemail"]) == "1")
                    {
                        // The recipients, CC addresses, subject, body and display name all come
                        // from the procedure's first row. The invoice file is passed along as the
                        // attachment path.
                        EmailUtility.SendCommonEmail(Db.ToString(ds.Tables[0].Rows[0]["DealerEmail"]), Db.ToString(ds.Tables[0].Rows[0]["CCMEmail"]), Db.ToString(ds.Tables[0].Rows[0]["SCCMEmail"]), Db.ToString(ds.Tables[0].Rows[0]["Subject"]), Db.ToString(ds.Tables[0].Rows[0]["EmailBody"]), TemplatePath, Db.ToString(ds.Tables[0].Rows[0]["DisplayName"]));
                    }
                        
                }


            }
            catch (Exception ex)
            {
                // Any exception, from the database, path mapping or mail, is logged and turned
                // into a return value of 0.
                log.Error("Error in SaveInvoiceDetailsByInvoiceNo", ex);
                return 0;

            }
            return 1;
        }


        /// <summary>
        /// Lists invoices that the database marks for regeneration, each paired with its dealer. An
        /// error is logged, and whatever rows were added before the failure are still returned.
        /// </summary>
        public List<Dealer2> GetReGenerateInvoices()
        {
            List<Dealer2> lstDealerlist = new List<Dealer2>();
            try
            {
                // An empty parameter array is passed because the procedure takes no inputs.
                DbParam[] dbParams1 = new DbParam[0];
                DataSet ds = Db.GetDataSet("[usp_cpn_GetInvoiceforregenerate]", dbParams1);
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        Dealer2 dealer = new Dealer2();
                        dealer.Id = Db.ToInteger(dr["adm_dealer_id"]);
                        // Code holds the invoice number, not a dealer code; Id holds the dealer
                        // id.
                        dealer.Code = Db.ToString(dr["invoiceno"]);

                        lstDealerlist.Add(dealer);

                    }


                }
            }
            catch (Exception ex)
            {
                // The logged text does not name this method, so search for it by this exact
                // message.
                log.Error("Error2 in GetDealersWithPantCode", ex);
            }
            return lstDealerlist;
        }

        /// <summary>
        /// Returns a dealer's delivery challans for a search text and date range, wrapped in a
        /// DeliveryChallansMain.
        /// </summary>
        public DeliveryChallansMain GetDeliveryChallans(DeliveryChallansRequest objRquest)
        {
            DeliveryChallansMain Dealerlist1 = new DeliveryChallansMain();
            DeliveryChallans deliveryChallans;
            DbParam[] dbParams = new DbParam[5];
            dbParams[0] = new DbParam("@search", objRquest.search, SqlDbType.VarChar);
            dbParams[1] = new DbParam("@dealer_id", objRquest.dealer_id, SqlDbType.Int);      
            // The from and to dates are sent as raw VarChar text with no dd_MM_yyyy conversion,
            // unlike the report methods above.
            dbParams[2] = new DbParam("@fromdate", objRquest.fromdate, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@todate", objRquest.todate, SqlDbType.VarChar);
            // The company id is declared as VarChar, not Int.
            dbParams[4] = new DbParam("@companyId", objRquest.CompanyId, SqlDbType.VarChar);
            CouponInvoiceModel model = new CouponInvoiceModel();
            DataSet ds = Db.GetDataSet("usp_get_dealer_delivery", dbParams);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    deliveryChallans = new DeliveryChallans();
                    // Each challan takes its id from trn_outward_id and its delivery number from
                    // doc_no.
                    deliveryChallans.id = Db.ToInteger(dr["trn_outward_id"]);
                    deliveryChallans.delivery_no = Db.ToString(dr["doc_no"]);
                    // The chassis number is read from the column spelled chasis_no.
                    deliveryChallans.chassis_no = Db.ToString(dr["chasis_no"]);
                    deliveryChallans.dealer_code = Db.ToString(dr["dealer_code"]);

                    // Adds to lstDeliveryChallans, which must already exist on the new
                    // DeliveryChallansMain. When there are no rows, the returned wrapper holds an
                    // empty list.
                    Dealerlist1.lstDeliveryChallans.Add(deliveryChallans);
                }
            }
            return Dealerlist1;
        }

    }
}
