/*
 * Loads presales enquiries from the database and maps the result rows onto Enquiry business
 * objects. GetEnquiryById runs one stored procedure that returns a multi-table result, one table
 * per part of the enquiry, and reads those tables by position. The header comes from FillEnquiry,
 * and each later table is copied into the child objects and lists that the returned Enquiry
 * already holds. GetEnquiryList runs a list procedure and passes each row through the same
 * FillEnquiry. Both methods scope the query by dealer and company and return an empty result
 * instead of null when nothing matches.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.Repository.Contracts.Presales;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Presales
{
    public partial class EnquiryManagementRepository : IEnquiryManagementRepository
    {
        /// <summary>
        /// Builds one fully populated Enquiry for the given id inside a dealer and company. Table 0
        /// is the header and table 1 the prospect. Tables 2 to 10 hold expectations, questions,
        /// tractors, exchange, competitors, end result, communication address, tractor usages and
        /// crops, in that order. Moving a result set inside usp_pre_enquiry_get shifts every later
        /// index here, so the procedure and this method must change together.
        /// </summary>
        public Enquiry GetEnquiryById(int enquiryId, int dealerId, int companyId)
        {
            // The parameter names must match the stored procedure's declared parameters. All three
            // are sent as SQL int, so an id of 0 is passed to the procedure as is and is not
            // treated as missing.
            DbParam[] parm = new DbParam[]
            {
                new DbParam("@pre_enquiry_id", enquiryId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
            };

            // This default is what callers receive when the enquiry is not found. An unknown id
            // therefore yields an empty Enquiry with default field values rather than null, and
            // callers must check a field such as the id to tell the two cases apart.
            Enquiry enquiry = new Enquiry();
            // All eleven tables come back from a single call. Their order is fixed by the
            // procedure, not by names, which is why every read below uses a numeric index.
            var dataSet = Db.GetDataSet("usp_pre_enquiry_get", parm);
            // The guard needs a non-null result, at least two tables and a header row. For
            // example, a result with only table 0 holding one row fails the Tables.Count > 1 test,
            // so even the header is skipped and the empty default is returned.
            if (dataSet != null && dataSet.Tables.Count > 1 && dataSet.Tables[0].Rows.Count > 0)
            {
                // FillEnquiry is shared with GetEnquiryList, so header mapping lives in one place.
                // The lines below write into the nested objects (Prospect, Exchange, EndResult,
                // Communication) and lists on the Enquiry it returns, so those members must
                // already exist on that object.
                enquiry = FillEnquiry(dataSet.Tables[0].Rows[0]);

                // Everything from here to the end depends on table 1 having a row. When the
                // prospect table is empty, none of tables 2 to 10 is read, and the enquiry keeps
                // only its header.
                if (dataSet.Tables[1].Rows.Count > 0)
                {

                    // Only the first prospect row is used. Any further rows in table 1 are
                    // ignored.
                    var prospectRow = dataSet.Tables[1].Rows[0];
                    if (prospectRow != null)
                    {
                        // Fields are written onto the Prospect object the enquiry already holds
                        // rather than onto a new one. The column names must match the procedure's
                        // output exactly, because DataRow indexing by name throws when a column is
                        // absent.
                        enquiry.Prospect.Id = Db.ToInteger(prospectRow["pre_enquiry_prospect_id"]);
                        enquiry.Prospect.EnquiryId = Db.ToInteger(prospectRow["pre_enquiry_id"]);
                        enquiry.Prospect.EnquiryNo = Db.ToString(prospectRow["enquiry_no"]);
                        enquiry.Prospect.EnquiryDate = Db.ToDateTime(prospectRow["enquiry_date"]);
                        enquiry.Prospect.CustomerId = Db.ToInteger(prospectRow["mst_customer_id"]);
                        enquiry.Prospect.EmployeeId = Db.ToInteger(prospectRow["mst_employee_id"]);
                        enquiry.Prospect.CommissionAgentId = Db.ToInteger(prospectRow["mst_commission_agent_id"]);
                        enquiry.Prospect.RefName = Db.ToString(prospectRow["ref_name"]);
                        enquiry.Prospect.RefFatherName = Db.ToString(prospectRow["ref_father_name"]);
                        enquiry.Prospect.InfluencerName = Db.ToString(prospectRow["influencer_name"]);
                        enquiry.Prospect.EnquirySourceId = Db.ToInteger(prospectRow["mst_enquirysource_id"]);
                        enquiry.Prospect.FinanceInstitutionId = Db.ToInteger(prospectRow["mst_finance_institution_id"]);
                        enquiry.Prospect.BuyerTypeId = Db.ToInteger(prospectRow["mst_buyer_type_id"]);
                        enquiry.Prospect.BranchId = Db.ToInteger(prospectRow["branch_id"]);
                        // Dealer and company ids are taken from the row, not from the method
                        // arguments. The stored data, not the caller's request, decides what these
                        // nested ids hold.
                        enquiry.Prospect.Dealer.DealerId = Db.ToInteger(prospectRow["adm_dealer_id"]);
                        enquiry.Prospect.Dealer.Company.CompanyId = Db.ToInteger(prospectRow["adm_company_id"]);
                        enquiry.Prospect.CBy = Db.ToInteger(prospectRow["c_by"]);
                        enquiry.Prospect.CTime = Db.ToDateTime(prospectRow["c_time"]);
                        // The active flag is read as a single character rather than a bool, and
                        // the same convention is used for every child record below.
                        enquiry.Prospect.IsActive = Db.ToChar(prospectRow["is_active"]);
                        enquiry.Prospect.UBy = Db.ToInteger(prospectRow["u_by"]);
                        enquiry.Prospect.UTime = Db.ToDateTime(prospectRow["u_time"]);
                        enquiry.Prospect.Place = Db.ToString(prospectRow["place"]);
                        enquiry.Prospect.RefMobile = Db.ToString(prospectRow["ref_mobile"]);


                    }

                    // The remaining eight tables are read whether or not there are expectation
                    // rows: their blocks sit inside the prospect block, after this one, so each
                    // runs once.
                    if (dataSet.Tables[2].Rows.Count > 0)
                    {
                        // Every expectation row becomes a new EnquiryProspectExpect, added in the
                        // order the procedure returns them. An empty table leaves the list
                        // unchanged.
                        foreach (DataRow dr in dataSet.Tables[2].Rows)
                        {
                            var prospectexpectation = new EnquiryProspectExpect();
                            prospectexpectation.Id = Db.ToInteger(dr["pre_enquiry_prospect_expect_id"]);
                            prospectexpectation.EnquiryId = Db.ToInteger(dr["pre_enquiry_id"]);
                            prospectexpectation.EnquiryNo = Db.ToString(dr["enquiry_no"]);
                            prospectexpectation.EnquiryDate = Db.ToDateTime(dr["enquiry_date"]);
                            prospectexpectation.CustomerExpectationId = Db.ToInteger(dr["mst_customerexpectation_id"]);
                            prospectexpectation.ExpectCode = Db.ToString(dr["expect_code"]);
                            prospectexpectation.DocStatusId = Db.ToInteger(dr["doc_status_id"]);
                            prospectexpectation.BranchId = Db.ToInteger(dr["branch_id"]);
                            prospectexpectation.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                            prospectexpectation.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                            prospectexpectation.CBy = Db.ToInteger(dr["c_by"]);
                            prospectexpectation.CTime = Db.ToDateTime(dr["c_time"]);
                            prospectexpectation.IsActive = Db.ToChar(dr["is_active"]);
                            prospectexpectation.UBy = Db.ToInteger(dr["u_by"]);
                            prospectexpectation.UTime = Db.ToDateTime(dr["u_time"]);
                            // Add appends to the existing list, so any items FillEnquiry may
                            // already have put there are kept, not replaced.
                            enquiry.ProspectExpectation.Add(prospectexpectation);
                        }
                    }

                        // Table 3 holds the enquiry's questions, one EnquiryQuestion per row.
                        if (dataSet.Tables[3].Rows.Count > 0)
                        {
                            foreach (DataRow dr in dataSet.Tables[3].Rows)
                            {
                                var question = new EnquiryQuestion();
                                question.Id = Db.ToInteger(dr["pre_enquiry_question_id"]);
                                question.EnquiryId = Db.ToInteger(dr["pre_enquiry_id"]);
                                question.EnquiryNo = Db.ToString(dr["enquiry_no"]);
                                question.EnquiryDate = Db.ToDateTime(dr["enquiry_date"]);
                                question.QuestionId = Db.ToInteger(dr["mst_question_id"]);
                                // The question status is kept as the string the procedure returns,
                                // without being mapped to a number or enum.
                                question.QuestionStatus = Db.ToString(dr["question_status"]);
                                question.DocStatusId = Db.ToInteger(dr["doc_status_id"]);
                                question.BranchId = Db.ToInteger(dr["branch_id"]);
                                question.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                                question.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                                question.CBy = Db.ToInteger(dr["c_by"]);
                                question.CTime = Db.ToDateTime(dr["c_time"]);
                                question.IsActive = Db.ToChar(dr["is_active"]);
                                question.UBy = Db.ToInteger(dr["u_by"]);
                                question.UTime = Db.ToDateTime(dr["u_time"]);
                                enquiry.Questions.Add(question);
                            }
                        }

                        // Table 4 lists tractors tied to the enquiry. Each row becomes one
                        // EnquiryTractor in Tractors, along with its purchase, registration and
                        // satisfaction details.
                        if (dataSet.Tables[4].Rows.Count > 0)
                        {
                            foreach (DataRow dr in dataSet.Tables[4].Rows)
                            {
                                var tractor = new EnquiryTractor();
                                tractor.Id = Db.ToInteger(dr["pre_enquiry_tractor_id"]);
                                tractor.EnquiryId = Db.ToInteger(dr["pre_enquiry_id"]);
                                tractor.EnquiryNo = Db.ToString(dr["enquiry_no"]);
                                tractor.EnquiryDate = Db.ToDateTime(dr["enquiry_date"]);
                                tractor.ModelId = Db.ToInteger(dr["mst_model_id"]);
                                // Purchase year and annual hours are read as integers, while
                                // purchase and registration dates are read as date-times from
                                // separate columns.
                                tractor.PurchaseYear = Db.ToInteger(dr["purchase_year"]);
                                tractor.AnnualHoursUsed = Db.ToInteger(dr["annual_hours_used"]);
                                tractor.SerialNo = Db.ToString(dr["serial_no"]);
                                // The three satisfaction values are single characters, each read
                                // with ToChar like the active flag.
                                tractor.TractorSatisify = Db.ToChar(dr["tractor_satisify"]);
                                tractor.ServiceSatisify = Db.ToChar(dr["service_satisify"]);
                                tractor.SparesSatisify = Db.ToChar(dr["spares_satisify"]);
                                tractor.Remarks = Db.ToString(dr["remarks"]);
                                tractor.RegDate = Db.ToDateTime(dr["reg_date"]);
                                tractor.RegNumber = Db.ToString(dr["reg_number"]);
                                tractor.PurchaseDate = Db.ToDateTime(dr["purchase_date"]);
                                tractor.ManufacturerId = Db.ToInteger(dr["mst_manufacturer_id"]);
                                tractor.DocStatusId = Db.ToInteger(dr["doc_status_id"]);
                                tractor.BranchId = Db.ToInteger(dr["branch_id"]);
                                tractor.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                                tractor.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                                tractor.CBy = Db.ToInteger(dr["c_by"]);
                                tractor.CTime = Db.ToDateTime(dr["c_time"]);
                                tractor.IsActive = Db.ToChar(dr["is_active"]);
                                tractor.UBy = Db.ToInteger(dr["u_by"]);
                                tractor.UTime = Db.ToDateTime(dr["u_time"]);
                                enquiry.Tractors.Add(tractor);
                            }
                        }

                        // The exchange part is a single record. Only the first row of table 5 is
                        // copied, onto the Exchange object the enquiry already holds.
                        if (dataSet.Tables[5].Rows.Count > 0)
                        {
                            var exchangeModel = dataSet.Tables[5].Rows[0];
                            if (exchangeModel != null)
                            {
                                enquiry.Exchange.Id = Db.ToInteger(exchangeModel["pre_enquiry_exchange_id"]);
                                enquiry.Exchange.EnquiryId = Db.ToInteger(exchangeModel["pre_enquiry_id"]);
                                enquiry.Exchange.EnquiryNo = Db.ToString(exchangeModel["enquiry_no"]);
                                enquiry.Exchange.EnquiryDate = Db.ToDateTime(exchangeModel["enquiry_date"]);
                                // The exchange record holds two model ids, ex_model_id and
                                // int_model_id, read from separate columns into separate
                                // properties.
                                enquiry.Exchange.ExModelId = Db.ToInteger(exchangeModel["ex_model_id"]);
                                enquiry.Exchange.TractorConditionId = Db.ToInteger(exchangeModel["mst_tractorcondition_id"]);
                                enquiry.Exchange.PurchaseYear = Db.ToInteger(exchangeModel["purchase_year"]);
                                // The replacement date is read with ToString, so it reaches the
                                // model as text rather than as a DateTime like the other dates.
                                enquiry.Exchange.ReplDate = Db.ToString(exchangeModel["repldate"]);
                                // Both estimate amounts are read with ToInteger into integer
                                // properties.
                                enquiry.Exchange.CustEstAmount = Db.ToInteger(exchangeModel["cust_est_amount"]);
                                enquiry.Exchange.SmanEstAmount = Db.ToInteger(exchangeModel["sman_est_amount"]);
                                enquiry.Exchange.IntModelId = Db.ToInteger(exchangeModel["int_model_id"]);
                                enquiry.Exchange.Remarks = Db.ToString(exchangeModel["remarks"]);
                                enquiry.Exchange.SerialNo = Db.ToString(exchangeModel["serial_no"]);
                                enquiry.Exchange.ExManufacturerId = Db.ToInteger(exchangeModel["ex_manufacturer_id"]);
                                enquiry.Exchange.DocStatusId = Db.ToInteger(exchangeModel["doc_status_id"]);
                                enquiry.Exchange.BranchId = Db.ToInteger(exchangeModel["branch_id"]);
                                enquiry.Exchange.Dealer.DealerId = Db.ToInteger(exchangeModel["adm_dealer_id"]);
                                enquiry.Exchange.Dealer.Company.CompanyId = Db.ToInteger(exchangeModel["adm_company_id"]);
                                enquiry.Exchange.CBy = Db.ToInteger(exchangeModel["c_by"]);
                                enquiry.Exchange.CTime = Db.ToDateTime(exchangeModel["c_time"]);
                                enquiry.Exchange.IsActive = Db.ToChar(exchangeModel["is_active"]);
                                enquiry.Exchange.UBy = Db.ToInteger(exchangeModel["u_by"]);
                                enquiry.Exchange.UTime = Db.ToDateTime(exchangeModel["u_time"]);
                            }
                        }

                        // Table 6 holds competitor products. Each row becomes one
                        // EnquiryCompetitor in ProductCompetitors, carrying both the model id and
                        // its code.
                        if (dataSet.Tables[6].Rows.Count > 0)
                        {
                            foreach (DataRow dr in dataSet.Tables[6].Rows)
                            {
                                var competitor = new EnquiryCompetitor();
                                competitor.Id = Db.ToInteger(dr["pre_enquiry_competitor_id"]);
                                competitor.EnquiryId = Db.ToInteger(dr["pre_enquiry_id"]);
                                competitor.EnquiryNo = Db.ToString(dr["enquiry_no"]);
                                competitor.EnquiryDate = Db.ToDateTime(dr["enquiry_date"]);
                                competitor.ModelId = Db.ToInteger(dr["mst_model_id"]);
                                competitor.ModelCode = Db.ToString(dr["model_code"]);
                                competitor.Remarks = Db.ToString(dr["remarks"]);
                                competitor.ManufacturerId = Db.ToInteger(dr["mst_manufacturer_id"]);
                                competitor.DocStatusId = Db.ToInteger(dr["doc_status_id"]);
                                competitor.BranchId = Db.ToInteger(dr["branch_id"]);
                                competitor.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                                competitor.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                                competitor.CBy = Db.ToInteger(dr["c_by"]);
                                competitor.CTime = Db.ToDateTime(dr["c_time"]);
                                competitor.IsActive = Db.ToChar(dr["is_active"]);
                                competitor.UBy = Db.ToInteger(dr["u_by"]);
                                competitor.UTime = Db.ToDateTime(dr["u_time"]);
                                enquiry.ProductCompetitors.Add(competitor);
                            }
                        }

                        // The end result is a single record. Only the first row of table 7 is
                        // copied onto EndResult, which holds the decision, its reason and the
                        // purchase details.
                        if (dataSet.Tables[7].Rows.Count > 0)
                        {
                            var endresults = dataSet.Tables[7].Rows[0];
                            if (endresults != null)
                            {
                                enquiry.EndResult.Id = Db.ToInteger(endresults["pre_enquiry_end_result_id"]);
                                enquiry.EndResult.EnquiryId = Db.ToInteger(endresults["pre_enquiry_id"]);
                                enquiry.EndResult.EnquiryNo = Db.ToString(endresults["enquiry_no"]);
                                enquiry.EndResult.EnquiryDate = Db.ToDateTime(endresults["enquiry_date"]);
                                enquiry.EndResult.CustomerId = Db.ToInteger(endresults["mst_customer_id"]);
                                enquiry.EndResult.CustomerCode = Db.ToString(endresults["customer_code"]);
                                // The decision, decision reason and commercial reason each come as
                                // an id plus a code. Both are copied, so the caller does not need
                                // a master lookup to show the code.
                                enquiry.EndResult.DecisionId = Db.ToInteger(endresults["mst_decision_id"]);
                                enquiry.EndResult.DecisionCode = Db.ToString(endresults["decision_code"]);
                                enquiry.EndResult.DecisionReasonId = Db.ToInteger(endresults["mst_decision_reason_id"]);
                                enquiry.EndResult.DecisionReasonCode = Db.ToString(endresults["decision_reason_code"]);
                                enquiry.EndResult.IntModelId = Db.ToInteger(endresults["int_model_id"]);
                                enquiry.EndResult.OthManufacturerId = Db.ToInteger(endresults["oth_manufacturer_id"]);
                                enquiry.EndResult.OthModelId = Db.ToInteger(endresults["oth_model_id"]);
                                enquiry.EndResult.SerialNo = Db.ToString(endresults["serial_no"]);
                                // The column names here (purchasedate, close_date) must match the
                                // procedure exactly, including where underscores are or are not
                                // used.
                                enquiry.EndResult.PurchaseDate = Db.ToDateTime(endresults["purchasedate"]);
                                enquiry.EndResult.ChasisNo = Db.ToString(endresults["chasis_no"]);
                                enquiry.EndResult.CommReasonId = Db.ToInteger(endresults["comm_reason_id"]);
                                // Two non-commercial reasons are kept in separate numbered
                                // properties instead of a list, so at most two can be held.
                                enquiry.EndResult.NonCommReason1Id = Db.ToInteger(endresults["non_comm_reason1_id"]);
                                enquiry.EndResult.NonCommReason2Id = Db.ToInteger(endresults["non_comm_reason2_id"]);
                                enquiry.EndResult.CommReasonCode = Db.ToString(endresults["comm_reason_code"]);
                                enquiry.EndResult.NonCommReason1Code = Db.ToString(endresults["non_comm_reason1_code"]);
                                enquiry.EndResult.NonCommReason2Code = Db.ToString(endresults["non_comm_reason2_code"]);
                                enquiry.EndResult.Remarks = Db.ToString(endresults["remarks"]);
                                enquiry.EndResult.CloseDate = Db.ToDateTime(endresults["close_date"]);
                                enquiry.EndResult.DocStatusId = Db.ToInteger(endresults["doc_status_id"]);
                                enquiry.EndResult.BranchId = Db.ToInteger(endresults["branch_id"]);
                                enquiry.EndResult.Dealer.DealerId = Db.ToInteger(endresults["adm_dealer_id"]);
                                enquiry.EndResult.Dealer.Company.CompanyId = Db.ToInteger(endresults["adm_company_id"]);
                                enquiry.EndResult.CBy = Db.ToInteger(endresults["c_by"]);
                                enquiry.EndResult.CTime = Db.ToDateTime(endresults["c_time"]);
                                enquiry.EndResult.IsActive = Db.ToChar(endresults["is_active"]);
                                enquiry.EndResult.UBy = Db.ToInteger(endresults["u_by"]);
                                enquiry.EndResult.UTime = Db.ToDateTime(endresults["u_time"]);
                            }
                        }

                        // Table 8 gives the customer's communication address. Only the first row
                        // is used, so if the procedure returns several addresses, the first one in
                        // its order wins.
                        if (dataSet.Tables[8].Rows.Count > 0)
                        {
                            var dr = dataSet.Tables[8].Rows[0];
                            if (dr != null)
                            {
                                // Two different keys are stored here. Communication.Id is the
                                // customer-address link row, and Address.Id (mst_address_id) is
                                // the address record it points to.
                                enquiry.Communication.Id = Db.ToInteger(dr["mst_customer_address_id"]);
                                enquiry.Communication.CustomerId = Db.ToInteger(dr["customer_id"]);
                                // IsDefault is a single character, like the other flags in this
                                // method.
                                enquiry.Communication.IsDefault = Db.ToChar(dr["is_default"]);
                                enquiry.Communication.Address.Id = Db.ToInteger(dr["mst_address_id"]);
                                enquiry.Communication.Address.Address1 = Db.ToString(dr["address1"]);
                                enquiry.Communication.Address.Address2 = Db.ToString(dr["address2"]);
                                enquiry.Communication.Address.Address3 = Db.ToString(dr["address3"]);
                                enquiry.Communication.Address.Pincode = Db.ToString(dr["pincode"]);
                                // Location is held as separate master ids (village, city, block,
                                // post, district, state, tehsil), not as text.
                                enquiry.Communication.Address.VillageId = Db.ToInteger(dr["mst_village_id"]);
                                enquiry.Communication.Address.CityId = Db.ToInteger(dr["mst_city_id"]);
                                enquiry.Communication.Address.BlockId = Db.ToInteger(dr["mst_block_id"]);
                                enquiry.Communication.Address.PostId = Db.ToInteger(dr["mst_post_id"]);
                                enquiry.Communication.Address.DistrictId = Db.ToInteger(dr["mst_district_id"]);
                                enquiry.Communication.Address.StateId = Db.ToInteger(dr["mst_state_id"]);
                                enquiry.Communication.Address.TehsilId = Db.ToInteger(dr["mst_tehsil_id"]);
                                enquiry.Communication.Address.Phone = Db.ToString(dr["phone"]);
                                enquiry.Communication.Address.Mobile = Db.ToString(dr["mobile"]);
                                enquiry.Communication.Address.Email = Db.ToString(dr["email"]);
                                enquiry.Communication.Address.Fax = Db.ToString(dr["fax"]);
                                enquiry.Communication.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                                enquiry.Communication.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                                enquiry.Communication.CBy = Db.ToInteger(dr["c_by"]);
                                enquiry.Communication.CTime = Db.ToDateTime(dr["c_time"]);
                                enquiry.Communication.IsActive = Db.ToChar(dr["is_active"]);
                                enquiry.Communication.UBy = Db.ToInteger(dr["u_by"]);
                                enquiry.Communication.UTime = Db.ToDateTime(dr["u_time"]);

                            }
                        }

                        // Table 9 holds the customer's tractor usage records. Their keys are
                        // customer ids, not enquiry ids.
                        if (dataSet.Tables[9].Rows.Count > 0)
                        {
                            foreach (DataRow dr in dataSet.Tables[9].Rows)
                            {
                                // Each usage row becomes a CustomerTractorUsage, appended to
                                // TractorUsages. The variable name reuses "tractor" from the table
                                // 4 loop, but the two are in separate scopes.
                                var tractor = new CustomerTractorUsage();
                                tractor.Id = Db.ToInteger(dr["mst_customer_tractor_usage_id"]);
                                tractor.CustomerId = Db.ToInteger(dr["mst_customer_id"]);
                                tractor.TractorUsageId = Db.ToInteger(dr["mst_tractor_usage_id"]);
                                tractor.SerialNo = Db.ToString(dr["serial_no"]);
                                // IsSelf and IsHire are separate single-character flags, so one
                                // record can mark both.
                                tractor.IsSelf = Db.ToChar(dr["is_self"]);
                                tractor.IsHire = Db.ToChar(dr["is_hire"]);
                                tractor.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                                tractor.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                                tractor.CBy = Db.ToInteger(dr["c_by"]);
                                tractor.CTime = Db.ToDateTime(dr["c_time"]);
                                tractor.IsActive = Db.ToChar(dr["is_active"]);
                                tractor.UBy = Db.ToInteger(dr["u_by"]);
                                tractor.UTime = Db.ToDateTime(dr["u_time"]);
                                enquiry.TractorUsages.Add(tractor);
                            }
                        }

                        // Table 10 lists the customer's crops, one CustomerCrop per row, appended
                        // to CustomerCropList.
                        if (dataSet.Tables[10].Rows.Count > 0)
                        {
                            foreach (DataRow dr in dataSet.Tables[10].Rows)
                            {
                                var customercrop = new CustomerCrop();
                                customercrop.Id = Db.ToInteger(dr["mst_customer_crop_id"]);
                                customercrop.CustomerId = Db.ToInteger(dr["mst_customer_id"]);
                                customercrop.CropId = Db.ToInteger(dr["mst_crop_id"]);
                                // Acres and sell price are read with ToInteger into integer
                                // properties.
                                customercrop.Acres = Db.ToInteger(dr["acres"]);
                                customercrop.SellPrice = Db.ToInteger(dr["sell_price"]);
                                customercrop.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                                customercrop.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                                customercrop.CBy = Db.ToInteger(dr["c_by"]);
                                customercrop.CTime = Db.ToDateTime(dr["c_time"]);
                                customercrop.IsActive = Db.ToChar(dr["is_active"]);
                                customercrop.UBy = Db.ToInteger(dr["u_by"]);
                                customercrop.UTime = Db.ToDateTime(dr["u_time"]);
                                enquiry.CustomerCropList.Add(customercrop);
                            }
                        }
                }
            }
            // The result is either the default empty Enquiry or the header filled in with
            // whichever child tables had rows.
            return enquiry;
        }
        /// <summary>
        /// Returns the enquiries for a dealer and company as one row per enquiry. The flag defaults
        /// to false and is passed straight to the procedure, which decides what it changes.
        /// </summary>
        public IList<Enquiry> GetEnquiryList(int dealerId, int companyId, bool flag = false)
        {
            // The list is created before the query, so callers always get a list. It is empty when
            // the query returns null or no rows.
            IList<Enquiry> modelList = new List<Enquiry>();
            // The flag is sent as SQL bit, so false becomes 0 and true becomes 1.
            DbParam[] parm = new DbParam[]
            {
                      new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                      new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                      new DbParam("@flag",flag,SqlDbType.Bit)
            };

            // Unlike GetEnquiryById, this reads a single table, since each list entry needs only
            // header data.
            var datatable = Db.GetDataTable("usp_pre_enquiry_list", parm);
            if (datatable != null && datatable.Rows.Count > 0)
            {
                foreach (DataRow dr in datatable.Rows)
                {
                    // Each row goes through the same FillEnquiry as the single-enquiry lookup, so
                    // the list row must provide the columns FillEnquiry reads. None of the child
                    // tables that GetEnquiryById loads are read here, so their parts of each item
                    // are left as FillEnquiry builds them.
                    modelList.Add(this.FillEnquiry(dr));
                }
            }
            // Items are returned in the row order the procedure produced, since no sorting or
            // filtering is done here.
            return modelList;
        }
    }
}
