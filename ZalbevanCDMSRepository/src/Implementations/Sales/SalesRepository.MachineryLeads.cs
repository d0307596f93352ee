/*
 * Lists machinery leads for a user, branch, dealer and company within a date range. It calls a
 * stored procedure and maps each row of the first result table into a prospect lead, which is
 * appended to the response's Prospects. The model image and the call-center audio file are turned
 * into full paths using shared settings in Common.Common. Sales order, allotment, invoice,
 * payment, installation and exchange fields are not read from the result; they are set to empty
 * strings or zero.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Data;
using System.Web;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {

        /// <summary>
        /// Takes its filters from the request, and the returned response carries one lead per
        /// returned row, in the order the procedure gives them.
        /// </summary>
        public M_TransactionResponse_lead getMachineryLeads(M_Lead_Request request)
        {
            var outModelResponse = new M_TransactionResponse_lead();
            // The from and to dates are passed as DateTime, and the other filters as Int, so the
            // procedure does the filtering.
            DbParam[] param = {
                                                 new DbParam("@user_id",request.UserId, SqlDbType.Int),
                                                 new DbParam("@branch_id",request.BranchId, SqlDbType.Int),
                                                 new DbParam("@dealer_id",request.DealerId, SqlDbType.Int),
                                                 new DbParam("@company_id",request.CompanyId, SqlDbType.Int),
                                                 new DbParam("@from_date",request.from_date, SqlDbType.DateTime),
                                                 new DbParam("@to_date",request.to_date, SqlDbType.DateTime)
                                                 };
            var resData = Db.GetDataSet("usp_api_new_fm_lead_list", param);
            // If there is no dataset or it has no tables, the response is returned with no leads
            // added.
            if (resData != null && resData.Tables.Count > 0)
            {
                // Holds the raw model image name and later the raw audio file name, so that each
                // can be checked for an empty value before a path is built.
                string Val = string.Empty;
                if (resData.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow item in resData.Tables[0].Rows)
                    {
                        var _lead = new M_Prospect_lead();
                        // Column names must match what the procedure returns, because each column
                        // is looked up by name on the row.
                        _lead.ProspectId = Db.ToInteger(item["pre_enquiry_id"]);
                        _lead.ProspectCode = Db.ToString(item["enquiry_no"]);
                        _lead.CustomerName = Db.ToString(item["customer_name"]);
                        _lead.FatherName = Db.ToString(item["fathername"]);
                        _lead.Mobile = Db.ToString(item["mob_number"]);
                        _lead.Status = Db.ToString(item["current_status"]);
                        _lead.VillageId = Db.ToInteger(item["village_id"]);
                        _lead.DistrictId = Db.ToInteger(item["district_id"]);
                        _lead.TehsilId = Db.ToInteger(item["tehsil_id"]);
                        _lead.BlockId = Db.ToInteger(item["block_id"]);
                        _lead.PostId = Db.ToInteger(item["post_id"]);
                        _lead.Village = Db.ToString(item["village"]);
                        _lead.City = Db.ToString(item["city"]);
                        _lead.Tehsil = Db.ToString(item["tehsil"]);
                        _lead.Block = Db.ToString(item["block"]);
                        _lead.Post = Db.ToString(item["post"]);
                        _lead.Address = Db.ToString(item["address1"]);
                        _lead.Pincode = Db.ToString(item["pincode"]);
                        _lead.ProspectDate = Db.ToString(item["enquiry_date"]);
                        _lead.ExpDeliveryDate = Db.ToString(item["exp_delivery_date"]);
                        _lead.ModelName = Db.ToString(item["model_name"]);
                        Val = Db.ToString(item["model_image"]);
                        // An empty model_image value gives the default image. A value such as
                        // "m.png" gives ModelImageGetPath followed by "m.png".
                        _lead.ModelImage = Val != "" ? Common.Common.ModelImageGetPath + Val : Common.Common.DefaultModelImage;
                        _lead.IsAssigned = Db.ToString(item["is_assigned"]);
                        _lead.AssignedBy = Db.ToString(item["assigned_by"]);
                        _lead.SalesmanId = Db.ToInteger(item["salesman_id"]);
                        _lead.SalesmanName = Db.ToString(item["salesman_name"]);
                        _lead.ModelId = Db.ToInteger(item["mst_model_id"]);
                        _lead.LanguageId = Db.ToInteger(item["mst_language_id"]);
                        _lead.WhatsappNumber = Db.ToString(item["whatsapp_number"]);
                        _lead.CurrentStage = Db.ToString(item["current_stage"]);
                        _lead.AadharNumber = Db.ToString(item["aadhar_number"]);
                        _lead.FollowupDate = Db.ToString(item["next_visit_date"]);
                        _lead.FollowupFlag = Db.ToInteger(item["followup_flag"]);
                        _lead.FinanceModeId = Db.ToInteger(item["finance_mode_id"]);
                        _lead.FinanceModeName = Db.ToString(item["finance_mode_name"]);
                        // SyncId is read as a long, while the other identifiers are read as
                        // integers.
                        _lead.SyncId = Db.ToLong(item["sync_id"]);

                        // These call-center fields come from the same row as the lead, so one
                        // query returns both the lead and its call-center outcome.
                        _lead.CCStatus = Db.ToString(item["call_center_status"]);
                        _lead.CCDate = Db.ToString(item["agent_contact_date"]);
                        _lead.CCIsAddInfoReq = Db.ToString(item["is_further_information"]);
                        _lead.CCAddInfo = Db.ToString(item["remarks"]);
                        _lead.CCRejectReason = Db.ToString(item["reject_reason"]);
                        Val = Db.ToString(item["file_name"]);
                        // NPCCRetPath is formatted with CompanyId then DealerId as its arguments,
                        // and the file name is appended to the result. An empty file name leaves
                        // AudioFile empty, with no default as the image has.
                        _lead.AudioFile = Val != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + Val : "";
                        // This query does not supply the downstream sales fields, so they are set
                        // to empty strings and callers see blank values rather than unset ones.
                        _lead.SalesOrderCode = "";
                        _lead.SalesOrderTime = "";
                        _lead.AllotmentCode = "";
                        _lead.AllotmentTime = "";
                        _lead.DeliveryChallanCode = "";
                        _lead.DeliveryChallanTime = "";
                        _lead.InvoiceCode = "";
                        _lead.InvoiceTime = "";
                        _lead.AllotmentTractorChasisNo = "";
                        _lead.AllotmentTractorEngineNo = "";
                        _lead.AllotmentTractorColour = "";
                        _lead.AllotmentTractorModel = "";

                        _lead.Info = "";
                        // Amounts and identifiers for payment, invoice tax and exchange default to
                        // zero here for the same reason.
                        _lead.PaidAmount = 0;
                        _lead.InvoiceAmount = 0;
                        _lead.InvoiceModeofPayId = 0;
                        _lead.InvoiceTaxId = 0;
                        _lead.InvoiceTaxAmount = 0;
                        _lead.IsPerforma = "";
                        _lead.SaleOrderPaymentDate = "";
                        _lead.PaymentModeName = "";
                        _lead.SaleOrderFinanaceSchemeName = "";
                        _lead.SaleOrderFinanaceLocation = "";
                        _lead.InstallerName = "";
                        _lead.InstallDate = "";
                        _lead.ExchangeModelName = "";
                        _lead.ExchangeBrandName = "";
                        _lead.ExchangeAmount = 0;
                        _lead.PurchaseYear = 0;
                        // Each row adds one lead, so duplicate rows from the procedure give
                        // duplicate leads.
                        outModelResponse.Prospects.Add(_lead);
                    }
                }
            }
            // The same response object is returned whether or not any rows were found.
            return outModelResponse;
        }
    }
}
