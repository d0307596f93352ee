/*
 * Wraps stored procedures for the customer service notification and coupon report screens: lookups
 * of tehsils, villages, states and dealers, paged customer and coupon reports, e-invoice
 * credentials and status, credit notes, and the e-invoice result update that emails the dealer.
 * Almost every method builds a DbParam array, calls a Db helper with a procedure name, and maps
 * the returned DataRows onto a model, column by column. The paged reports return one page of rows
 * and pass the total row count out through an out parameter. The instance shares no state between
 * calls beyond the Db helper and the log, so the methods can be called in any order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.BusinessModel.Admin;
using Newtonsoft.Json;
using System.Globalization;
using log4net;
using System.Data.SqlClient;
using Zalbevan.CDMS.BusinessModel.EInvoice;
using System.Web;
using static Zalbevan.CDMS.Common.Common;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using System.Linq.Expressions;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        #region Customer Service Notification Module

        /// <summary>
        /// Despite its name and parameter, this overload sends the district id to the tehsil
        /// procedure and returns one entry per tehsil, with Id from the Id column and Name from the
        /// tehsil column. A null DataSet or a DataSet with no tables gives an empty list, not null.
        /// </summary>
        public List<CustomerServiceNotificationModel.GeneralEntity> GetMultipleDealersByStateID(string districtID)
        {
            List<CustomerServiceNotificationModel.GeneralEntity> DealersList = new List<CustomerServiceNotificationModel.GeneralEntity>();

            try
            {
                DbParam[] parms = new DbParam[]{ 
															new DbParam("@districtID", districtID ,SqlDbType.VarChar)
														};
                // Only the first result table is read, and any other tables the procedure returns
                // are ignored.
                DataSet ds = Db.GetDataSet("usp_Get_tehsil_by_district_id", parms);
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        CustomerServiceNotificationModel.GeneralEntity dealerDetails = new CustomerServiceNotificationModel.GeneralEntity();

                        // Convert.ToInt32 throws on a DBNull Id, so every row needs a non-null Id,
                        // while Convert.ToString turns a DBNull name into an empty string.
                        dealerDetails.Id = Convert.ToInt32(row["Id"]);
                        dealerDetails.Name = Convert.ToString(row["tehsil"]);

                        DealersList.Add(dealerDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is thrown again from here, so callers see the same exception
                // object rather than an empty list.
                throw ex;
            }

            return DealersList;
        }

        /// <summary>
        /// Same pattern as the tehsil lookup, one level down: returns the villages of a tehsil as
        /// Id/Name pairs, and an empty list when no table comes back.
        /// </summary>
        public List<CustomerServiceNotificationModel.GeneralEntity> GetMultipleVillageByTehsilID(string TehsilID)
        {
            List<CustomerServiceNotificationModel.GeneralEntity> DealersList = new List<CustomerServiceNotificationModel.GeneralEntity>();

            try
            {
                DbParam[] parms = new DbParam[]{ 
															new DbParam("@tehsilID", TehsilID, SqlDbType.VarChar)														
														};
                DataSet ds = Db.GetDataSet("usp_Get_village_by_tehsil_id", parms);
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        CustomerServiceNotificationModel.GeneralEntity dealerDetails = new CustomerServiceNotificationModel.GeneralEntity();

                        dealerDetails.Id = Convert.ToInt32(row["Id"]);
                        dealerDetails.Name = Convert.ToString(row["village"]);

                        DealersList.Add(dealerDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return DealersList;
        }

        /// <summary>
        /// Returns one page of customers for the service activity screen and sets recordsCount to
        /// the total number of matching rows, so the UI can draw its pager. The filters go to the
        /// procedure as strings, and the procedure applies them.
        /// </summary>
        public List<CustomerServiceNotificationModel.CustomerSrvReport> GetCustomerSrvList(out int recordsCount, int pageIndex, int pageSize, int dealerid, string fromdelvdt, string todelvdt, string age_of_tractor, string district, string tehsil, string village, string model, int compnayId)
        {
            try
            {
                List<CustomerServiceNotificationModel.CustomerSrvReport> CustomerSrvReport = new List<CustomerServiceNotificationModel.CustomerSrvReport>();
                DbParam[] parms = new DbParam[]{
                                                            new DbParam("@page_index", pageIndex ,SqlDbType.Int),
                                                            new DbParam("@page_size", pageSize ,SqlDbType.Int),
                                                            new DbParam("@dealer_id", dealerid ,SqlDbType.Int),
                                                            new DbParam("@fromdelvdt", fromdelvdt ,SqlDbType.NVarChar),
                                                            new DbParam("@todelvdt", todelvdt ,SqlDbType.NVarChar),
                                                            new DbParam("@age_of_tractor", age_of_tractor ,SqlDbType.NVarChar),
                                                            new DbParam("@district", district ,SqlDbType.NVarChar),
                                                            new DbParam("@tehsil", tehsil ,SqlDbType.NVarChar),
                                                            new DbParam("@village", village ,SqlDbType.NVarChar),
                                                            new DbParam("@model", model ,SqlDbType.NVarChar),
                                                            new DbParam("@company_id", compnayId ,SqlDbType.Int),
                                                    };
                // The procedure must return two tables: the page rows first, then a single row
                // holding TotalRecords.
                DataSet ds = Db.GetDataSet("usp_get_customer_data_serv_act_info", parms);
                // recordsCount is assigned only after the query succeeds, so it stays 0 when no
                // DataSet or no table comes back.
                recordsCount = 0;
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        CustomerServiceNotificationModel.CustomerSrvReport customerservice = new CustomerServiceNotificationModel.CustomerSrvReport();

                        // The key joins the customer id and the ind column with an underscore, so
                        // customer 42 with ind 3 becomes "42_3". The same customer can therefore
                        // show up on several rows and still get a distinct key for each.
                        customerservice.cust_id = Convert.ToString(row["mst_customer_id"]) + "_" + Convert.ToString(row["ind"]);
                        customerservice.first_name = Convert.ToString(row["firstname"]);
                        customerservice.mob_number = Convert.ToString(row["mob_number"]);
                        customerservice.district = Convert.ToString(row["district"]);
                        customerservice.tehsil = Convert.ToString(row["tehsil"]);
                        customerservice.village = Convert.ToString(row["village"]);
                        customerservice.model = Convert.ToString(row["model"]);
                        customerservice.chassis_no = Convert.ToString(row["chasis_no"]);
                        // Convert.ToDateTime throws on DBNull, so this report needs sales_date
                        // filled on every row. The next line keeps a dd/MM/yyyy text copy for
                        // display.
                        customerservice.sales_date = Convert.ToDateTime(row["sales_date"]);
                        customerservice.salesdate = customerservice.sales_date?.ToString("dd/MM/yyyy");
                        customerservice.DealerCode = Convert.ToString(row["dealer_code"]);

                        DateTime parsedDate;
                        // service_due_date is read as text and parsed with the current culture, so
                        // a null or unparsable value does not stop the row from loading.
                        string serviceDueDateString = Convert.ToString(row["service_due_date"]);

                        // Check if the conversion is successful
                        if (DateTime.TryParse(serviceDueDateString, out parsedDate))
                        {
                            // Assign the date value in the desired format to ServiceDueDate
                            customerservice.ServiceDueDate = parsedDate.ToString("dd/MM/yyyy");
                        }
                        else
                        {
                            // Rows without a usable due date show an empty cell instead of a
                            // default date.
                            customerservice.ServiceDueDate = "";
                        }

                        CustomerSrvReport.Add(customerservice);
                    }

                    // The count row is taken from the second table. Indexing Rows[0] means that
                    // table has to hold at least one row whenever the first table was read.
                    DataRow rowVal = ds.Tables[1].Rows[0];
                    if (rowVal != null)
                    {
                        // Db.ToInteger turns the TotalRecords cell into the int handed back
                        // through the out parameter.
                        recordsCount = Db.ToInteger(rowVal["TotalRecords"]);
                    }
                }

                return CustomerSrvReport;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up a customer by id and returns each matching row as a pair of customer id and
        /// mobile number. If the procedure returns nothing, the list is empty.
        /// </summary>
        public List<CustomerServiceNotificationModel.CustomerData> GetCustomerMobNoById(string CustID)
        {
            try
            {
                List<CustomerServiceNotificationModel.CustomerData> CustomerList = new List<CustomerServiceNotificationModel.CustomerData>();

                DbParam[] parms = new DbParam[]{
                                                            new DbParam("@cust_id", CustID ,SqlDbType.NVarChar)
                                                    };
                DataSet ds = Db.GetDataSet("usp_get_customer_data_by_id", parms);
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        CustomerServiceNotificationModel.CustomerData customervalues = new CustomerServiceNotificationModel.CustomerData();

                        // CustomerId here is the bare mst_customer_id as an int, not the composite
                        // id-underscore-ind key built in GetCustomerSrvList.
                        customervalues.CustomerId = Convert.ToInt32(row["mst_customer_id"]);
                        customervalues.mob_number = Convert.ToString(row["mob_number"]);

                        CustomerList.Add(customervalues);
                    }
                }

                return CustomerList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Stores an e-invoice user name and password for a dealer, tagged with a RecordType. The
        /// audit user and company go along with them, and the method returns whatever Db.Insert
        /// hands back for the procedure call.
        /// </summary>
        public int AddUserandPasswordEinvoice(string Username, string Password, int DealerId, int CompanyId, int UserId, string RecordType)
        {

            DbParam[] parms = new DbParam[] {
                                    new DbParam("@new_pwd",Password,SqlDbType.VarChar),                               
                                    new DbParam("@adm_dealer_id", DealerId , SqlDbType.Int),
                                    new DbParam("@adm_user_id", UserId ,  SqlDbType.Int),
                                    new DbParam("@adm_company_id", CompanyId , SqlDbType.Int),
                                    new DbParam("@new_user", Username , SqlDbType.VarChar),
                                    new DbParam("@RecordType", RecordType , SqlDbType.VarChar),
                                    };
            var rowId = Db.Insert("usp_adm_dealer_pwd_add_einvoice", parms, true);

            return rowId;
        }

        /// <summary>
        /// Returns the procedure's is_eligible flag as text for the dealer and record type.
        /// </summary>
        public string IsDealerEligibleForEInvoice(int dealerId, string RecordType)
        {
            DbParam[] parms = new DbParam[] {                                                                        
                                    new DbParam("@adm_dealer_id", dealerId , SqlDbType.Int),
                                    new DbParam("@RecordType", RecordType , SqlDbType.VarChar),
                                                    };
            // The result defaults to "n", so a dealer the procedure returns no row for counts as
            // not eligible.
            var isEligible = "n";
            DataRow dr = Db.GetDataRow("usp_get_dealer_eligible_status", parms);
            if (dr != null)
            {
                isEligible = Db.ToString(dr["is_eligible"]);
            }

            return isEligible;
        }

        /// <summary>
        /// Saves one service notification activity for a batch of customers in a single call. The
        /// customer ids go as a table-valued parameter, and the activity fields go as scalar
        /// parameters. The procedure is expected to write one detail row per customer, and the
        /// method returns the value Db.BulkInstertWithParams reports.
        /// </summary>
        public int SaveCustomerServiceNotificationDetail(Dealer dealerdetails, List<CustomerServiceNotificationModel.CustomerData> customers, DateTime activityDate, string activityType, string location, string language, string smsText, DateTime endDateTime)
        {

            // This single-column table has to match the
            // @tbl_mst_customer_service_notification_detail_type table type: one int column named
            // CustomerId.
            var customerDetails = new DataTable();

            customerDetails.Columns.AddRange(new[] {
               new DataColumn("CustomerId", typeof(int)),
            });

            // Every customer is added as a row in list order and duplicates are not removed. An
            // empty list sends an empty table.
            foreach (CustomerServiceNotificationModel.CustomerData item in customers)
            {
                customerDetails.Rows.Add(item.CustomerId);
            }

            DbParam[] parms = new DbParam[]
                {
                    new DbParam("@dealer_id", dealerdetails.Id, SqlDbType.Int),
                    new DbParam("@activity_date", activityDate, SqlDbType.DateTime),
                    new DbParam("@activity_type", activityType, SqlDbType.NVarChar),
                    new DbParam("@location", location, SqlDbType.NVarChar),
                    new DbParam("@language", language, SqlDbType.NVarChar),
                    new DbParam("@activity_end_date", endDateTime, SqlDbType.DateTime),
                };

            return Db.BulkInstertWithParams("usp_insert_mst_customer_service_notification_detail", customerDetails, "@tbl_mst_customer_service_notification_detail_type", parms);

        }

        /// <summary>
        /// Returns how many bulletins the user has not yet read. The result is 0 when no row comes
        /// back.
        /// </summary>
        public int GetDealerPendingReadBulletin(int UserId)
        {
            int PendingReadBulletin = 0;

            DbParam[] parms = new DbParam[]
                {
                    new DbParam("@userid", UserId.ToString(), SqlDbType.VarChar)                    
                };
            DataTable result = Db.GetDataTable("usp_tsb_pending_read_count_cdmsui", parms);

            if (result != null && result.Rows.Count > 0)
            {
                PendingReadBulletin = Db.ToInteger(result.Rows[0]["PendingReadBulletin"]);
            }
            return PendingReadBulletin;
        }
        #endregion

        /// <summary>
        /// Returns every state as an Id/Name pair. The empty parameter array calls the procedure
        /// with no arguments.
        /// </summary>
        public List<CommonObject> GetStates()
        {
            var stateList = new List<CommonObject>();
            DbParam[] parms = new DbParam[]
            {
            };
            DataSet result = Db.GetDataSet("usp_cpn_get_states", parms);
            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow row in result.Tables[0].Rows)
                {
                    CommonObject model = new CommonObject();
                    model.Id = Db.ToInteger(row["Id"]);
                    model.Name = Db.ToString(row["Name"]);
                    stateList.Add(model);
                }
            }
            return stateList;
        }

        /// <summary>
        /// Returns one page of the admin coupon tax invoice report. Filters, sorting and paging are
        /// passed straight to the procedure, and recordsCount gets the total row count. StateId is
        /// nullable and defaults to 0, and it is passed through as given.
        /// </summary>
        public IList<CPNReportList> GetCPNReportList(string Dealer, string ServiceType, string Location, string sortby, string sorttype, string InvoiceDateFrom, string InvoiceDateto, string CouponType, out int recordsCount, int pageno = 0, int pagesize = 0, int? StateId = 0, int companyId = 0)
        {
            IList<CPNReportList> reportList = new List<CPNReportList>();
            DbParam[] parms = new DbParam[]{
                                                        new DbParam("@StateId",StateId ,   SqlDbType.Int ),
                                                        new DbParam("@dealer",Dealer ,   SqlDbType.VarChar ),
                                                        new DbParam("@location",Location ,   SqlDbType.VarChar ),
                                                        new DbParam("@sortby",sortby ,   SqlDbType.VarChar ),
                                                        new DbParam("@sorttype",sorttype, SqlDbType.VarChar ),
                                                        new DbParam("@pageno", pageno,  SqlDbType.Int   ),
                                                        new DbParam("@pagesize",pagesize ,  SqlDbType.Int   ),
                                                        new DbParam("@ServiceType",ServiceType ,  SqlDbType.VarChar   ),
                                                        new DbParam("@InvoiceDateFrom",InvoiceDateFrom ,  SqlDbType.DateTime   ),
                                                        new DbParam("@InvoiceDateTo",InvoiceDateto ,  SqlDbType.DateTime   ),
                                                        new DbParam("@CouponType",CouponType ,  SqlDbType.VarChar   ),
                                                        new DbParam("@companyId",companyId ,  SqlDbType.Int   )
                                                    };
            DataSet result = Db.GetDataSet("usp_cpn_wc_get_coupon_tax_invoice_report_admin_list", parms);
            // recordsCount starts at 0 and stays 0 when the page is empty.
            recordsCount = 0;

            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow row in result.Tables[0].Rows)
                {
                    reportList.Add(FillCPN(row));
                    // Every row carries the same TotalCount, and the total is read from the first
                    // mapped row. Setting it inside the loop is what keeps it at 0 when there are
                    // no rows.
                    recordsCount = reportList[0].TotalCount;
                }
            }
            return reportList;
        }
        /// <summary>
        /// Maps one report row to a CPNReportList. Most columns are kept as strings, so dates and
        /// amounts reach the caller as the database formatted them. Id, TotalCount and DealerID are
        /// read as integers.
        /// </summary>
        private CPNReportList FillCPN(DataRow row)
        {
            return new CPNReportList()
            {

                Id = Db.ToInteger(row["Id"]),
                TotalCount = Db.ToInteger(row["TotalCount"]),
                InvoiceUrl = Db.ToString(row["InvoiceUrl"]),
                CouponTaxInvoiceNo = Db.ToString(row["CouponTaxInvoiceNo"]),
                CouponTaxInvoiceDate = Db.ToString(row["CouponTaxInvoiceDate"]),
                InstallJobCardNo = Db.ToString(row["InstallJobCardNo"]),
                InstallJobCardDate = Db.ToString(row["InstallJobCardDate"]),
                ServiceType = Db.ToString(row["ServiceType"]),
                InvoiceNo = Db.ToString(row["InvoiceNo"]),
                InvoiceDate = Db.ToString(row["InvoiceDate"]),
                ChassisNo = Db.ToString(row["ChassisNo"]),
                CreditNoteUrl = Db.ToString(row["CreditNoteUrl"]),
                PlantName = Db.ToString(row["PlantName"]),
                Hours = Db.ToString(row["Hours"]),
                CouponTaxInvoiceGenerated = Db.ToString(row["CouponTaxInvoiceGenerated"]),
                CreditNoteNo = Db.ToString(row["CreditNoteNo"]),
                CreditNoteDate = Db.ToString(row["CreditNoteDate"]),
                CouponStatus = Db.ToString(row["CouponStatus"]),
                DealerCode = Db.ToString(row["dealer_code"]),
                DealerLocation = Db.ToString(row["dealer_location"]),
                State = Db.ToString(row["STATE"]),
                DealerID = Db.ToInteger(row["adm_Dealer_id"]),
                SaleDate = Db.ToString(row["SaleDate"]),
                BillingDate = Db.ToString(row["BillingDate"]),
                Model = Db.ToString(row["Model"]),
                MaterialCode = Db.ToString(row["MaterialCode"]),
                Amount = Db.ToString(row["Amount"]),

            };
        }
        /// <summary>
        /// Records the credit note file path against the dealer's invoice number. Errors are logged
        /// and not rethrown, and the method returns 1 whether or not the update succeeded.
        /// </summary>
        public int SaveCreditNoteDetails(int DealerId, string url, string invoiceno)
        {
            try
            {
                DbParam[] parms = new DbParam[]
                 {
                    new DbParam("@dealerId",DealerId   , SqlDbType.Int),
                    new DbParam("@CreditNoteUrlPath",url   , SqlDbType.VarChar),
                    new DbParam("@InvoiceNo",invoiceno   , SqlDbType.VarChar)
                 };
                // GetDataSet runs the update here, and its result is ignored.
                Db.GetDataSet("usp_wc_update_credit_note", parms);
            }
            catch (Exception ex)
            {
                log.Error("Error2 in SaveCreditNoteDetails", ex);
            }
            return 1;
        }
        /// <summary>
        /// Builds a credit note document for an invoice. The first result table supplies the dealer
        /// and invoice header, and the second table supplies the coupon lines. An empty result
        /// gives a model with no lines and header fields left at their defaults.
        /// </summary>
        public CouponInvoiceModel GetCreditInvoiceDetails(string InvoiceNo)
        {

            DbParam[] parms = new DbParam[]{

                                                     new DbParam("@InvoiceNo",InvoiceNo,SqlDbType.NVarChar)
                                                 };
            var creditdetails = new CouponInvoiceModel();
            DataSet result = Db.GetDataSet("usp_get_coupon_CreditNote_dtl", parms);

            if (result != null && result.Tables.Count > 0)
            {

                // Every header row writes over the same fields, so with several rows the last one
                // wins. The procedure is expected to return a single header row.
                foreach (DataRow row in result.Tables[0].Rows)
                {

                    creditdetails.DealerName = Db.ToString(row["name"]);
                    creditdetails.DealerCode = Db.ToString(row["dealer_code"]);
                    creditdetails.Address = Db.ToString(row["address1"]);
                    creditdetails.PinCode = Db.ToString(row["pincode"]);
                    creditdetails.Mobile = Db.ToString(row["mobile"]);
                    creditdetails.GSTNumber = Db.ToString(row["gstnumber"]);
                    creditdetails.CityName = Db.ToString(row["city_name"]);

                    creditdetails.Invoiceno = Db.ToString(row["invoiceno"]);
                    creditdetails.invoicedate = Db.ToDateTime(row["invoicedate"]);
                    creditdetails.DealerState = Db.ToString(row["dealerstate"]);
                    creditdetails.BillToParty = Db.ToString(row["BillToPartyAddress"]);
                    // BillToPartyGST is filled from the PlantGST column.
                    creditdetails.BillToPartyGST = Db.ToString(row["PlantGST"]);
                    creditdetails.SACcode = Db.ToString(row["SACcode"]);
                    creditdetails.AreaPinCode = Db.ToString(row["AreaPinCode"]);

                }
                // The line list is created only when a result came back, and it expects the second
                // table to be there. With a null result CouponReportList keeps whatever the
                // model's constructor gives it.
                creditdetails.CouponReportList = new List<CouponReportModel>();
                foreach (DataRow row in result.Tables[1].Rows)
                {
                    creditdetails.CouponReportList.Add(FillCouponCredit(row));
                }

            }
            return creditdetails;
        }
        /// <summary>
        /// Maps one credit note line. Dates are read as DateTime, the tax and total amounts as
        /// decimal, and the TDS rate as text.
        /// </summary>
        private CouponReportModel FillCouponCredit(DataRow row)
        {
            return new CouponReportModel()
            {
                Id = Db.ToInteger(row["Id"]),
                ChassisNo = Db.ToString(row["ChassisNo"]),
                CreditDate = Db.ToDateTime(row["CreditDate"]),
                CreditNoteNo = Db.ToString(row["CreditNo"]),
                ServiceType = Db.ToString(row["ServiceType"]),
                ServiceDate = Db.ToDateTime(row["ServiceDate"]),

                TdsRate = Db.ToString(row["tds_rate"]),
                CouponTaxInvoiceNo = Db.ToString(row["coupontaxInvoiceno"]),
                TaxableAmt = Db.ToDecimal(row["TaxableAmt"]),
                IGSTamt = Db.ToDecimal(row["IGSTamt"]),
                SGSTamt = Db.ToDecimal(row["SGSTamt"]),
                CGSTamt = Db.ToDecimal(row["CGSTamt"]),
                TDSAmt = Db.ToDecimal(row["tds_amt"]),
                Total = Db.ToDecimal(row["Total"])
            };
        }

        /// <summary>
        /// Returns dealers filtered by zone and state as Id/Name pairs. Both ids are nullable and
        /// passed through unchanged, so a null reaches the procedure as a null parameter value, and
        /// how it filters is up to the procedure.
        /// </summary>
        public List<GetDealer> GetMultipleDealersByStateID(int? ZoneID, int? StateID)
        {
            List<GetDealer> DealersList = new List<GetDealer>();
            DbParam[] parms = new DbParam[] { new DbParam("@zone_id", ZoneID, SqlDbType.Int), new DbParam("@state_id", StateID, SqlDbType.Int) };
            DataSet result = Db.GetDataSet("usp_cpn_DealerWithState_Zone_Id", parms);

            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow row in result.Tables[0].Rows)
                {
                    GetDealer dealerDetails = new GetDealer();

                    dealerDetails.Id = Db.ToInteger(row["Id"]);
                    dealerDetails.Name = Db.ToString(row["Name"]);

                    DealersList.Add(dealerDetails);
                }
            }
            return DealersList;
        }

        /// <summary>
        /// Returns dealers for a state, but Name is filled from the Location column, so the list
        /// shows dealer locations rather than dealer names.
        /// </summary>
        public List<GetDealer> GetMultipleDealerLocationsByStateID(int? StateID)
        {
            List<GetDealer> DealersList = new List<GetDealer>();
            DbParam[] parms = new DbParam[] { new DbParam("@state_id", StateID, SqlDbType.Int) };
            DataSet result = Db.GetDataSet("usp_cpn_DealerLocationWithState_Id", parms);

            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow row in result.Tables[0].Rows)
                {
                    GetDealer dealerDetails = new GetDealer();

                    dealerDetails.Id = Db.ToInteger(row["Id"]);
                    dealerDetails.Name = Db.ToString(row["Location"]);

                    DealersList.Add(dealerDetails);
                }
            }
            return DealersList;
        }

        /// <summary>
        /// Dealer-facing coupon tax invoice report. The dealer's dd_MM_yyyy date filters are turned
        /// into the database format before the query, and recordsCount gets the total row count.
        /// </summary>
        public IList<CouponReportList> GetCouponReportList(int userId, string coupontaxinvoicefromdate, string coupontaxinvoicetodate, string coupontaxinvoicegen, string coupontaxinvoiceNo, string jobcardinvoiceNo, string machinechassisNo, string sortby, string sorttype,  out int recordsCount, int pageno = 0, int pagesize = 0)
        {

            // An empty from-date is replaced with Common.MinDateDB, so the lower bound stays open.
            // A null would pass this check and go on to FormatDate.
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
                // An empty to-date defaults to the current server time, formatted with the
                // invariant culture so the text matches FullDateDB on every machine culture.
                coupontaxinvoicetodate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
            }

            IList<CouponReportList> reportList = new List<CouponReportList>();
            DbParam[] parms = new DbParam[]{
                                                                        new DbParam("@userId", userId,  SqlDbType.Int   ),
                                                                        new DbParam("@coupontaxinvoicefromdate",coupontaxinvoicefromdate ,   SqlDbType.DateTime ),
                                                                        new DbParam("@coupontaxinvoicetodate",coupontaxinvoicetodate ,  SqlDbType.DateTime ),
                                                                        new DbParam("@coupontaxinvoicegen",coupontaxinvoicegen ,  SqlDbType.VarChar ),
                                                                        new DbParam("@coupontaxinvoiceNo",coupontaxinvoiceNo ,  SqlDbType.VarChar ),
                                                                        new DbParam("@jobcardinvoiceNo",jobcardinvoiceNo ,  SqlDbType.VarChar ),
                                                                        new DbParam("@machinechassisNo",machinechassisNo ,  SqlDbType.VarChar ),
                                                                        new DbParam("@sortby",sortby ,  SqlDbType.VarChar ),
                                                                        new DbParam("@sorttype",sorttype, SqlDbType.VarChar ),
                                                                        new DbParam("@pageno", pageno,  SqlDbType.Int   ),
                                                                        new DbParam("@pagesize",pagesize ,  SqlDbType.Int )
                                                                        
                                                                    };
            DataSet result = Db.GetDataSet("usp_cpn_get_coupon_tax_invoice_report", parms);
            recordsCount = 0;
            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow row in result.Tables[0].Rows)
                {
                    reportList.Add(FillCoupon(row));
                    // As in the admin report, the total comes from the TotalCount of the first row
                    // and stays 0 for an empty page.
                    recordsCount = reportList[0].TotalCount;
                }
            }
            return reportList;
        }





        /// <summary>
        /// Stores the e-invoice response: IRN, acknowledgement, e-way bill, signed data, error
        /// details and status. When the procedure returns a row of email fields, the generated PDF
        /// is mailed to the dealer with CCM and SCCM copies. The method returns 1 whether or not
        /// the email was sent.
        /// </summary>
        public int AddEinvoiceIRNAndCoupon(EInvoiceRespons obj)
        {
            DataSet ds = new DataSet();
            DbParam[] parms = new DbParam[] {
                                                    new DbParam("@Irn",obj.Irn,SqlDbType.NVarChar),
                                                    new DbParam("@AckNo",obj.AckNo,SqlDbType.NVarChar),
                                                    new DbParam("@AckDt",obj.AckDt,SqlDbType.NVarChar),
                                                    new DbParam("@errorjson",obj.errorjson,SqlDbType.NVarChar),
                                                    new DbParam("@dealerId",obj.DealerId,SqlDbType.Int),
                                                    new DbParam("@errormsg",obj.errormsg,SqlDbType.NVarChar),

                                                    new DbParam("@InvoiceNo",obj.InvoiceType,SqlDbType.NVarChar),
                                                    new DbParam("@InvoiceUrlPath",obj.PDFPath,SqlDbType.NVarChar),
                                                    new DbParam("@SignedInvoice",obj.SignedInvoice,SqlDbType.NVarChar),
                                                    new DbParam("@SignedQRCode",obj.SignedQRCode,SqlDbType.NVarChar),
                                                    new DbParam("@EwbNo",obj.EwbNo,SqlDbType.NVarChar),
                                                    new DbParam("@EwbDt",obj.EwbDt,SqlDbType.NVarChar),
                                                    new DbParam("@EwbValidTill",obj.EwbValidTill,SqlDbType.NVarChar),
                                                    new DbParam("@Remarks",obj.Remarks,SqlDbType.NVarChar),
                                                    new DbParam("@Status",obj.Status,SqlDbType.NVarChar),

                                                    };
            ds = Db.GetDataSet("usp_cpn_update_coupon_tax_invoice_new", parms);
            // An email goes out only when the first table has at least one row. Otherwise the
            // update still counts as done and nothing is sent.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The dealer's invoice folder comes from JobcardInvoiceGetPath, formatted with 0
                // and the dealer id. Server.MapPath turns it into a disk path, and the PDF file
                // name is appended to it. HttpContext.Current must not be null, so this part works
                // only while a web request is being handled.
                string path = string.Format(Common.Common.JobcardInvoiceGetPath, 0, obj.DealerId);
                var savepdfpath = HttpContext.Current.Server.MapPath(path) + obj.PDFPath;
                // Recipients, subject, body and sender display name all come from the first
                // returned row, and the saved PDF is attached by its physical path.
                Common.EmailUtility.SendCommonEmail(Db.ToString(ds.Tables[0].Rows[0]["DealerEmail"]), Db.ToString(ds.Tables[0].Rows[0]["CCMEmail"]), Db.ToString(ds.Tables[0].Rows[0]["SCCMEmail"]), Db.ToString(ds.Tables[0].Rows[0]["Subject"]), Db.ToString(ds.Tables[0].Rows[0]["EmailBody"]), savepdfpath, Db.ToString(ds.Tables[0].Rows[0]["DisplayName"]));
            }

            return 1;
        }

        /// <summary>
        /// Queries the coupon table directly, without a stored procedure, for the distinct dealers
        /// that still have coupons with no tax invoice date and no invoice number. Coupons whose
        /// is_einvoice_error is 'Y' are left out, and ISNULL makes a null flag count as not 'Y'.
        /// </summary>
        public int[] GetDelerIds()
        {
            int[] DealerIds = null;
            // The connection and command are created in using blocks, so they are disposed when
            // the read finishes, even if the read throws.
            using (var con = new SqlConnection())
            {
                con.ConnectionString = Db.connectionString;
                using (var command = new SqlCommand("SELECT distinct adm_dealer_id from sap_free_service_coupon where coupontaxInvoicedate is null and InvoiceNo is null AND ISNULL(is_einvoice_error,'')!='Y'", con))
                {
                    con.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        List<int> p = new List<int>();
                        while (reader.Read())
                        {
                            // GetInt32 needs an int column and throws on a null adm_dealer_id.
                            p.Add(reader.GetInt32(0));
                        }

                        // When no coupons match, the result is an empty array, not null. It can
                        // only be null if an exception is thrown first.
                        DealerIds = p.ToArray();
                    }
                }
            }

            return DealerIds;
        }
    }
}
