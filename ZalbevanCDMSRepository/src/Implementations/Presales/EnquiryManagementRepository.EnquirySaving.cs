/*
 * Moves presales enquiry data between the business models and database stored procedures through
 * the shared Db helper. The list query normalises its four date filters into the FullDateDB text
 * layout, sends seventeen parameters to a paging procedure, builds Enquiry objects from the first
 * result table and reads the total count from the second. Each save method copies one model's
 * fields into a fixed-size DbParam array whose names must match the procedure's parameters, then
 * returns whatever integer Db.Insert gives back. FillEnquiry maps a single row carrying the full
 * enquiry column set into an Enquiry, including the nested dealer and company ids.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Presales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Presales
{
    public partial class EnquiryManagementRepository : IEnquiryManagementRepository
    {
        /// <summary>
        /// Gets the enquiry list.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="language">The language.</param>
        /// <param name="FromDate">From date.</param>
        /// <param name="ToDate">To date.</param>
        /// <param name="SearchData">The search data.</param>
        /// <param name="dealerId">The dealer identifier.</param>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="Status">The status.Fresh pending or All</param>
        /// <param name="LanguageId">Id of selected language</param>
        /// <param name="recordsCount">The records count.</param>
        /// <returns></returns>
        public IList<Enquiry> GetEnquiryList(int pageIndex, int pageSize, int language, string FromDate, string ToDate, string SearchData, int dealerId, int companyId, int userId, string Status, int LanguageId, int State, string DealerCode, string DateOfEnquiry, string ToDateOfEnquiry, int AgentId, out int recordsCount, int DealerRecords = 1)
        {
            // Only an exactly empty string takes the fallback: a null FromDate is not equal to ""
            // and is handed to FormatDate. Otherwise the text is read in the DD_MM_YYYY layout and
            // rewritten in the FullDateDB layout, so the procedure always receives a string in one
            // layout.
            if (FromDate != "")
                FromDate = Common.Common.FormatDate(FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
            else
                FromDate = Common.Common.MinDateDB;

            // An empty ToDate becomes the current local time, formatted with the invariant culture
            // so digits and separators do not depend on the thread's culture. The range therefore
            // runs from MinDateDB up to now when both ends are blank.
            if (ToDate != "")
                ToDate = Common.Common.FormatDate(ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
            else
                ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);

            // The enquiry-date filter is converted the same way, with MinDateDB standing in for an
            // empty value.
            if (DateOfEnquiry != "")
                DateOfEnquiry = Common.Common.FormatDate(DateOfEnquiry, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
            else
                DateOfEnquiry = Common.Common.MinDateDB;

            // Unlike ToDate, an empty ToDateOfEnquiry also becomes MinDateDB rather than the
            // current time. When both enquiry-date bounds are blank, the procedure receives the
            // same minimum value for each, and how it reads that pair is decided inside the
            // procedure.
            if (ToDateOfEnquiry != "")
                ToDateOfEnquiry = Common.Common.FormatDate(ToDateOfEnquiry, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
            else
                ToDateOfEnquiry = Common.Common.MinDateDB;

            IList<Enquiry> result = new List<Enquiry>();

            // The array length must equal the number of slots filled below. A slot left unassigned
            // would stay null in the array passed to GetDataSet.
            DbParam[] p = new DbParam[17];
            p[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            p[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            p[2] = new DbParam("@language", language, SqlDbType.Int);
            p[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            p[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            p[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            // The four date filters go as VarChar text already in the FullDateDB layout, not as
            // DateTime values.
            p[6] = new DbParam("@from_date", FromDate, SqlDbType.VarChar);
            p[7] = new DbParam("@to_date", ToDate, SqlDbType.VarChar);
            p[8] = new DbParam("@search_data", SearchData, SqlDbType.VarChar);
            p[9] = new DbParam("@status", Status, SqlDbType.VarChar);
            p[10] = new DbParam("@language_id", LanguageId, SqlDbType.Int);
            p[11] = new DbParam("@state_id", State, SqlDbType.Int);
            p[12] = new DbParam("@dealer_code", DealerCode, SqlDbType.VarChar);
            p[13] = new DbParam("@date_of_enquiry", DateOfEnquiry, SqlDbType.VarChar);
            p[14] = new DbParam("@to_date_of_enquiry", ToDateOfEnquiry, SqlDbType.VarChar);
            p[15] = new DbParam("@agent_id", AgentId, SqlDbType.Int);
            // DealerRecords is optional and defaults to 1 when the caller omits it.
            p[16] = new DbParam("@is_dealer_records", DealerRecords, SqlDbType.Int);
            // The procedure is expected to return two tables: the page of enquiry rows first and a
            // row holding the count second.
            DataSet ds = Db.GetDataSet("usp_pre_enquiry_admin_panel_paging", p);
            // recordsCount is set before the check so the out parameter is assigned on every path.
            // It stays 0 when the dataset is null or has fewer than two tables.
            recordsCount = 0;
            // Both tables must be present. If only one table comes back, its rows are not mapped
            // either, and the caller gets an empty list with a count of 0.
            if (ds != null && ds.Tables.Count > 1)
            {
                // Rows are added in the order the procedure returns them, so any sorting comes
                // from the procedure.
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    Enquiry enquiry = new Enquiry();
                    // Only the columns the list view needs are read here, unlike the fuller
                    // mapping in FillEnquiry.
                    enquiry.Id = Db.ToInteger(item["pre_enquiry_id"]);
                    enquiry.EnquiryNo = Db.ToString(item["enquiry_no"]);
                    enquiry.CallCenterAgentId = Db.ToInteger(item["call_center_user_id"]);
                    // is_call_attended is read as a single character, not as a boolean.
                    enquiry.IsCallAttended = Db.ToChar(item["is_call_attended"]);
                    enquiry.FirstName = Db.ToString(item["firstname"]);
                    enquiry.CallCenterAgentName = Db.ToString(item["call_center_user_name"]);
                    enquiry.StateId = Db.ToInteger(item["mst_state_id"]);
                    enquiry.StateName = Db.ToString(item["state_name"]);
                    enquiry.LanguageId = Db.ToInteger(item["mst_language_id"]);
                    enquiry.LanguageName = Db.ToString(item["language_name"]);
                    enquiry.EmployeeId = Db.ToInteger(item["mst_employee_id"]);
                    // This column is read with Convert.ToDateTime instead of a Db helper, and that
                    // call throws for a DBNull value, so every row needs a c_time. The date is
                    // then written as day/month/year text. The "/" in the pattern is replaced by
                    // the current culture's date separator.
                    enquiry.EnquiryGenrationDate = Convert.ToDateTime(item["c_time"]).ToString("dd/MM/yyyy");
                    enquiry.Location = Db.ToString(item["villagename"]);
                    enquiry.Status = Db.ToString(item["statusname"]);
                    result.Add(enquiry);
                }
                // Only the first row of the second table is read. That table must hold at least
                // one row, because Rows[0] is indexed before the null test runs.
                DataRow dr2 = ds.Tables[1].Rows[0];
                if (dr2 != null)
                {
                    // The count column sets recordsCount independently of how many rows were
                    // mapped into result, for example 10 rows on a page with a count of 245.
                    recordsCount = Db.ToInteger(dr2["count"]);
                }
            }
            return result;
        }

        /// <summary>
        /// Fills the enquiry.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        private Enquiry FillEnquiry(DataRow row)
        {
            // The nested Dealer and Company initialisers assign into the instances the Enquiry
            // already holds rather than creating new ones. Enquiry must therefore construct
            // Dealer, and Dealer must construct Company, or this line throws
            // NullReferenceException.
            return new Enquiry()
            {
                Id = Db.ToInteger(row["pre_enquiry_id"]),
                EnquiryNo = Db.ToString(row["enquiry_no"]),
                EnquiryDate = Db.ToDateTime(row["enquiry_date"]),
                CustomerId = Db.ToInteger(row["mst_customer_id"]),
                ExistingCustomer = Db.ToString(row["existing_customer"]),
                RefCode = Db.ToString(row["ref_code"]),
                FirstName = Db.ToString(row["firstname"]),
                MiddleName = Db.ToString(row["middlename"]),
                LastName = Db.ToString(row["lastname"]),
                FatherName = Db.ToString(row["fathername"]),
                ExpDeliveryDate = Db.ToDateTime(row["exp_delivery_date"]),
                FirstVisitDate = Db.ToDateTime(row["first_visit_date"]),
                NextVisitDate = Db.ToDateTime(row["next_visit_date"]),
                SalesCommission = Db.ToString(row["sales_commission"]),
                EmployeeId = Db.ToInteger(row["mst_employee_id"]),
                CommissionAgentId = Db.ToInteger(row["mst_commission_agent_id"]),
                CampaignCode = Db.ToString(row["campaign_code"]),
                InitialStatus = Db.ToString(row["initial_status"]),
                CurrentStatus = Db.ToString(row["current_status"]),
                SaleModeId = Db.ToInteger(row["mst_sale_mode_id"]),
                ModelId = Db.ToInteger(row["mst_model_id"]),
                ImplementId1 = Db.ToInteger(row["mst_implement_id_1"]),
                ImplementId2 = Db.ToInteger(row["mst_implement_id_2"]),
                EnquiryType = Db.ToString(row["enquiry_type"]),
                Dealer =
                    {
                            DealerId = Db.ToInteger(row["adm_dealer_id"]),
                            Company =
                                             {
                                                    CompanyId = Db.ToInteger(row["adm_company_id"])
                                               }
                       },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>Assigns the call center user.</summary>
        /// <param name="enquiry">The enquiry.</param>
        /// <returns></returns>
        public int AssignCallCenterUser(Enquiry enquiry)
        {
            // Assigns several enquiries to one call-centre user in a single procedure call.
            DbParam[] p = new DbParam[5];
            // The ids travel as one comma-separated string. For example, EnquiryIds of 12, 15 and
            // 20 becomes "12,15,20", and an empty collection becomes "". string.Join throws
            // ArgumentNullException if EnquiryIds is null.
            p[0] = new DbParam("@pre_enquiry_ids", string.Join(",", enquiry.EnquiryIds), SqlDbType.VarChar);
            p[1] = new DbParam("@call_center_user_id", enquiry.CallCenterAgentId, SqlDbType.Int);
            // Dealer and Dealer.Company are dereferenced without checks, so both must be set on
            // the incoming enquiry.
            p[2] = new DbParam("@adm_dealer_id", enquiry.Dealer.DealerId, SqlDbType.Int);
            p[3] = new DbParam("@adm_company_id", enquiry.Dealer.Company.CompanyId, SqlDbType.Int);
            p[4] = new DbParam("@c_by", enquiry.CBy, SqlDbType.Int);
            // The integer returned by Db.Insert is passed straight back to the caller unchanged.
            return Db.Insert("usp_pre_enquiry_assign_call_center_user", p, true);
        }


        /// <summary>Saves the NPCC.</summary>
        /// <param name="enquiry">The enquiry.</param>
        /// <returns></returns>
        public int SaveNPCC(Enquiry enquiry)
        {
            // Sends thirty-three fields, mainly customer, location, machine and finance details,
            // to the call-centre procedure. The existing enquiry's Id goes in slot 19 alongside
            // them.
            DbParam[] p = new DbParam[33];
            p[0] = new DbParam("@enquiry_date", enquiry.EnquiryDate, SqlDbType.DateTime);
            p[1] = new DbParam("@firstname", enquiry.FirstName, SqlDbType.VarChar);
            p[2] = new DbParam("@fathername", enquiry.FatherName, SqlDbType.VarChar);
            p[3] = new DbParam("@adm_dealer_id", enquiry.Dealer.DealerId, SqlDbType.Int);
            p[4] = new DbParam("@adm_company_id", enquiry.Dealer.Company.CompanyId, SqlDbType.Int);
            p[5] = new DbParam("@c_by", enquiry.CBy, SqlDbType.Int);
            // IsActive is sent as VarChar text here, as in the other save methods.
            p[6] = new DbParam("@is_active", enquiry.IsActive, SqlDbType.VarChar);
            p[7] = new DbParam("@mst_model_id", enquiry.ModelId, SqlDbType.Int);
            // The parameter and property names keep the "compition" spelling. It must match the
            // procedure's parameter name exactly.
            p[8] = new DbParam("@mst_compition_model_id", enquiry.CompitionModelId, SqlDbType.Int);
            p[9] = new DbParam("@mst_implement_id_1", enquiry.ImplementId1, SqlDbType.Int);
            p[10] = new DbParam("@mst_implement_id_2", enquiry.ImplementId2, SqlDbType.Int);
            p[11] = new DbParam("@mobile_number", enquiry.MobileNumber, SqlDbType.VarChar);
            p[12] = new DbParam("@alt_mobile_number", enquiry.AltMobileNumber, SqlDbType.VarChar);
            p[13] = new DbParam("@state_id", enquiry.StateId, SqlDbType.Int);
            p[14] = new DbParam("@district_id", enquiry.DistrictId, SqlDbType.Int);
            p[15] = new DbParam("@tehsil_id", enquiry.TehsilId, SqlDbType.Int);
            p[16] = new DbParam("@village_id", enquiry.VillageId, SqlDbType.Int);
            p[17] = new DbParam("@tractor_usage_id", enquiry.TractorUsageId, SqlDbType.Int);
            // Crop ids are flattened like the enquiry ids above. For example, ids 3 and 7 become
            // "3,7". CropIds must not be null or string.Join throws.
            p[18] = new DbParam("@cropids", string.Join(",", enquiry.CropIds), SqlDbType.VarChar);
            p[19] = new DbParam("@enquiry_id", enquiry.Id, SqlDbType.Int);
            p[20] = new DbParam("@customer_id", enquiry.CustomerId, SqlDbType.Int);
            p[21] = new DbParam("@alt_model_id", enquiry.AltModelId, SqlDbType.Int);
            p[22] = new DbParam("@buyer_type_id", enquiry.BuyerTypeId, SqlDbType.Int);
            p[23] = new DbParam("@customer_tractor_id", enquiry.CustomerTractorId, SqlDbType.Int);
            // The customer's current tractor model is sent under @customer_model_id, taken from
            // CustomerTractorModelId.
            p[24] = new DbParam("@customer_model_id", enquiry.CustomerTractorModelId, SqlDbType.Int);
            p[25] = new DbParam("@purchase_year", enquiry.PurchaseYear, SqlDbType.Int);
            // The estimated cost is sent as an Int, so only whole amounts reach the procedure.
            p[26] = new DbParam("@estimated_cost", enquiry.EstimatedCostOfTractor, SqlDbType.Int);
            p[27] = new DbParam("@manufacturer_id", enquiry.ManufacturerId, SqlDbType.Int);
            p[28] = new DbParam("@future_implement_id_1", enquiry.FutureImplementId1, SqlDbType.Int);
            p[29] = new DbParam("@future_implement_id_2", enquiry.FutureImplementId2, SqlDbType.Int);
            p[30] = new DbParam("@finance_mode_id", enquiry.FinanceModeId, SqlDbType.Int);
            p[31] = new DbParam("@exp_date_of_delivery", enquiry.ExpDeliveryDate, SqlDbType.DateTime);
            // IsSubmit goes as a Bit. It is the one boolean-typed parameter among these save
            // calls.
            p[32] = new DbParam("@is_submit", enquiry.IsSubmit, SqlDbType.Bit);

            // Returns the helper's integer result unchanged.
            return Db.Insert("usp_pre_enquiry_upd_by_call_center", p, true);
        }

        /// <summary>
        /// Saves the enquiry.
        /// </summary>
        /// <param name="enquiry">The enquiry.</param>
        /// <returns></returns>
        public int SaveEnquiry(Enquiry enquiry)
        {
            // Writes the core enquiry record with twenty-nine parameters. Both Id and EnquiryNo
            // are passed, and how a zero or existing Id is handled is decided inside the
            // procedure.
            DbParam[] p = new DbParam[29];
            p[0] = new DbParam("@pre_enquiry_id", enquiry.Id, SqlDbType.Int);
            p[1] = new DbParam("@enquiry_no", enquiry.EnquiryNo, SqlDbType.VarChar);
            // EnquiryDate is sent as a DateTime, whereas the list query sends its date filters as
            // formatted text.
            p[2] = new DbParam("@enquiry_date", enquiry.EnquiryDate, SqlDbType.DateTime);
            p[3] = new DbParam("@mst_customer_id", enquiry.CustomerId, SqlDbType.Int);
            p[4] = new DbParam("@existing_customer", enquiry.ExistingCustomer, SqlDbType.VarChar);
            p[5] = new DbParam("@ref_code", enquiry.RefCode, SqlDbType.VarChar);
            p[6] = new DbParam("@firstname", enquiry.FirstName, SqlDbType.VarChar);
            p[7] = new DbParam("@middlename", enquiry.MiddleName, SqlDbType.VarChar);
            p[8] = new DbParam("@lastname", enquiry.LastName, SqlDbType.VarChar);
            p[9] = new DbParam("@fathername", enquiry.FatherName, SqlDbType.VarChar);
            p[10] = new DbParam("@exp_delivery_date", enquiry.ExpDeliveryDate, SqlDbType.DateTime);
            p[11] = new DbParam("@first_visit_date", enquiry.FirstVisitDate, SqlDbType.DateTime);
            p[12] = new DbParam("@next_visit_date", enquiry.NextVisitDate, SqlDbType.DateTime);
            p[13] = new DbParam("@sales_commission", enquiry.SalesCommission, SqlDbType.VarChar);
            p[14] = new DbParam("@mst_employee_id", enquiry.EmployeeId, SqlDbType.Int);
            // The dealer and company ids come from the nested Dealer object, matching the columns
            // FillEnquiry reads back.
            p[15] = new DbParam("@adm_dealer_id", enquiry.Dealer.DealerId, SqlDbType.Int);
            p[16] = new DbParam("@adm_company_id", enquiry.Dealer.Company.CompanyId, SqlDbType.Int);
            p[17] = new DbParam("@c_by", enquiry.CBy, SqlDbType.Int);
            p[18] = new DbParam("@is_active", enquiry.IsActive, SqlDbType.VarChar);
            p[19] = new DbParam("@mst_commission_agent_id", enquiry.CommissionAgentId, SqlDbType.Int);
            p[20] = new DbParam("@campaign_code", enquiry.CampaignCode, SqlDbType.VarChar);
            p[21] = new DbParam("@initial_status", enquiry.InitialStatus, SqlDbType.VarChar);
            p[22] = new DbParam("@current_status", enquiry.CurrentStatus, SqlDbType.VarChar);
            p[23] = new DbParam("@mst_sale_mode_id", enquiry.SaleModeId, SqlDbType.Int);
            // Processed is sent as VarChar text.
            p[24] = new DbParam("@processed", enquiry.Processed, SqlDbType.VarChar);
            p[25] = new DbParam("@enquiry_type", enquiry.EnquiryType, SqlDbType.VarChar);
            // The three document fields are passed together: DocStatus and DocAction as text, and
            // DocStatusId under @doc_id.
            p[26] = new DbParam("@doc_status", enquiry.DocStatus, SqlDbType.VarChar);
            p[27] = new DbParam("@doc_id", enquiry.DocStatusId, SqlDbType.Int);
            p[28] = new DbParam("@doc_action", enquiry.DocAction, SqlDbType.VarChar);

            // Returns the helper's integer result unchanged.
            return Db.Insert("usp_pre_enquiry_ins_upd", p, true);
        }


        /// <summary>
        /// Saves the enquiry validation.
        /// </summary>
        /// <param name="enquiry">The enquiry.</param>
        /// <returns></returns>
        public int SaveEnquiryValidation(Enquiry enquiry)
        {
            // Records the outcome of validating an enquiry, with twenty parameters covering
            // contact answers, location and status.
            DbParam[] p = new DbParam[20];
            p[0] = new DbParam("@pre_enquiry_id", enquiry.Id, SqlDbType.Int);
            p[1] = new DbParam("@enquiry_no", enquiry.EnquiryNo, SqlDbType.VarChar);
            // This method reads DateofEnquiry rather than the EnquiryDate property used by
            // SaveEnquiry and SaveNPCC.
            p[2] = new DbParam("@enquiry_date", enquiry.DateofEnquiry, SqlDbType.DateTime);
            p[3] = new DbParam("@mobile_number", enquiry.MobileNumber, SqlDbType.VarChar);
            // FirstName is the only name field sent, under @customer_name.
            p[4] = new DbParam("@customer_name", enquiry.FirstName, SqlDbType.VarChar);
            p[5] = new DbParam("@model_id", enquiry.ModelId, SqlDbType.Int);
            // The three yes/no style answers go as VarChar text, not as bits.
            p[6] = new DbParam("@is_contact", enquiry.IsContact, SqlDbType.VarChar);
            p[7] = new DbParam("@is_brochure_received", enquiry.IsBrochureReceived, SqlDbType.VarChar);
            p[8] = new DbParam("@is_further_imp", enquiry.IsFurtherImp, SqlDbType.VarChar);
            p[9] = new DbParam("@remarks", enquiry.Remarks, SqlDbType.VarChar);
            p[10] = new DbParam("@state_id", enquiry.StateId, SqlDbType.Int);
            p[11] = new DbParam("@district_id", enquiry.DistrictId, SqlDbType.Int);
            p[12] = new DbParam("@tehsil_id", enquiry.TehsilId, SqlDbType.Int);
            p[13] = new DbParam("@village_id", enquiry.VillageId, SqlDbType.Int);
            // Status is sent together with both a reject reason and a skip reason. Which of them
            // the procedure uses is decided there.
            p[14] = new DbParam("@status", enquiry.Status, SqlDbType.VarChar);
            p[15] = new DbParam("@reject_reason", enquiry.RejectReason, SqlDbType.VarChar);
            p[16] = new DbParam("@skip_reason", enquiry.SkipReason, SqlDbType.VarChar);
            p[17] = new DbParam("@adm_dealer_id", enquiry.Dealer.DealerId, SqlDbType.Int);
            p[18] = new DbParam("@adm_company_id", enquiry.Dealer.Company.CompanyId, SqlDbType.Int);
            p[19] = new DbParam("@c_by", enquiry.CBy, SqlDbType.Int);
            return Db.Insert("usp_pre_enquiry_save_validation", p, true);
        }


        /// <summary>
        /// Saves the enquiry prospect.
        /// </summary>
        /// <param name="prospect">The prospect.</param>
        /// <returns></returns>
        public int SaveEnquiryProspect(EnquiryProspect prospect)
        {
            // Saves the prospect details held in a separate EnquiryProspect model. It is tied to
            // its enquiry by both EnquiryId and EnquiryNo.
            DbParam[] p = new DbParam[20];
            p[0] = new DbParam("@pre_enquiry_prospect_id", prospect.Id, SqlDbType.Int);
            p[1] = new DbParam("@pre_enquiry_id", prospect.EnquiryId, SqlDbType.Int);
            p[2] = new DbParam("@enquiry_no", prospect.EnquiryNo, SqlDbType.VarChar);
            p[3] = new DbParam("@enquiry_date", prospect.EnquiryDate, SqlDbType.DateTime);
            p[4] = new DbParam("@mst_customer_id", prospect.CustomerId, SqlDbType.Int);
            p[5] = new DbParam("@mst_employee_id", prospect.EmployeeId, SqlDbType.Int);
            p[6] = new DbParam("@mst_commission_agent_id", prospect.CommissionAgentId, SqlDbType.Int);
            // Reference person details (name, father's name and mobile) are sent as separate text
            // fields.
            p[7] = new DbParam("@ref_name", prospect.RefName, SqlDbType.VarChar);
            p[8] = new DbParam("@ref_father_name", prospect.RefFatherName, SqlDbType.VarChar);
            p[9] = new DbParam("@influencer_name", prospect.InfluencerName, SqlDbType.VarChar);
            p[10] = new DbParam("@mst_enquirysource_id", prospect.EnquirySourceId, SqlDbType.Int);
            p[11] = new DbParam("@mst_finance_institution_id", prospect.FinanceInstitutionId, SqlDbType.Int);
            p[12] = new DbParam("@mst_buyer_type_id", prospect.BuyerTypeId, SqlDbType.Int);
            p[13] = new DbParam("@ref_mobile", prospect.RefMobile, SqlDbType.VarChar);
            // BranchId is sent alongside the dealer and company ids taken from the nested Dealer
            // object.
            p[14] = new DbParam("@branch_id", prospect.BranchId, SqlDbType.Int);
            p[15] = new DbParam("@place", prospect.Place, SqlDbType.VarChar);
            p[16] = new DbParam("@adm_dealer_id", prospect.Dealer.DealerId, SqlDbType.Int);
            p[17] = new DbParam("@adm_company_id", prospect.Dealer.Company.CompanyId, SqlDbType.Int);
            p[18] = new DbParam("@c_by", prospect.CBy, SqlDbType.Int);
            p[19] = new DbParam("@is_active", prospect.IsActive, SqlDbType.VarChar);

            // Returns the helper's integer result unchanged.
            return Db.Insert("usp_pre_enquiry_prospect_ins_upd", p, true);
        }


        /// <summary>
        /// Saves the enquiry exchange.
        /// </summary>
        /// <param name="exchange">The exchange.</param>
        /// <returns></returns>
        public int SaveEnquiryExchange(EnquiryExchange exchange)
        {
            // Saves exchange details for an enquiry from an EnquiryExchange model. It is linked by
            // EnquiryId and EnquiryNo like the prospect save.
            DbParam[] p = new DbParam[20];
            p[0] = new DbParam("@pre_enquiry_exchange_id", exchange.Id, SqlDbType.Int);
            p[1] = new DbParam("@pre_enquiry_id", exchange.EnquiryId, SqlDbType.Int);
            p[2] = new DbParam("@enquiry_no", exchange.EnquiryNo, SqlDbType.VarChar);
            p[3] = new DbParam("@enquiry_date", exchange.EnquiryDate, SqlDbType.DateTime);
            p[4] = new DbParam("@ex_model_id", exchange.ExModelId, SqlDbType.Int);
            p[5] = new DbParam("@mst_tractorcondition_id", exchange.TractorConditionId, SqlDbType.Int);
            p[6] = new DbParam("@purchase_year", exchange.PurchaseYear, SqlDbType.Int);
            // ReplDate goes as VarChar text, while EnquiryDate in this same call is a DateTime, so
            // the caller must already hold it in the text form the procedure expects.
            p[7] = new DbParam("@repldate", exchange.ReplDate, SqlDbType.VarChar);
            // The customer's and the salesman's estimates are sent as separate Int values, so
            // fractional amounts cannot be passed.
            p[8] = new DbParam("@cust_est_amount", exchange.CustEstAmount, SqlDbType.Int);
            p[9] = new DbParam("@sman_est_amount", exchange.SmanEstAmount, SqlDbType.Int);
            // IntModelId is sent separately from ExModelId.
            p[10] = new DbParam("@int_model_id", exchange.IntModelId, SqlDbType.Int);
            p[11] = new DbParam("@remarks", exchange.Remarks, SqlDbType.VarChar);
            p[12] = new DbParam("@serial_no", exchange.SerialNo, SqlDbType.VarChar);
            p[13] = new DbParam("@doc_status_id", exchange.DocStatusId, SqlDbType.Int);
            p[14] = new DbParam("@branch_id", exchange.BranchId, SqlDbType.Int);
            // The manufacturer id is sent separately from the model id above.
            p[15] = new DbParam("@ex_manufacturer_id", exchange.ExManufacturerId, SqlDbType.Int);
            p[16] = new DbParam("@adm_dealer_id", exchange.Dealer.DealerId, SqlDbType.Int);
            p[17] = new DbParam("@adm_company_id", exchange.Dealer.Company.CompanyId, SqlDbType.Int);
            p[18] = new DbParam("@c_by", exchange.CBy, SqlDbType.Int);
            p[19] = new DbParam("@is_active", exchange.IsActive, SqlDbType.VarChar);

            // Returns the helper's integer result unchanged.
            return Db.Insert("usp_pre_enquiry_exchange_ins_upd", p, true);
        }


        /// <summary>Saves the enquiry end result.</summary>
        /// <param name="endResult">The end result.</param>
        /// <returns></returns>
        public int SaveEnquiryEndResult(EnquiryEndResult endResult)
        {
            // Saves the closing result of an enquiry with thirty parameters. It is linked by
            // EnquiryId and EnquiryNo.
            DbParam[] p = new DbParam[30];
            p[0] = new DbParam("@pre_enquiry_end_result_id", endResult.Id, SqlDbType.Int);
            p[1] = new DbParam("@pre_enquiry_id", endResult.EnquiryId, SqlDbType.Int);
            p[2] = new DbParam("@enquiry_no", endResult.EnquiryNo, SqlDbType.VarChar);
            p[3] = new DbParam("@enquiry_date", endResult.EnquiryDate, SqlDbType.DateTime);
            p[4] = new DbParam("@mst_customer_id", endResult.CustomerId, SqlDbType.Int);
            p[5] = new DbParam("@customer_code", endResult.CustomerCode, SqlDbType.VarChar);
            // Decision, decision reason, commercial reason and both non-commercial reasons are
            // each sent as an id together with a code. The caller must fill both halves of each
            // pair.
            p[6] = new DbParam("@mst_decision_id", endResult.DecisionId, SqlDbType.Int);
            p[7] = new DbParam("@decision_code", endResult.DecisionCode, SqlDbType.VarChar);
            p[8] = new DbParam("@mst_decision_reason_id", endResult.DecisionReasonId, SqlDbType.Int);
            p[9] = new DbParam("@decision_reason_code", endResult.DecisionReasonCode, SqlDbType.VarChar);
            p[10] = new DbParam("@int_model_id", endResult.IntModelId, SqlDbType.Int);
            p[11] = new DbParam("@remarks", endResult.Remarks, SqlDbType.VarChar);
            p[12] = new DbParam("@serial_no", endResult.SerialNo, SqlDbType.VarChar);
            p[13] = new DbParam("@doc_status_id", endResult.DocStatusId, SqlDbType.Int);
            p[14] = new DbParam("@branch_id", endResult.BranchId, SqlDbType.Int);
            // OthManufacturerId and OthModelId (slot 20) are sent as separate values.
            p[15] = new DbParam("@oth_manufacturer_id", endResult.OthManufacturerId, SqlDbType.Int);
            p[16] = new DbParam("@adm_dealer_id", endResult.Dealer.DealerId, SqlDbType.Int);
            p[17] = new DbParam("@adm_company_id", endResult.Dealer.Company.CompanyId, SqlDbType.Int);
            p[18] = new DbParam("@c_by", endResult.CBy, SqlDbType.Int);
            p[19] = new DbParam("@is_active", endResult.IsActive, SqlDbType.VarChar);
            p[20] = new DbParam("@oth_model_id", endResult.OthModelId, SqlDbType.Int);
            // PurchaseDate is sent as a DateTime.
            p[21] = new DbParam("@purchasedate", endResult.PurchaseDate, SqlDbType.DateTime);
            // ChasisNo keeps its spelling and must match the @chasis_no parameter of the
            // procedure.
            p[22] = new DbParam("@chasis_no", endResult.ChasisNo, SqlDbType.VarChar);
            p[23] = new DbParam("@comm_reason_id", endResult.CommReasonId, SqlDbType.Int);
            // The two non-commercial reasons occupy separate id slots here and separate code slots
            // further down.
            p[24] = new DbParam("@non_comm_reason1_id", endResult.NonCommReason1Id, SqlDbType.Int);
            p[25] = new DbParam("@non_comm_reason2_id", endResult.NonCommReason2Id, SqlDbType.Int);
            p[26] = new DbParam("@comm_reason_code", endResult.CommReasonCode, SqlDbType.VarChar);
            p[27] = new DbParam("@non_comm_reason1_code", endResult.NonCommReason1Code, SqlDbType.VarChar);
            p[28] = new DbParam("@non_comm_reason2_code", endResult.NonCommReason2Code, SqlDbType.VarChar);
            // CloseDate fills the last slot. The array length of thirty must stay equal to the
            // highest index plus one.
            p[29] = new DbParam("@close_date", endResult.CloseDate, SqlDbType.DateTime);

            // Returns the helper's integer result unchanged.
            return Db.Insert("usp_pre_enquiry_end_result_ins_upd", p, true);
        }
    }
}
