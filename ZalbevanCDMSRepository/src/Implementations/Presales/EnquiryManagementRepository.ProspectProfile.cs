/*
 * Persists enquiry and customer detail records and reads enquiry reports for the presales area, as
 * one part of the partial EnquiryManagementRepository. Single-record saves fill a DbParam array
 * and call Db.Insert on a stored procedure. List saves copy each item into a DataTable and pass it
 * to Db.BulkInstert as one table parameter. Read methods call Db.GetDataTable or Db.GetDataSet and
 * map each row by column name into a model object. Caller date strings go through
 * Common.Common.FormatDate before reaching the database, and the methods keep no state of their
 * own beyond the Db helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Presales;
using M_Prospect_lead = Zalbevan.CDMS.BusinessModel.Presales.M_Prospect_lead;

namespace Zalbevan.CDMS.Repository.Implementations.Presales
{
    public partial class EnquiryManagementRepository : IEnquiryManagementRepository
    {

        #region Enquiry Management

        #region Add Order

        /// <summary>
        /// Saving customer address
        /// </summary>
        /// <param name="customerAddress"></param>
        /// <returns></returns>
        public int SaveCustomerAddress(CustomerAddress customerAddress)
        {
            // Sends one address together with its customer link in a single call, so the address
            // fields and the customer-address row are saved by the same procedure.
            // customerAddress.Address, customerAddress.Dealer and Dealer.Company are all
            // dereferenced here, so each must be non-null or a NullReferenceException is thrown
            // before any database call. The flags IsDefault and IsActive travel as VarChar values
            // rather than bits.
            DbParam[] parameters ={
					  new DbParam ("@mst_customer_address_id",customerAddress.Id,SqlDbType.Int),
					  new DbParam ("@customer_id",customerAddress.CustomerId,SqlDbType.Int),
					  new DbParam ("@is_default",customerAddress.IsDefault,SqlDbType.VarChar),
					  new DbParam ("@mst_address_id",customerAddress.Address.Id,SqlDbType.Int),
					  new DbParam ("@address1",customerAddress.Address.Address1,SqlDbType.VarChar),
					  new DbParam ("@address2",customerAddress.Address.Address2,SqlDbType.VarChar),
					  new DbParam ("@address3",customerAddress.Address.Address3,SqlDbType.VarChar),
					  new DbParam ("@pincode",customerAddress.Address.Pincode,SqlDbType.VarChar),
                      new DbParam ("@mst_village_id",customerAddress.Address.VillageId,SqlDbType.Int),
					  new DbParam ("@mst_city_id",customerAddress.Address.CityId,SqlDbType.Int),
					  new DbParam ("@mst_block_id",customerAddress.Address.BlockId,SqlDbType.Int),
					  new DbParam ("@mst_post_id",customerAddress.Address.PostId,SqlDbType.Int),
					  new DbParam ("@mst_district_id",customerAddress.Address.DistrictId,SqlDbType.Int),
					  new DbParam ("@mst_state_id",customerAddress.Address.StateId,SqlDbType.Int),
					  new DbParam ("@mst_tehsil_id",customerAddress.Address.TehsilId,SqlDbType.Int),
					  new DbParam ("@phone",customerAddress.Address.Phone,SqlDbType.VarChar),
                      new DbParam ("@adm_dealer_id",customerAddress.Dealer.DealerId,SqlDbType.Int),
                      new DbParam ("@adm_company_id",customerAddress.Dealer.Company.CompanyId,SqlDbType.Int),
                      new DbParam ("@c_by",customerAddress.CBy,SqlDbType.Int),
                      new DbParam ("@is_active",customerAddress.IsActive,SqlDbType.VarChar),
                      new DbParam ("@mobile",customerAddress.Address.Mobile,SqlDbType.VarChar),
                      new DbParam ("@email",customerAddress.Address.Email,SqlDbType.VarChar),
                      new DbParam ("@fax",customerAddress.Address.Fax,SqlDbType.VarChar)
                   };

            // The procedure name ends in ins_upd and the record's own Id is sent as
            // @mst_customer_address_id, so the same call serves both insert and update. The int it
            // returns is passed straight back to the caller.
            return Db.Insert("mst_customer_address_ins_upd", parameters, true);
        }

        /// <summary>
        /// Save the Enquiry Prospect Expectations
        /// </summary>
        /// <param name="prospectExpectations"></param>
        /// <returns></returns>
        public int SaveEnquiryProspectExpects(IList<EnquiryProspectExpect> prospectExpectations)
        {

            // Builds the rows that go out as one table parameter. Rows.Add below fills columns by
            // position, so the order declared here must stay aligned with both the Rows.Add
            // argument order and the table type the procedure expects.
            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[] {
						new DataColumn("pre_enquiry_prospect_expect_id", typeof(int)),
                        new DataColumn("pre_enquiry_id", typeof(int)),
                        new DataColumn("enquiry_no", typeof(string)),
                        new DataColumn("enquiry_date", typeof(DateTime)),
                        new DataColumn("mst_customerexpectation_id", typeof(int)),
                        new DataColumn("expect_code", typeof(string))

            });

            // An empty list still reaches the procedure, with a table of zero rows.
            foreach (EnquiryProspectExpect l in prospectExpectations)
            {
                table.Rows.Add(l.Id, l.EnquiryId, l.EnquiryNo, l.EnquiryDate, l.CustomerExpectationId, l.ExpectCode);
            }

            // The whole list goes over in one round trip as @tblpre_enquiry_prospect_expect_type,
            // and the procedure's int result is returned unchanged.
            return Db.BulkInstert("usp_pre_enquiry_prospect_expect_ins_upd", table, "@tblpre_enquiry_prospect_expect_type");
        }

        /// <summary>
        /// Save the Enquiry Question
        /// </summary>
        /// <param name="questions"></param>
        /// <returns></returns>
        public int SaveEnquiryQuestions(IList<EnquiryQuestion> questions)
        {

            // Same pattern as SaveEnquiryProspectExpects: the column order here must match the
            // positional values in Rows.Add and the layout of @tblpre_enquiry_question_type.
            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[] {
						new DataColumn("pre_enquiry_question_id", typeof(int)),
                        new DataColumn("pre_enquiry_id", typeof(int)),
                        new DataColumn("enquiry_no", typeof(string)),
                        new DataColumn("enquiry_date", typeof(DateTime)),
                        new DataColumn("mst_question_id",typeof(int)),
                        new DataColumn("question_status", typeof(string))

            });

            // Every question becomes one row, and Id is carried along so the ins_upd procedure can
            // handle both new and existing entries.
            foreach (EnquiryQuestion l in questions)
            {
                table.Rows.Add(l.Id, l.EnquiryId, l.EnquiryNo, l.EnquiryDate, l.QuestionId, l.QuestionStatus);
            }

            // Sends all question rows in one call and returns the procedure's int result.
            return Db.BulkInstert("usp_pre_enquiry_question_ins_upd", table, "@tblpre_enquiry_question_type");
        }

        /// <summary>
        /// Save the Enquiry Tractor
        /// </summary>
        /// <param name="tractors"></param>
        /// <returns></returns>
        public int SaveEnquiryTractors(IList<EnquiryTractor> tractors)
        {

            // Sixteen columns, filled by position from the sixteen values passed to Rows.Add
            // below. Adding, removing or reordering a column here without doing the same in
            // Rows.Add and in the table type shifts every later value into the wrong column.
            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[] {
						new DataColumn("pre_enquiry_tractor_id", typeof(int)),
                        new DataColumn("pre_enquiry_id", typeof(int)),
                        new DataColumn("enquiry_no", typeof(string)),
                        new DataColumn("enquiry_date", typeof(DateTime)),
                        new DataColumn("mst_model_id", typeof(int)),
                        new DataColumn("purchase_year",typeof(int)),
                        new DataColumn("annual_hours_used",typeof(int)),
                        new DataColumn("serial_no", typeof(string)),
                        new DataColumn("tractor_satisify", typeof(char)),
                        new DataColumn("service_satisify", typeof(char)),
                        new DataColumn("spares_satisify", typeof(char)),
                        new DataColumn("remarks", typeof(string)),
                        new DataColumn("reg_date", typeof(DateTime)),
                        new DataColumn("reg_number", typeof(string)),
                        new DataColumn("purchase_date", typeof(DateTime)),
                        new DataColumn("mst_manufacturer_id", typeof(int))
            });

            // Each tractor becomes one row. Its three satisfaction flags go into char-typed
            // columns.
            foreach (EnquiryTractor l in tractors)
            {
                // Argument order mirrors the column list above: the satisfaction flags and Remarks
                // come before the registration fields, and ManufacturerId comes last.
                table.Rows.Add(l.Id, l.EnquiryId, l.EnquiryNo, l.EnquiryDate, l.ModelId, l.PurchaseYear, l.AnnualHoursUsed, l.SerialNo, l.TractorSatisify, l.ServiceSatisify, l.SparesSatisify, l.Remarks,
                    l.RegDate, l.RegNumber, l.PurchaseDate, l.ManufacturerId);
            }

            // Sends all tractor rows in one call to the ins_upd procedure and returns its int
            // result.
            return Db.BulkInstert("usp_pre_enquiry_tractor_ins_upd", table, "@tblpre_enquiry_tractor_type");
        }

        /// <summary>
        /// Save the Enquiry Competitors
        /// </summary>
        /// <param name="productCompetitors"></param>
        /// <returns></returns>
        public int SaveEnquiryCompetitors(IList<EnquiryCompetitor> productCompetitors)
        {

            // Eight columns, filled by position. Each competitor carries both a model id and a
            // model code, and both are sent.
            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[] {
						new DataColumn("pre_enquiry_competitor_id", typeof(int)),
                        new DataColumn("pre_enquiry_id", typeof(int)),
                        new DataColumn("enquiry_no", typeof(string)),
                        new DataColumn("enquiry_date", typeof(DateTime)),
                        new DataColumn("mst_model_id", typeof(int)),
                        new DataColumn("model_code",typeof(string)),
                        new DataColumn("remarks",typeof(string)),
                        new DataColumn("mst_manufacturer_id",typeof(int))

            });

            // One row per competitor. An empty list still makes the call, with zero rows.
            foreach (EnquiryCompetitor l in productCompetitors)
            {
                table.Rows.Add(l.Id, l.EnquiryId, l.EnquiryNo, l.EnquiryDate, l.ModelId, l.ModelCode, l.Remarks, l.ManufacturerId);
            }

            // Sends all competitor rows in one call and returns the procedure's int result.
            return Db.BulkInstert("usp_pre_enquiry_competitor_ins_upd", table, "@tblpre_enquiry_competitor_type");
        }

        /// <summary>
        /// Save the Customer Tractor Usages
        /// </summary>
        /// <param name="tractorUsages"></param>
        /// <returns></returns>
        public int SaveCustomerTractorUsages(IList<CustomerTractorUsage> tractorUsages)
        {

            // Unlike the enquiry tables, these rows are keyed by customer (mst_customer_id), not
            // by enquiry. IsSelf and IsHire go into char columns.
            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[] {
						new DataColumn("mst_customer_tractor_usage_id", typeof(int)),
                        new DataColumn("mst_customer_id", typeof(int)),
                        new DataColumn("mst_tractor_usage_id", typeof(int)),
                        new DataColumn("serial_no", typeof(string)),
                        new DataColumn("is_self",typeof(char)),
                        new DataColumn("is_hire",typeof(char)),

            });

            // One row per usage, with values in the same order as the columns declared above.
            foreach (CustomerTractorUsage l in tractorUsages)
            {
                table.Rows.Add(l.Id, l.CustomerId, l.TractorUsageId, l.SerialNo, l.IsSelf, l.IsHire);
            }

            // Sends all usage rows in one call to the customer-level ins_upd procedure and returns
            // its int result.
            return Db.BulkInstert("usp_mst_customer_tractor_usage_ins_upd", table, "@tblmst_customer_tractor_usage_type");
        }

        /// <summary>
        /// Save the Customer Crops
        /// </summary>
        /// <param name="crops"></param>
        /// <returns></returns>
        public int SaveCustomerCrops(IList<CustomerCrop> crops)
        {

            // Customer-level crop rows. Acres and sell_price are declared as int, so the values
            // from CustomerCrop must convert to int when the row is added.
            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[] {
						new DataColumn("mst_customer_crop_id", typeof(int)),
                        new DataColumn("mst_customer_id", typeof(int)),
                        new DataColumn("mst_crop_id", typeof(int)),
                        new DataColumn("acres", typeof(int)),
                        new DataColumn("sell_price",typeof(int))

            });

            // One row per crop, with values in column order.
            foreach (CustomerCrop l in crops)
            {
                table.Rows.Add(l.Id, l.CustomerId, l.CropId, l.Acres, l.SellPrice);
            }

            // Sends all crop rows in one call and returns the procedure's int result.
            return Db.BulkInstert("usp_mst_customer_crop_ins_upd", table, "@tblmst_customer_crop_type");
        }

        /// <summary>
        /// Download Enquiry Data 
        /// </summary>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public List<EnquiryExcel> DownloadEnquiryData(string FromDate, string ToDate, int AgentId, int Language, int StateId, string Status,string Dealer)
        {
            // Only a non-empty string is converted from Common.Common.DD_MM_YYYY to
            // Common.Common.FullDateDB. An empty string is sent to the procedure as-is, with no
            // default date put in its place, which differs from the dashboard methods below.
            if (FromDate != "")
            {
                FromDate = Common.Common.FormatDate(FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
            }
            // Same conversion for the end date. Empty stays empty.
            if (ToDate != "")
            {
                ToDate = Common.Common.FormatDate(ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
            }
            // All filters are passed straight through. Status and the dealer code travel as
            // strings, while agent, language and state travel as ints.
            DbParam[] parameters ={
					  new DbParam ("@from_date",FromDate,SqlDbType.VarChar),
					  new DbParam ("@to_date",ToDate,SqlDbType.VarChar),
                      new DbParam ("@agent_id",AgentId,SqlDbType.Int),
                      new DbParam ("@language",Language,SqlDbType.Int),
                      new DbParam ("@State_id",StateId,SqlDbType.Int),
                      new DbParam("@Status",Status,SqlDbType.VarChar),
                      new DbParam("@dealer_code",Dealer,SqlDbType.VarChar)
                   };

            // Created before the query, so the caller gets an empty list, never null, when the
            // query returns nothing.
            List<EnquiryExcel> enquiryExcels = new List<EnquiryExcel>();


            // Reads one result table. Rows are mapped only when the table is non-null and has at
            // least one row.
            DataTable ADataTable = Db.GetDataTable("usp_pre_enquiry_get_excel_enquiry_data", parameters);
            if (ADataTable != null && ADataTable.Rows.Count > 0)
            {

                // Each column value goes through Db.ToString, so every EnquiryExcel property is a
                // string, including dates, the contacted and brochure flags and the skip count.
                foreach (DataRow r in ADataTable.Rows)
                {
                    EnquiryExcel enquiryExcel = new EnquiryExcel();
                    enquiryExcel.DealerCode = Db.ToString(r["dealercode"]);
                    enquiryExcel.Location = Db.ToString(r["dealerlocation"]);
                    enquiryExcel.SalesmanName = Db.ToString(r["salesmanname"]);
                    enquiryExcel.SalesmanMobileNumber = Db.ToString(r["salesmanphoneno"]);
                    enquiryExcel.RCNMName = Db.ToString(r["rcnm_name"]);
                    enquiryExcel.RCNMNumber = Db.ToString(r["rcnm_phone"]);
                    enquiryExcel.EnquiryNumber = Db.ToString(r["enquiry_no"]);
                    // The enquiry date is kept in whatever string form Db.ToString produces; it is
                    // not reformatted here.
                    enquiryExcel.EnquiryGenerationDate = Db.ToString(r["enquiry_date"]);
                    enquiryExcel.CallcenterContactDate = Db.ToString(r["agent_contact_date"]);
                    // CustomerName takes only the firstname column.
                    enquiryExcel.CustomerName = Db.ToString(r["firstname"]);
                    enquiryExcel.MobileNumber = Db.ToString(r["mob_number"]);
                    enquiryExcel.PreferredModel = Db.ToString(r["modelname"]);
                    enquiryExcel.AgentName = Db.ToString(r["agentname"]);
                    enquiryExcel.Status = Db.ToString(r["statusname"]);
                    enquiryExcel.ContactValidation = Db.ToString(r["is_contacted"]);
                    enquiryExcel.ReceiptofEinformation = Db.ToString(r["is_brochure_received"]);
                    enquiryExcel.AdditionalInforequirement = Db.ToString(r["is_further_information"]);
                    enquiryExcel.Remark = Db.ToString(r["remarks"]);
                    enquiryExcel.State = Db.ToString(r["statename"]);
                    enquiryExcel.District = Db.ToString(r["districtname"]);
                    enquiryExcel.Tehsil = Db.ToString(r["tehsilname"]);
                    enquiryExcel.Village = Db.ToString(r["villagename"]);
                    enquiryExcel.RejectReason = Db.ToString(r["reject_reason"]);
                    enquiryExcel.SkipCount = Db.ToString(r["skip_count"]);

                    // Rows are added in the order the procedure returns them.
                    enquiryExcels.Add(enquiryExcel);
                }
            }

            return enquiryExcels;

        }

        /// <summary>
        /// Add NPCC
        /// </summary>
        /// <param name="EnquiryDate"></param>
        /// <param name="MobileNumber"></param>
        /// <param name="CustomerName"></param>
        /// <param name="FatherName"></param>
        /// <param name="ZalbevanModelId"></param>
        /// <param name="StateId"></param>
        /// <param name="DistrictId"></param>
        /// <param name="TehsilId"></param>
        /// <param name="VillageId"></param>
        /// <param name="BuyerTypeId"></param>
        /// <param name="TractorBrandId"></param>
        /// <param name="ModelId"></param>
        /// <param name="PYear"></param>
        /// <param name="ApplicationId"></param>
        /// <param name="RetailOptionId"></param>
        /// <param name="ExpDeliveryDate"></param>
        /// <param name="DealerId"></param>
        /// <param name="CompanyId"></param>
        /// <returns></returns>
        public int AddNPCC(string EnquiryDate, string MobileNumber, string CustomerName, string FatherName, int ZalbevanModelId, int StateId, int DistrictId, int TehsilId, int VillageId, int BuyerTypeId, int TractorBrandId, int ModelId, string PYear, int ApplicationId, int RetailOptionId, string ExpDeliveryDate, int DealerId, int CompanyId,int UserId)
        {
            // Unlike DownloadEnquiryData, the enquiry date here is parsed with
            // Common.Common.dd_MM_yyyy before conversion to Common.Common.FullDateDB. An empty
            // string is passed on unchanged.
            if (EnquiryDate != "")
            {
                EnquiryDate = Common.Common.FormatDate(EnquiryDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            // Same conversion for the expected delivery date. Empty stays empty.
            if (ExpDeliveryDate != "")
            {
                ExpDeliveryDate = Common.Common.FormatDate(ExpDeliveryDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            // Passes every field of the new entry as one parameter set. UserId is sent as
            // @adm_user_id next to the dealer and company ids.
            DbParam[] parameters ={
					  new DbParam ("@enquiry_date",EnquiryDate,SqlDbType.VarChar),
					  new DbParam ("@mobile_number",MobileNumber,SqlDbType.VarChar),
                      new DbParam ("@customer_name",CustomerName,SqlDbType.VarChar),
                      new DbParam ("@father_name",FatherName,SqlDbType.VarChar),
                      new DbParam ("@zalbevan_model_id",ZalbevanModelId,SqlDbType.Int),
                      new DbParam("@state_id",StateId,SqlDbType.Int),                      
                      new DbParam ("@district_id",DistrictId,SqlDbType.Int),
                      new DbParam ("@tehsil_id",TehsilId,SqlDbType.Int),
                      new DbParam ("@village_id",VillageId,SqlDbType.Int),
                      new DbParam ("@buyer_type_id",BuyerTypeId,SqlDbType.Int),
                      new DbParam ("@tractor_brand_id",TractorBrandId,SqlDbType.Int),
                      new DbParam ("@model_id",ModelId,SqlDbType.Int),
                      new DbParam ("@year_purchase",PYear,SqlDbType.Int),
                      new DbParam ("@application_id",ApplicationId,SqlDbType.Int),
                      new DbParam ("@retail_option_id",RetailOptionId,SqlDbType.Int),
                      new DbParam ("@exp_delivery_date",ExpDeliveryDate,SqlDbType.VarChar),
                      new DbParam ("@adm_dealer_id",DealerId,SqlDbType.Int),
                      new DbParam ("@adm_company_id",CompanyId,SqlDbType.Int),
                      new DbParam ("@adm_user_id",UserId,SqlDbType.Int)
                   };
            // Returns the int result from Db.Insert on usp_pre_enquiry_npcc_add directly.
            return Db.Insert("usp_pre_enquiry_npcc_add", parameters, true);
        }

        /// <summary>
        /// Get State CC Dash Board List
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="NPCC"></param>
        /// <param name="Duration"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="Month"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<CCDashBoard> GetCCDashBoardStateList(int pageIndex, int pageSize, int NPCC, int Duration, string FromDate, string ToDate, int Month, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // An empty start date is replaced by Common.Common.MinDateDB, so leaving it blank
            // opens the range at its lower end instead of sending an empty value.
            if (FromDate != "")
            {
                FromDate = Common.Common.FormatDate(FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
            }
            else
            {
                FromDate = Common.Common.MinDateDB;
            }
            // An empty end date becomes the current time formatted with Common.Common.FullDateDB
            // under the invariant culture. For example, leaving both dates blank sends MinDateDB
            // through now, which covers everything recorded so far.
            if (ToDate != "")
            {
                ToDate = Common.Common.FormatDate(ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
            }
            else
            {
                ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
            }
            IList<CCDashBoard> stateLists = new List<CCDashBoard>();
            // NPCC is accepted but not placed in the parameters, so it has no effect on this
            // query.
            DbParam[] parameters ={						  
					  new DbParam ("@page_index",pageIndex,SqlDbType.Int),
					  new DbParam ("@page_size",pageSize,SqlDbType.Int),
                      new DbParam ("@duration",Duration,SqlDbType.Int),
                      new DbParam ("@from_date",FromDate,SqlDbType.VarChar),
                      new DbParam ("@to_date",ToDate,SqlDbType.VarChar),
                      new DbParam ("@month",Month,SqlDbType.Int),
                      new DbParam ("@dealer_id",dealerId,SqlDbType.Int),
                      new DbParam ("@company_id",companyId,SqlDbType.Int),
                      new DbParam ("@user_id",userId,SqlDbType.Int)
                   };

            // The procedure returns a data set: table 0 holds the page of state rows and table 1
            // holds the total count.
            DataSet dataSet = Db.GetDataSet("usp_pre_cc_dashboard_state_list_paging", parameters);
            // Set before any check so the out parameter has a value on every path, including a
            // null data set. The caller then sees 0.
            recordsCount = 0;

            // Requires at least two tables, so both the page and the count table exist before
            // either is read.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    CCDashBoard l = new CCDashBoard();
                    // State id and name go into the shared CCDashBoard fields SAId and SAName,
                    // which the agent list below fills with employee data.
                    l.SAId = Db.ToInteger(row["mst_state_id"]);
                    l.Year = Db.ToString(row["year"]);
                    l.SAName = Db.ToString(row["state_name"]);
                    l.Generated = Db.ToInteger(row["generated"]);
                    l.Rejected = Db.ToInteger(row["rejected"]);
                    l.Validated = Db.ToInteger(row["validated"]);
                    l.Pending = Db.ToInteger(row["pending"]);
                    l.Skipped = Db.ToInteger(row["skipped"]);

                    stateLists.Add(l);
                }

                // The count comes from the first row of table 1, and becomes the total
                // recordsCount used for paging, not the size of this page.
                DataRow dr = dataSet.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }

            return stateLists;
        }

        /// <summary>
        /// Get CC Dash Board Agent List
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="NPCC"></param>
        /// <param name="Duration"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="Month"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<CCDashBoard> GetCCDashBoardAgentList(int pageIndex, int pageSize, int NPCC, int Duration, string FromDate, string ToDate, int Month, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Same date defaults as GetCCDashBoardStateList: an empty start becomes
            // Common.Common.MinDateDB and an empty end becomes the current time.
            if (FromDate != "")
            {
                FromDate = Common.Common.FormatDate(FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
            }
            else
            {
                FromDate = Common.Common.MinDateDB;
            }
            if (ToDate != "")
            {
                ToDate = Common.Common.FormatDate(ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
            }
            else
            {
                ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
            }
            IList<CCDashBoard> stateLists = new List<CCDashBoard>();
            // Same parameter set as the state list. NPCC is again unused.
            DbParam[] parameters ={						  
					  new DbParam ("@page_index",pageIndex,SqlDbType.Int),
					  new DbParam ("@page_size",pageSize,SqlDbType.Int),
                      new DbParam ("@duration",Duration,SqlDbType.Int),
                      new DbParam ("@from_date",FromDate,SqlDbType.VarChar),
                      new DbParam ("@to_date",ToDate,SqlDbType.VarChar),
                      new DbParam ("@month",Month,SqlDbType.Int),
                      new DbParam ("@dealer_id",dealerId,SqlDbType.Int),
                      new DbParam ("@company_id",companyId,SqlDbType.Int),
                      new DbParam ("@user_id",userId,SqlDbType.Int)
                   };

            // Same two-table layout as the state list, with agent rows in table 0 and the total
            // count in table 1.
            DataSet dataSet = Db.GetDataSet("usp_pre_cc_dashboard_agent_list_paging", parameters);
            // Set first so the out parameter is 0 whenever the data set is missing or has fewer
            // than two tables.
            recordsCount = 0;

            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    CCDashBoard l = new CCDashBoard();
                    // Reuses CCDashBoard for agents: SAId holds the employee id and SAName the
                    // agent name.
                    l.SAId = Db.ToInteger(row["mst_employee_id"]);
                    l.Year = Db.ToString(row["year"]);
                    l.SAName = Db.ToString(row["agent_name"]);
                    // The assigned column goes into Generated, so for agents that field counts
                    // leads assigned, not leads generated.
                    l.Generated = Db.ToInteger(row["assigned"]);
                    l.Rejected = Db.ToInteger(row["rejected"]);
                    l.Validated = Db.ToInteger(row["validated"]);
                    l.Pending = Db.ToInteger(row["pending"]);
                    l.Skipped = Db.ToInteger(row["skipped"]);

                    stateLists.Add(l);
                }

                // Total count for paging, read from the first row of table 1.
                DataRow dr = dataSet.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }

            return stateLists;
        }

        /// <summary>
        /// Get My Closable Leads
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public M_TransactionResponse GetMyClosableLeads(M_SyncRequest request)
        {
            // The response object is returned even when no rows come back. Rows are added to its
            // Prospects collection, which must already exist on a new M_TransactionResponse.
            M_TransactionResponse c = new M_TransactionResponse();
            // Unlike the dashboard methods, the dates here come straight from the request as
            // DateTime values, so no string conversion happens.
            DbParam[] parameters = {						  
                    new DbParam ("@user_id",request.UserId,SqlDbType.Int),
					new DbParam ("@branch_id",request.BranchId,SqlDbType.Int),
                    new DbParam ("@dealer_id",request.DealerId,SqlDbType.Int),
                    new DbParam ("@company_id",request.CompanyId,SqlDbType.Int),
                    new DbParam("@from_date",request.FromDate,SqlDbType.DateTime),
                    new DbParam("@to_date",request.ToDate,SqlDbType.DateTime)
                   };


            DataSet dataSet = Db.GetDataSet("usp_api_get_my_closable_lead_list", parameters);

            // Only table 0 is read. Other tables in the data set are ignored.
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                // A scratch variable reused for the image name and then the audio file name within
                // each row.
                String sValue = string.Empty;
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        M_Prospect_lead p = new M_Prospect_lead();
                        p.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                        p.ProspectCode = Db.ToString(row["enquiry_no"]);
                        p.CustomerName = Db.ToString(row["customer_name"]);
                        p.FatherName = Db.ToString(row["fathername"]);
                        p.Mobile = Db.ToString(row["mob_number"]);
                        p.Status = Db.ToString(row["current_status"]);
                        p.VillageId = Db.ToInteger(row["village_id"]);
                        p.DistrictId = Db.ToInteger(row["district_id"]);
                        p.TehsilId = Db.ToInteger(row["tehsil_id"]);
                        p.BlockId = Db.ToInteger(row["block_id"]);
                        p.PostId = Db.ToInteger(row["post_id"]);
                        p.Village = Db.ToString(row["village"]);
                        p.City = Db.ToString(row["city"]);
                        p.Tehsil = Db.ToString(row["tehsil"]);
                        p.Block = Db.ToString(row["block"]);
                        p.Post = Db.ToString(row["post"]);
                        p.Address = Db.ToString(row["address1"]);
                        p.Pincode = Db.ToString(row["pincode"]);
                        p.ProspectDate = Db.ToString(row["enquiry_date"]);
                        p.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                        p.ModelName = Db.ToString(row["model_name"]);

                        // Builds the image path. For example, a model_image of "m1.png" gives
                        // Common.Common.ModelImageGetPath followed by "m1.png", and an empty value
                        // gives Common.Common.DefaultModelImage, so ModelImage is never left
                        // empty.
                        sValue = Db.ToString(row["model_image"]);
                        p.ModelImage = sValue != "" ? Common.Common.ModelImageGetPath + sValue : Common.Common.DefaultModelImage;
                        p.IsAssigned = Db.ToString(row["is_assigned"]);
                        p.AssignedBy = Db.ToString(row["assigned_by"]);
                        p.SalesmanId = Db.ToInteger(row["salesman_id"]);
                        p.SalesmanName = Db.ToString(row["salesman_name"]);
                        p.ModelId = Db.ToInteger(row["mst_model_id"]);
                        p.LanguageId = Db.ToInteger(row["mst_language_id"]);
                        p.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                        p.CurrentStage = Db.ToString(row["current_stage"]);
                        p.AadharNumber = Db.ToString(row["aadhar_number"]);
                        p.FollowupDate = Db.ToString(row["next_visit_date"]);
                        p.FollowupFlag = Db.ToInteger(row["followup_flag"]);
                        p.FinanceModeId = Db.ToInteger(row["finance_mode_id"]);
                        p.FinanceModeName = Db.ToString(row["finance_mode_name"]);
                        // SyncId is read as a long, unlike the other ids, which are read as ints.
                        p.SyncId = Db.ToLong(row["sync_id"]);

                        // These CC fields carry the call-center result for the lead: its status,
                        // contact date, further-information flag, remarks and reject reason.
                        p.CCStatus = Db.ToString(row["call_center_status"]);
                        p.CCDate = Db.ToString(row["agent_contact_date"]);
                        p.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                        p.CCAddInfo = Db.ToString(row["remarks"]);
                        p.CCRejectReason = Db.ToString(row["reject_reason"]);

                        // The audio path is built from the request, not the row:
                        // Common.Common.NPCCRetPath is formatted with request.CompanyId as
                        // argument 0 and request.DealerId as argument 1, then the file name is
                        // appended. With no file name, AudioFile is an empty string.
                        sValue = Db.ToString(row["file_name"]);
                        p.AudioFile = sValue != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + sValue : "";


                        // The sales-order, allotment, challan, invoice, payment, installation and
                        // exchange fields are not returned by this procedure. They are set to
                        // empty strings or zero so each prospect in the response carries defined
                        // values for them.
                        p.SalesOrderCode = "";
                        p.SalesOrderTime = "";
                        p.AllotmentCode = "";
                        p.AllotmentTime = "";
                        p.DeliveryChallanCode = "";
                        p.DeliveryChallanTime = "";
                        p.InvoiceCode = "";
                        p.InvoiceTime = "";
                        p.AllotmentTractorChasisNo = "";
                        p.AllotmentTractorEngineNo = "";
                        p.AllotmentTractorColour = "";
                        p.AllotmentTractorModel = "";
                        p.Info = "";
                        p.PaidAmount = 0;
                        p.InvoiceAmount = 0;
                        p.InvoiceModeofPayId = 0;
                        p.InvoiceTaxId = 0;
                        p.InvoiceTaxAmount = 0;
                        p.IsPerforma = "";
                        p.SaleOrderPaymentDate = "";
                        p.PaymentModeName = "";
                        p.SaleOrderFinanaceSchemeName = "";
                        p.SaleOrderFinanaceLocation = "";
                        p.InstallerName = "";
                        p.InstallDate = "";
                        p.ExchangeModelName = "";
                        p.ExchangeBrandName = "";

                        // Prospects are appended in the order the procedure returns them.
                        c.Prospects.Add(p);
                    }
                }
            }

            return c;
        }

        #endregion Add Order

        #endregion Enquiry Management
    }
}
