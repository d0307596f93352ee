/*
 * Reads delivery, sale-order, lead and lookup data by calling stored procedures and mapping the
 * rows of the returned result sets onto business-model objects. Each method builds a DbParam array
 * from its arguments, usually the caller's user, dealer, company and branch ids, and fetches one
 * DataSet per procedure. It then reads the tables by position: table 0 usually holds the header
 * record, and later tables hold child lines or dropdown lists. Most later tables are checked for
 * presence and rows before they are read, so a short result leaves the matching lists empty.
 * GetLeadsDetails makes three separate procedure calls in turn and merges their results into one
 * response.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Builds one delivery record for a sale order plus its accessory lines. The user, dealer
        /// and company ids, a date range and a search text all go to
        /// usp_slst_get_delivery_form_data. Table 0 fills the header fields and table 1 the
        /// accessory list. A new customer object is returned even when no rows come back, so
        /// callers get default field values rather than null.
        /// </summary>
        public M_Prospect_lead GetDeliveryDetail(int saleorderId,M_Lead_Request req, string search)
        {
            M_Prospect_lead customer = new M_Prospect_lead();

            DbParam[] param = new DbParam[]
                {
                 new DbParam("@user_id", req.UserId, SqlDbType.Int),
                    new DbParam("@dealer_id", req.DealerId,SqlDbType.Int),
                    new DbParam("@company_id", req.CompanyId,SqlDbType.Int),
                    new DbParam("@sale_order_id",saleorderId,SqlDbType.Int),
                    new DbParam("@from_date", req.from_date,SqlDbType.Date),
                    new DbParam("@to_date", req.to_date,SqlDbType.Date),
                    new DbParam("@search", search,SqlDbType.VarChar)
                };

            DataSet ds = Db.GetDataSet("usp_slst_get_delivery_form_data", param);
            if (ds != null && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            {
                // Every row writes into the single customer object, so when several rows come back
                // the values of the last row are the ones returned.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    customer.SalesOrderId = Db.ToInteger(dr["sale_order_id"]);
                    customer.AllotmentId = Db.ToInteger(dr["trn_outward_id"]);
                    customer.SaleOrderSyncId = Db.ToInteger(dr["delivery_type"]);
                    customer.CustomerName = Db.ToString(dr["customer_name"]);
                    customer.Mobile = Db.ToString(dr["mob_number"]);
                    customer.Address = Db.ToString(dr["city"]);
                    customer.AllotmentTractorChasisNo = Db.ToString(dr["chasis_no"]);
                    customer.AllotmentTractorModel = Db.ToString(dr["model_name"]);
                    customer.AllotmentTractorColour = Db.ToString(dr["colour"]);
                    customer.AllotmentTractorEngineNo = Db.ToString(dr["engine_no"]);
                    // The delivery time is kept as text, not as a DateTime, so callers receive it
                    // in whatever text form the column converts to.
                    customer.AllotmentTime = Db.ToString(dr["date_delivered"]);
                }
            }
            // Accessories are read from the second table whether or not the first table had rows.
            // Each row becomes a new M_SalesOrderAccessory appended to customer.Accessories, so
            // repeated rows stay repeated in the list.
            if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    M_SalesOrderAccessory accessories = new M_SalesOrderAccessory();
                    accessories.MaterialId = Db.ToInteger(dr["material_id"]);
                    accessories.MaterialName = Db.ToString(dr["description"]);
                    accessories.Qty = Db.ToInteger(dr["quantity"]);
                    customer.Accessories.Add(accessories);
                }
            }
            return customer;
        }

        /// <summary>
        /// Loads four lookup lists for the dealer and company, reading tables 0 to 3 by position:
        /// decisions, non-commercial entries, installers and checklist items. Each table is skipped
        /// when it is missing or empty, so the response can carry any subset of the lists. The
        /// order of result sets from usp_slst_get_winreason_dropdown_list must match this index
        /// order.
        /// </summary>
        public M_MasterResponse GetWinReasonsList(M_Lead_Request req)
        {
            M_MasterResponse response = new M_MasterResponse();
            DbParam[] param = new DbParam[]
            {
                new DbParam("@dealer_id", req.DealerId,SqlDbType.Int),
                new DbParam("@company_id", req.CompanyId,SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_slst_get_winreason_dropdown_list", param);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_Decision ERDecisionResult = new M_Decision();
                    ERDecisionResult.Id = Db.ToInteger(dr["id"]);
                    ERDecisionResult.Name = Db.ToString(dr["name"]);
                    ERDecisionResult.Code = Db.ToString(dr["code"]);
                    // IsActive is kept as text, not as a bool. This table spells the column
                    // isActive, while the checklist table below uses is_active, so the two
                    // spellings must stay as they are.
                    ERDecisionResult.IsActive = Db.ToString(dr["isActive"]);
                    response.ERDecisions.Add(ERDecisionResult);

                }
            }

            if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    M_NonCommercial NCResult = new M_NonCommercial();
                    NCResult.Id = Db.ToInteger(dr["id"]);
                    NCResult.Code = Db.ToString(dr["code"]);
                    NCResult.Name = Db.ToString(dr["name"]);
                    NCResult.IsActive = Db.ToString(dr["isActive"]);
                    response.NonCommercials.Add(NCResult);

                }
            }

            if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[2].Rows)
                {
                    M_Installer InstallerResult = new M_Installer();
                    // An installer's Id is the employee_id of its row, and no active flag is read
                    // for installers.
                    InstallerResult.Id = Db.ToInteger(dr["employee_id"]);
                    InstallerResult.Code = Db.ToString(dr["code"]);
                    InstallerResult.Name = Db.ToString(dr["name"]);
                    response.Installers.Add(InstallerResult);

                }
            }
            if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[3].Rows)
                {
                    M_Checklist CheckListResult = new M_Checklist();
                    // The checklist Id comes from the check_list_Id column, written in this exact
                    // case.
                    CheckListResult.Id = Db.ToInteger(dr["check_list_Id"]);
                    CheckListResult.Code = Db.ToString(dr["code"]);
                    CheckListResult.Name = Db.ToString(dr["name"]);
                    CheckListResult.IsActive = Db.ToString(dr["is_active"]);
                    response.Checklists.Add(CheckListResult);

                }
            }
            return response;
        }

        /// <summary>
        /// Returns the pa_value for one tax id from usp_Get_GST_Amount as text in T_value. The id
        /// is sent as a VarChar parameter. When table 0 has several rows the last one wins, and
        /// when it has none T_value keeps its initial value.
        /// </summary>
        public TaxValue TaxAmountCal(int Taxid)
        {
            TaxValue response = new TaxValue();
            DbParam[] param = new DbParam[]
            {
                new DbParam("@tax_id", Taxid,SqlDbType.VarChar)
            };
            DataSet ds = Db.GetDataSet("usp_Get_GST_Amount", param);

            // Only table presence is checked here. An empty table simply means the loop runs zero
            // times.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    response.T_value = Db.ToString(dr["pa_value"]);
                }
            }
            return response;
        }

        /// <summary>
        /// Fetches one sale-order term record from usp_api_get_sale_term_detail and returns it with
        /// its attachment and accessory lines, or null. The status comes back through output, read
        /// from the result column of the first row of table 0. It is written only when that row
        /// exists, and the model is built only when the status is positive. With no table or no
        /// row, output keeps the caller's value and the method returns null.
        /// </summary>
        public M_SalesOrder_List GetSalesOrderDetail(M_GetSaleOrderPDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_SalesOrder_List mResponse = null;
            // Collects every accessory line. The same list instance is assigned to
            // SalesOrderAccessories on each row, so after the loop it holds all lines in result
            // order.
            List<M_SalesOrderAccessory> salesOrderItems = new List<M_SalesOrderAccessory>();

            DbParam[] param = new DbParam[]
             {
            new DbParam("@user_id", request.UserId, SqlDbType.Int),
            new DbParam("@branch_id", request.BranchId,SqlDbType.Int),
            new DbParam("@dealer_id", request.DealerId,SqlDbType.Int),
            new DbParam("@company_id", request.CompanyId,SqlDbType.Int),
             new DbParam("@sale_term_Order_id", request.SaleOrderId,SqlDbType.Int)
             };
            DataSet ds=Db.GetDataSet("usp_api_get_sale_term_detail", param);

            if (ds != null && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            {
                // Only the first row of table 0 is read; any further rows are ignored.
                DataRow dr = ds.Tables[0].Rows[0];
                output = Db.ToInteger(dr["result"]);
                if (output > 0)
                {
                    mResponse = new M_SalesOrder_List();
                    mResponse.Name = Db.ToString(dr["cust_name"]);
                    mResponse.SaleOrderDate = Db.ToString(dr["doc_date"]);
                    mResponse.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);
                    // The exp_delivery_date column feeds both ExpDeliveryDate as text and
                    // DelveryDate as a DateTime. The exp_pay_date column is handled the same way
                    // for ExpPaymentDate and ExpectedPaymentDate.
                    mResponse.DelveryDate =Db.ToDateTime(dr["exp_delivery_date"]);
                    mResponse.AadharNumber = Db.ToString(dr["aadhar_number"]);
                    mResponse.FatherName = Db.ToString(dr["father_name"]);
                    mResponse.Mobile = Db.ToString(dr["cust_phno"]);
                    mResponse.Address = Db.ToString(dr["cust_address"]);
                    mResponse.DistrictId = Db.ToInteger(dr["district_id"]);
                    mResponse.VillageId = Db.ToInteger(dr["village_id"]);
                    mResponse.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                    mResponse.BlockId = Db.ToInteger(dr["block_id"]);
                    mResponse.PostId = Db.ToInteger(dr["post_id"]);
                    mResponse.Pincode = Db.ToString(dr["pincode"]);
                    mResponse.StateId = Db.ToInteger(dr["mst_state_id"]);
                    mResponse.ModelId = Db.ToInteger(dr["mst_model_id"]);
                    mResponse.VariantId = Db.ToInteger(dr["mst_material_id"]);
                    mResponse.SalesmanName = Db.ToString(dr["sman_name"]);
                    mResponse.ProspectCode = Db.ToString(dr["enquiry_no"]);
                    mResponse.ProspectDate = Db.ToString(dr["enquiry_date"]);
                    mResponse.EnquiryId = Db.ToInteger(dr["enquiry_id"]);
                    mResponse.SaleOrderId = Db.ToInteger(dr["trn_sale_order_id"]);
                    mResponse.ExpPaymentDate = Db.ToString(dr["exp_pay_date"]);
                    mResponse.ExpectedPaymentDate= Db.ToDateTime(dr["exp_pay_date"]);
                    mResponse.PaymentModeId = Db.ToInteger(dr["payment_mode_id"]);
                    mResponse.FinanceSchemeId = Db.ToInteger(dr["finance_scheme_id"]);
                    mResponse.FinanceInstitutionVillageId = Db.ToString(dr["finance_location"]);
                    // Amount starts as grand_total and is reduced below by each accessory line's
                    // amount times quantity plus its tax.
                    mResponse.Amount=Db.ToDecimal(dr["grand_total"]);
                    mResponse.ExchangeModelName = Db.ToString(dr["exchange_model_name"]);
                    mResponse.ExchangeModelId = Db.ToInteger(dr["exchange_model_id"]);
                    mResponse.exchangedTractorModelID= Db.ToString(dr["exchangedTractorModelID"]);
                    mResponse.PurchaseYear = Db.ToInteger(dr["purchase_year"]);
                    // PurchaseYear and ExchangeModelYear are both read from purchase_year, so they
                    // always hold the same value.
                    mResponse.ExchangeModelYear= Db.ToInteger(dr["purchase_year"]);
                    mResponse.ExchangeAmount = Db.ToDecimal(dr["exchange_price"]);
                    // sync_id is read as a long, unlike the int ids around it.
                    mResponse.SaleOrderSyncId= Db.ToLong(dr["sync_id"]);
                    mResponse.exchangedTractorModelID= Db.ToString(dr["exchangedTractorModelID"]);
                    mResponse.exchangedTractorModelOther= Db.ToString(dr["exchangedTractorModelOther"]);
                    mResponse.machineryexchangedTractorModelID= Db.ToString(dr["machinery_exchange_model_id"]);
                    mResponse.ExchangeMachineryModelYear= Db.ToInteger(dr["machinery_purchase_year"]);
                    mResponse.ExchangeMachineryAmount= Db.ToDecimal(dr["machinery_exchange_amt"]);
                }
                // The attachment and accessory tables are read only when mResponse was created,
                // since their loops write into it and it is created only when output > 0.
                if (mResponse != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    // Each attachment row replaces the previous one in the single
                    // m_SalesOrderAttachment property, so only the last row of table 1 is kept.
                    foreach (DataRow drData in ds.Tables[1].Rows)
                    {
                        M_SalesOrderAttachment attachment = new M_SalesOrderAttachment();
                        attachment.FileName = Db.ToString(drData["image_name"]);
                        attachment.IdTypeId = Db.ToInteger(drData["id_type"]);
                        attachment.FileId= Db.ToInteger(drData["trn_sale_order_file_id"]);
                        mResponse.m_SalesOrderAttachment = attachment;
                    }
                }
                if (mResponse != null && ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow drData in ds.Tables[2].Rows)
                    {
                        // Each accessory row becomes a new object carrying its price, tax and
                        // discount details and its material id.
                        M_SalesOrderAccessory orderAccessories = new M_SalesOrderAccessory();
                        orderAccessories.MaterialName = Db.ToString(drData["name"]);
                        orderAccessories.Description = Db.ToString(drData["description"]);
                        orderAccessories.Qty = Db.ToInteger(drData["qty_ordered"]);
                        orderAccessories.Amount = Db.ToDecimal(drData["amount"]);
                        orderAccessories.TaxId = Db.ToInteger(drData["tax_id"]);
                        orderAccessories.TaxAmount = Db.ToDecimal(drData["tax_amount"]);
                        orderAccessories.TaxPercent = Db.ToInteger(drData["tax_percent"]);
                        orderAccessories.DiscountValue = Db.ToDecimal(drData["discount"]);
                        orderAccessories.DiscountType = Db.ToString(drData["discount_type"]);
                        orderAccessories.NetAmount = Db.ToDecimal(drData["line_net_amount"]);
                        orderAccessories.MaterialId = Db.ToInteger(drData["material_id"]);
                        salesOrderItems.Add(orderAccessories);
                        mResponse.SalesOrderAccessories = salesOrderItems;
                        // Example: a grand_total of 100000 with one line of Amount 500, Qty 2 and
                        // TaxAmount 90 leaves 100000 - (500 * 2 + 90) = 98910. A second line of
                        // 200, 1 and 36 then brings it to 98674. Discount and line_net_amount play
                        // no part in this subtraction.
                        mResponse.Amount -= (orderAccessories.Amount * orderAccessories.Qty) + orderAccessories.TaxAmount;

                    }
                }

            }
            return mResponse;
        }

        /// <summary>
        /// Assembles a lead's full view from three calls made in order: the lead record from
        /// usp_get_lead_list_details, the follow-up dropdowns from usp_get_followup_dropdowns and
        /// the follow-up history from usp_get_followup_history. Each call is checked on its own, so
        /// an empty lead record still leaves the dropdowns and history filled, and the response is
        /// never null. Dropdown and history entries are appended to the response's own collections.
        /// </summary>
        public M_SalesOrder_List GetLeadsDetails(M_Lead_Detail_Request req)
        {
            M_SalesOrder_List response = new M_SalesOrder_List();
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", req.UserId,SqlDbType.Int),
                new DbParam("@branch_id", req.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id", req.DealerId,SqlDbType.Int),
                new DbParam("@company_id", req.CompanyId,SqlDbType.Int),
                new DbParam("@enquiry_id", req.EnquiryId,SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_get_lead_list_details", param);
            if (ds != null && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            {
                // Only the first row of the lead result is read.
                DataRow dr = ds.Tables[0].Rows[0];
                response.AadharNumber = Db.ToString(dr["aadhar_number"]);
                response.Name = Db.ToString(dr["firstname"]);
                response.FatherName = Db.ToString(dr["fathername"]);
                response.State = Db.ToString(dr["state"]);
                response.StateId = Db.ToInteger(dr["mst_state_id"]);
                // City is set here and again further down from the same column, so both
                // assignments give the same value.
                response.City = Db.ToString(dr["city"]);
                response.TehsilId = Db.ToInteger(dr["mst_tehsil_id"]);
                response.BlockId = Db.ToInteger(dr["mst_block_id"]);
                response.VillageId = Db.ToInteger(dr["mst_village_id"]);
                response.DistrictId = Db.ToInteger(dr["mst_district_id"]);
                response.Address = Db.ToString(dr["address1"]);
                response.Post = Db.ToString(dr["post"]);
                response.LanguageId = Db.ToInteger(dr["mst_language_id"]);
                response.ModelId = Db.ToInteger(dr["mst_model_id"]);
                response.VariantId= Db.ToInteger(dr["mst_material_id"]);
                response.Mobile = Db.ToString(dr["mob_number"]);
                // ProspectId and EnquiryId both take pre_enquiry_id, and ProspectDate and
                // FollowupDate both take npcc_date, so each pair always matches.
                response.ProspectId= Db.ToInteger(dr["pre_enquiry_id"]);
                response.SalesmanId = Db.ToInteger(dr["mst_employee_id"]);
                response.FinanceModeId = Db.ToInteger(dr["finance_mode_id"]);
                response.NextfollowupDate= Db.ToString(dr["next_visit_date"]);
                response.Leadsource= Db.ToInteger(dr["cc_lead_source_id"]);
                response.SalesmanName= Db.ToString(dr["sman_name"]);
                response.Village= Db.ToString(dr["village"]);
                response.City= Db.ToString(dr["city"]);
                response.ProspectCode= Db.ToString(dr["enquiry_no"]);
                response.FollowupDate= Db.ToString(dr["npcc_date"]);
                response.ExpDeliveryDate= Db.ToString(dr["exp_delivery_date"]);
                response.ProspectDate= Db.ToString(dr["npcc_date"]);
                response.ModelName= Db.ToString(dr["model_name"]);
                response.Status = Db.ToString(dr["current_status"]);
                response.Fristvisitdate = Db.ToString(dr["first_visit_date"]);
                // The visit count comes from the rowdata column.
                response.Noofvisit = Db.ToInteger(dr["rowdata"]);
                response.Pincode = Db.ToString(dr["pincode"]);
                response.EnquiryId= Db.ToInteger(dr["pre_enquiry_id"]);
                response.exchangedTractorModelID = Db.ToString(dr["exchange_Variant_id"]);
                response.ExchangeModelId = Db.ToInteger(dr["exchange_model_id"]);
                response.ExchangeAmount = Db.ToDecimal(dr["exchange_amount"]);
                response.ExchangeModelYear = Db.ToInteger(dr["exchange_model_year"]);
                response.ModelCode = Db.ToString(dr["variant_model_code"]);
                response.ModelVariantName = Db.ToString(dr["variant_name"]);
                response.ModelDescription = Db.ToString(dr["description"]);
                // These fields carry the lead's current action plan, purpose, assignee and
                // remarks; the dropdown lists loaded below supply the matching names.
                response.CurrentActionPlanId = Db.ToInt(dr["action_plan_id"]);
                response.CurrentPurposeId = Db.ToInt(dr["purpose_id"]);
                response.CurrentAssignToId = Db.ToInt(dr["assign_to"]);
                response.CurrentRemarks = Db.ToString(dr["remarks"]);
                response.ColorName= Db.ToString(dr["color_name"]);
                response.VariantPrice = Db.ToDecimal(dr["variant_color_price"]);
                response.VehicleColorId = Db.ToInt(dr["color_id"]);

            }

            // The dropdown call is keyed by adm_company_id and the enquiry id only, with no user,
            // branch or dealer filter.
            DbParam[] param1 = new DbParam[]
            {
                new DbParam("@adm_company_id", req.CompanyId,SqlDbType.Int),
                new DbParam("@enquiry_id", req.EnquiryId,SqlDbType.Int)
            };
            DataSet ds1 = Db.GetDataSet("usp_get_followup_dropdowns", param1);
            // The three dropdown lists are filled only when at least three tables come back. With
            // fewer, all three stay empty even if some tables were returned. The table order is
            // fixed: purposes, then results, then action plans.
            if (ds1 != null && ds1.Tables.Count >=3) 
            {
                foreach (DataRow dr in ds1.Tables[0].Rows)
                {
                    response.Purposes.Add(new BusinessModel.Sales.Purpose { PurposeId = Db.ToInt(dr["purpose_id"]), PurposeName = Db.ToString(dr["purpose_name"]) });
                }
                foreach (DataRow dr in ds1.Tables[1].Rows)
                {
                    response.Results.Add(new BusinessModel.Sales.Result { ResultId = Db.ToInt(dr["result_id"]), ResultName = Db.ToString(dr["result_name"]) });
                }
                foreach (DataRow dr in ds1.Tables[2].Rows)
                {
                    response.ActionPlans.Add(new BusinessModel.Sales.ActionPlan { ActionPlanId = Db.ToInt(dr["action_plan_id"]), ActionPlanName = Db.ToString(dr["action_plan_name"]) });
                }
            }


            // The history is filtered by company, enquiry and dealer, using the adm_ parameter
            // names.
            DbParam[] param2 = new DbParam[]
             {
                new DbParam("@adm_company_id", req.CompanyId,SqlDbType.Int),
                new DbParam("@enquiry_id", req.EnquiryId,SqlDbType.Int),
                new DbParam("@adm_dealer_id", req.DealerId,SqlDbType.Int)
             };
            DataSet ds2 = Db.GetDataSet("usp_get_followup_history", param2);
            if (ds2 != null && ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds2.Tables[0].Rows)
                {
                    // FollowUpDate stays an empty string when the column is null or its text does
                    // not parse.
                    string formattedFollowUpDate = "";
                    if (dr["follow_up_date"] != DBNull.Value)
                    {
                        string dbDateString = dr["follow_up_date"].ToString();

                        // Only text that matches dd/MM/yyyy exactly under the invariant culture
                        // parses, so a value with a time part or a one-digit day or month leaves
                        // the date empty. A successful parse writes the same pattern back, so a
                        // valid value passes through unchanged.
                        if (DateTime.TryParseExact(dbDateString, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime followUpDate))
                        {
                            formattedFollowUpDate = followUpDate.ToString("dd/MM/yyyy");
                        }
                    }
                    // Each history row is appended in result order, and the other fields are
                    // copied as text.
                    response.FollowUpHistory.Add(new BusinessModel.Sales.FollowUp
                    {
                        FollowUpDate = formattedFollowUpDate,
                        ActionPlanName = Db.ToString(dr["action_plan_name"]),
                        PurposeName = Db.ToString(dr["purpose_name"]),
                        AssignedToName = Db.ToString(dr["assigned_to"]),
                        Remarks = Db.ToString(dr["remarks"]),
                        FollowupFeedback = Db.ToString(dr["follow_up_feedback"])
                    });
                }
            }

            return response;

        }

        /// <summary>
        /// Loads a lead for editing from the same usp_get_lead_list_details procedure that
        /// GetLeadsDetails uses, but maps it onto M_Prospect_lead with extra customer, company,
        /// photo, follow-up and fleet fields. An empty result still returns a new, unfilled object.
        /// </summary>
        public M_Prospect_lead EditLeadsDetails(M_Lead_Detail_Request req)
        {
            M_Prospect_lead response = new M_Prospect_lead();
            DbParam[] param = new DbParam[]
             {
                new DbParam("@user_id", req.UserId,SqlDbType.Int),
                new DbParam("@company_id", req.CompanyId,SqlDbType.Int),
                new DbParam("@dealer_id", req.DealerId,SqlDbType.Int),
                new DbParam("@branch_id", req.BranchId,SqlDbType.Int),
                new DbParam("@enquiry_id", req.EnquiryId,SqlDbType.Int)
             };
            DataSet ds = Db.GetDataSet("usp_get_lead_list_details", param);
            if (ds != null && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            {
                // Every row overwrites the same object, so when several rows come back the values
                // of the last row are kept.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    response.AadharNumber = Db.ToString(dr["aadhar_number"]);
                    response.CustomerName = Db.ToString(dr["firstname"]);
                    response.FatherName = Db.ToString(dr["fathername"]);
                    response.State = Db.ToString(dr["state"]);
                    response.StateId = Db.ToInteger(dr["mst_state_id"]);
                    response.City = Db.ToString(dr["city"]);
                    response.TehsilId = Db.ToInteger(dr["mst_tehsil_id"]);
                    response.BlockId = Db.ToInteger(dr["mst_block_id"]);
                    response.VillageId = Db.ToInteger(dr["mst_village_id"]);
                    response.DistrictId = Db.ToInteger(dr["mst_district_id"]);
                    response.Address = Db.ToString(dr["address1"]);
                    response.Post = Db.ToString(dr["post"]);
                    response.LanguageId = Db.ToInteger(dr["mst_language_id"]);
                    response.ModelId = Db.ToInteger(dr["mst_model_id"]);
                    response.VariantID = Db.ToInteger(dr["mst_material_id"]);
                    response.VariantName = Db.ToString(dr["variant_name"]);
                    response.Mobile = Db.ToString(dr["mob_number"]);
                    response.ProspectId = Db.ToInteger(dr["pre_enquiry_id"]);
                    response.SalesmanId = Db.ToInteger(dr["mst_employee_id"]);
                    response.FinanceModeId = Db.ToInteger(dr["finance_mode_id"]);
                    response.NextfollowupDate = Db.ToString(dr["next_visit_date"]);
                    response.Leadsource = Db.ToInteger(dr["cc_lead_source_id"]);
                    response.SalesmanName = Db.ToString(dr["sman_name"]);
                    response.Village = Db.ToString(dr["village"]);
                    response.City = Db.ToString(dr["city"]);
                    response.ProspectCode = Db.ToString(dr["enquiry_no"]);
                    // FollowupDate takes next_visit_date here, while GetLeadsDetails fills its
                    // FollowupDate from npcc_date.
                    response.FollowupDate = Db.ToString(dr["next_visit_date"]);
                    response.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);
                    response.ProspectDate = Db.ToString(dr["npcc_date"]);
                    response.ModelName = Db.ToString(dr["model_name"]);
                    response.Status = Db.ToString(dr["current_status"]);
                    response.Fristvisitdate = Db.ToString(dr["first_visit_date"]);
                    response.Noofvisit = Db.ToInteger(dr["rowdata"]);
                    response.Pincode = Db.ToString(dr["pincode"]);
                    // ModelImage is filled from the consent_image column.
                    response.ModelImage = Db.ToString(dr["consent_image"]);
                    response.exchangedTractorModelID= Db.ToString(dr["exchange_Variant_id"]);
                    response.ExchangeModelId = Db.ToInteger(dr["exchange_model_id"]);
                    response.ExchangeAmount = Db.ToDecimal(dr["exchange_amount"]);
                    // ExchangeModelYear is read as text here, while GetLeadsDetails reads the same
                    // column as an integer.
                    response.ExchangeModelYear = Db.ToString(dr["exchange_model_year"]);
                    response.SaleTypeId = Db.ToInteger(dr["sale_type_id"]);
                    response.VehicleColorId = Db.ToInteger(dr["color_id"]);
                    response.Quantity = Db.ToInteger(dr["quantity"]);
                    response.CustomerTypeId = Db.ToInteger(dr["mst_customer_type_id"]);
                    response.CompanyName= Db.ToString(dr["company_name"]);
                    response.ContactName= Db.ToString(dr["contact_name"]);
                    response.GSTIN= Db.ToString(dr["GstIn"]);
                    response.TitleId= Db.ToInteger(dr["title_id"]);
                    response.PanCardNumber= Db.ToString(dr["pan_card_number"]);
                    response.Email= Db.ToString(dr["email"]);
                    response.Telephone= Db.ToString(dr["telephone"]);
                    response.CustomerPhoto= Db.ToString(dr["customer_photo"]);
                    // The follow-up action, purpose and remark come from action_id, purpose_id and
                    // remark, which differ from the column names GetLeadsDetails reads for its
                    // current follow-up fields.
                    response.FollowUpActionId= Db.ToInteger(dr["action_id"]);
                    response.FollowUpPurposeId = Db.ToInteger(dr["purpose_id"]);
                    response.FollowupRemark= Db.ToString(dr["remark"]);
                }
                // This block sits inside the table 0 check, so fleet rows are skipped whenever the
                // lead row is missing. Each row becomes a new FleetDetail appended to
                // FleetDetails.
                if (ds != null && (ds.Tables.Count > 1) && (ds.Tables[1].Rows.Count > 0))
                {
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        response.FleetDetails.Add(new BusinessModel.Sales.FleetDetail
                        {
                            FleetId = Db.ToInteger(dr["fleet_id"]),
                            FleetMake = Db.ToString(dr["make"]),
                            FleetModel = Db.ToString(dr["model"]),
                            FleetQuantity = Db.ToInteger(dr["quantity"])
                        });
                    }
                }
            }

            return response;
         }

        /// <summary>
        /// Loads four lookup lists for allotment, filtered by the caller's user, branch, dealer and
        /// company ids: OE makes, tyre sizes, OE groups and tyre types, read from tables 0 to 3 in
        /// that order. Each list is filled only when its table exists and has rows, and the
        /// response object is returned even when none do.
        /// </summary>
        public M_GetTractorDetailsResponse AllotmetOEDetails(M_BaseData request)
        {
            M_GetTractorDetailsResponse mResponse = new M_GetTractorDetailsResponse();
            DbParam[] param = new DbParam[]
             {
            new DbParam("@user_id", request.UserId, SqlDbType.Int),
            new DbParam("@branch_id", request.BranchId,SqlDbType.Int),
            new DbParam("@dealer_id", request.DealerId,SqlDbType.Int),
            new DbParam("@company_id", request.CompanyId,SqlDbType.Int),
             };
            DataSet ds=Db.GetDataSet("usp_api_allotment_oe_details", param);

            if (ds != null && (ds.Tables.Count > 0))
            {  
                // The row check for table 0 sits inside the table-count check, so when no tables
                // come back nothing is read.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_OE_Makes mstMake = new M_OE_Makes();
                        mstMake.Id = Db.ToInteger(dr["mst_oe_make_id"]);
                        mstMake.Name = Db.ToString(dr["name"]);
                        // A make's GroupId and the Ids in OEGroupsMachinerys both come from this
                        // result, but no link between them is made here.
                        mstMake.GroupId = Db.ToInteger(dr["group_id"]);
                        mstMake.IsActive = Db.ToString(dr["is_active"]);
                        mResponse.OEMakess.Add(mstMake);
                    }
                }

                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        M_Tyre_Sizes mstsize = new M_Tyre_Sizes();
                        mstsize.Id = Db.ToInteger(dr["mst_tyre_size_id"]);
                        mstsize.Size = Db.ToString(dr["tyre_size"]);
                        // Both tyre sizes and tyre types carry tyre_position as text.
                        mstsize.Position = Db.ToString(dr["tyre_position"]);
                        mstsize.IsActive = Db.ToString(dr["is_active"]);
                        mResponse.TyreSizess.Add(mstsize);
                    }
                }
                if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[2].Rows)
                    { 
                        M_OE_Groups mstGrp = new M_OE_Groups();
                        // Group ids come from the mst_oe_make_group_id column, and the groups are
                        // added to OEGroupsMachinerys.
                        mstGrp.Id = Db.ToInteger(dr["mst_oe_make_group_id"]);
                        mstGrp.Name = Db.ToString(dr["name"]);
                        mstGrp.IsActive = Db.ToString(dr["is_active"]);
                        mResponse.OEGroupsMachinerys.Add(mstGrp);
                    }
                }
                if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[3].Rows)
                    {
                        M_Tyre_Types mstTyre = new M_Tyre_Types();
                        mstTyre.Id = Db.ToInteger(dr["mst_tyre_type_id"]);
                        mstTyre.Name= Db.ToString(dr["tyre_type"]);
                        mstTyre.Position= Db.ToString(dr["tyre_position"]);
                        mstTyre.IsActive = Db.ToString(dr["is_active"]);
                        mResponse.TyreTypess.Add(mstTyre);
                    }
                }
            }
            return mResponse;
        }
    }
}
