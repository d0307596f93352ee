/*
 * Reads the leads for one user, branch, dealer and company within a date range from the stored
 * procedure usp_api_lead_list. Each row of the first result table becomes an M_Prospect_lead added
 * to the response's Prospects. Stored image, audio and consent file names are joined to path
 * prefixes from Common.Common. Sales order, allotment, invoice, installation and exchange fields
 * are set to empty strings or zero rather than read. If nothing comes back, the response is
 * returned without prospects.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Data;
using System.Data.SqlClient;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {

        #region ListLead

        public M_TransactionResponse_lead GetNPCCLeads(M_Lead_Request request)
        {
            var _response = new M_TransactionResponse_lead();
            // Every filter is passed as typed SqlDbType.Int or DateTime, so the procedure gets the
            // request's values, including from_date and to_date, without string conversion.
            var _params = new[]
            {
            new DbParam("@user_id",request.UserId,SqlDbType.Int),
            new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
            new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
            new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
            new DbParam("@from_date",request.from_date,SqlDbType.DateTime),
            new DbParam("@to_date",request.to_date,SqlDbType.DateTime),
            };
            // Only Tables[0] of the returned data set is read below; any further result tables are
            // ignored.
            var ds = Db.GetDataSet("usp_api_lead_list", _params);
            // A null data set, one with no tables, or a first table with no rows all lead to the
            // same outcome: an unfilled response rather than an exception.
            if (ds != null && ds.Tables.Count > 0)
            {
                // FileName is reused as a scratch value, first for model_image and then for
                // file_name, so each use overwrites the previous one within the row.
                string FileName = string.Empty;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        var _model = new M_Prospect_lead();

                        // Every column named here must exist in the result set, because DataRow's
                        // string indexer throws when a column is missing; Db.ToInteger and
                        // Db.ToString then convert each cell value.
                        _model.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                        _model.ProspectCode = Db.ToString(row["enquiry_no"]);
                        _model.CustomerName = Db.ToString(row["customer_name"]);
                        _model.FatherName = Db.ToString(row["fathername"]);
                        _model.Mobile = Db.ToString(row["mob_number"]);
                        _model.Status = Db.ToString(row["current_status"]);
                        _model.VillageId = Db.ToInteger(row["village_id"]);
                        _model.DistrictId = Db.ToInteger(row["district_id"]);
                        _model.TehsilId = Db.ToInteger(row["tehsil_id"]);
                        _model.BlockId = Db.ToInteger(row["block_id"]);
                        _model.PostId = Db.ToInteger(row["post_id"]);
                        _model.Village = Db.ToString(row["village"]);
                        _model.City = Db.ToString(row["city"]);
                        _model.Tehsil = Db.ToString(row["tehsil"]);
                        _model.Block = Db.ToString(row["block"]);
                        _model.Post = Db.ToString(row["post"]);
                        _model.Address = Db.ToString(row["address1"]);
                        _model.Pincode = Db.ToString(row["pincode"]);
                        // Dates such as enquiry_date and exp_delivery_date are kept as strings
                        // through Db.ToString, so their text format is decided there and not by
                        // the model.
                        _model.ProspectDate = Db.ToString(row["enquiry_date"]);
                        _model.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                        _model.ModelName = Db.ToString(row["model_name"]);
                        FileName = Db.ToString(row["model_image"]);
                        // A model_image of "a.png" gives ModelImageGetPath followed by "a.png",
                        // while an empty value gives DefaultModelImage, so the model always
                        // carries some image path.
                        _model.ModelImage = (FileName != "") ? Common.Common.ModelImageGetPath + FileName : Common.Common.DefaultModelImage;
                        _model.IsAssigned = Db.ToString(row["is_assigned"]);
                        _model.AssignedBy = Db.ToString(row["assigned_by"]);
                        _model.SalesmanId = Db.ToInteger(row["salesman_id"]);
                        _model.SalesmanName = Db.ToString(row["salesman_name"]);
                        _model.ModelId = Db.ToInteger(row["mst_model_id"]);
                        _model.LanguageId = Db.ToInteger(row["mst_language_id"]);
                        _model.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                        _model.CurrentStage = Db.ToString(row["current_stage"]);
                        _model.AadharNumber = Db.ToString(row["aadhar_number"]);
                        _model.FollowupDate = Db.ToString(row["next_visit_date"]);
                        _model.FollowupFlag = Db.ToInteger(row["followup_flag"]);
                        _model.FinanceModeId = Db.ToInteger(row["finance_mode_id"]);
                        _model.FinanceModeName = Db.ToString(row["finance_mode_name"]);
                        // sync_id is read with Db.ToLong, unlike the other id columns, so values
                        // beyond the int range still fit.
                        _model.SyncId = Db.ToLong(row["sync_id"]);
                        _model.CCStatus = Db.ToString(row["call_center_status"]);
                        _model.CCDate = Db.ToString(row["agent_contact_date"]);
                        _model.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                        _model.CCAddInfo = Db.ToString(row["remarks"]);
                        _model.CCRejectReason = Db.ToString(row["reject_reason"]);
                        FileName = Db.ToString(row["file_name"]);
                        // string.Format fills the NPCCRetPath template with CompanyId and then
                        // DealerId from the request, not from the row, and the file name is
                        // appended after it; an empty file_name leaves AudioFile empty instead of
                        // returning a bare folder path.
                        _model.AudioFile = (FileName != "") ? (string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + FileName) : "";
                        // This lead list does not return the fields set from here to PurchaseYear,
                        // so they get fixed empty or zero values that keep the model's shape the
                        // same.
                        _model.SalesOrderCode = "";
                        _model.SalesOrderTime = "";
                        _model.AllotmentCode = "";
                        _model.AllotmentTime = "";
                        _model.DeliveryChallanCode = "";
                        _model.DeliveryChallanTime = "";
                        _model.InvoiceCode = "";
                        _model.InvoiceTime = "";
                        _model.AllotmentTractorChasisNo = "";
                        _model.AllotmentTractorEngineNo = "";
                        _model.AllotmentTractorColour = "";
                        _model.AllotmentTractorModel = "";
                        _model.Info = "";
                        _model.PaidAmount = 0;
                        _model.InvoiceAmount = 0;
                        _model.InvoiceModeofPayId = 0;
                        _model.InvoiceTaxId = 0;
                        _model.InvoiceTaxAmount = 0;
                        _model.IsPerforma = "";
                        _model.SaleOrderPaymentDate = "";
                        _model.PaymentModeName = "";
                        _model.SaleOrderFinanaceSchemeName = "";
                        _model.SaleOrderFinanaceLocation = "";
                        _model.InstallerName = "";
                        _model.InstallDate = "";
                        _model.ExchangeModelName = "";
                        _model.ExchangeBrandName = "";
                        _model.ExchangeAmount = decimal.Zero;
                        _model.PurchaseYear = 0;
                        _model.Is_Consent = Db.ToString(row["Is_Consent"]);
                        // A null or empty Consent_Image gives an empty string; otherwise
                        // PresaleConsentImage_Path is put in front of the stored name.
                        _model.Consent_Image = string.IsNullOrEmpty(Db.ToString(row["Consent_Image"])) ? "" : Common.Common.PresaleConsentImage_Path + Db.ToString(row["Consent_Image"]);
                        _response.Prospects.Add(_model);
                    }
                }
            }
            // The response is returned in every case; callers tell "no leads" apart from failure
            // only by an empty Prospects.
            return _response;
        }
        #endregion 
    }
}
