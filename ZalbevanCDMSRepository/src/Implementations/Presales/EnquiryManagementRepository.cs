/*
 * Saves presales prospect batches, prospect attachments, employee photos and enquiry end results
 * through stored procedures, and turns the rows that come back into response objects. The batch
 * methods copy each input item into a DataTable whose column order must match the table-valued
 * parameter. They take the user, branch, dealer and company ids from the first item only, then
 * call one procedure. The first row of the first result table supplies a "result" code, and the
 * rows are mapped only when that code is positive. For new prospects, each response row is then
 * matched to a detail row in a second result table by sync id and prospect id, to build a push
 * payload or to record customer consent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using log4net;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Presales;
namespace Zalbevan.CDMS.Repository.Implementations.Presales
{
    public partial class EnquiryManagementRepository : IEnquiryManagementRepository
    {
        #region New Prospect

        /// <summary>
        /// Inserts a batch of prospects with usp_api_new_prospect_ins and returns one response per
        /// row of the first result table. If the procedure returns no rows, output keeps whatever
        /// value the caller passed in and the list is empty. The list must hold at least one item,
        /// because the header parameters are read from prospect[0]; an empty list throws
        /// ArgumentOutOfRangeException there.
        /// </summary>
        public List<M_NewProspectResponse> NewProspect(List<M_Prospect> prospect, ref int output)
        {
            var response = new List<M_NewProspectResponse>();
            var table = new DataTable();
            // These 26 columns are filled by position in Rows.Add below, so adding, removing or
            // moving a column here means changing the argument order in that call and the database
            // table type in step.
            table.Columns.AddRange(new DataColumn[] { new DataColumn("pre_enquiry_id", typeof(int)),
            new DataColumn("first_name", typeof(string)),new DataColumn("last_name", typeof(string)),new DataColumn("mobile_number", typeof(string)),
            new DataColumn("whatsapp_number", typeof(string)),new DataColumn("language_id", typeof(int)),new DataColumn("model_id", typeof(int)),
            new DataColumn("exp_delivery_date", typeof(DateTime)),new DataColumn("village_id", typeof(int)),new DataColumn("city", typeof(string)),
            new DataColumn("address", typeof(string)),new DataColumn("state", typeof(int)),new DataColumn("district", typeof(int)),
            new DataColumn("tehsil", typeof(int)),new DataColumn("post", typeof(int)),new DataColumn("block", typeof(int)),
            new DataColumn("pincode", typeof(string)),new DataColumn("followupdate", typeof(DateTime)),new DataColumn("employeeid", typeof(int)),
            new DataColumn("financemodeid", typeof(int)),new DataColumn("enquirydate", typeof(DateTime)),new DataColumn("aadhar_no", typeof(string)),
            new DataColumn("lat", typeof(string)),new DataColumn("lng", typeof(string)),new DataColumn("sync_id", typeof(long)),new DataColumn("lead_type", typeof(string))
            });

            foreach (var pro in prospect)
            {
                // Values map to columns by position only. For example, the eighth argument,
                // ExpDeliveryDate, lands in exp_delivery_date. If two arguments are swapped, a
                // type mismatch throws or the data silently lands in the wrong column.
                table.Rows.Add(pro.ProspectId, pro.FirstName, pro.LastName, pro.MobileNumber, pro.WhatsAppNumber, pro.LanguageId, pro.ModelId, pro.ExpDeliveryDate,
                    pro.VillageId, pro.City, pro.Address, pro.State, pro.District, pro.Tehsil, pro.Post, pro.Block, pro.Pincode, pro.FollowUpDate,
                    pro.EmployeeId, pro.FinanceModeId, pro.EnquiryDate, pro.AadharNo, pro.Lat, pro.Lng, pro.SyncId, pro.LeadType);
            }

            // The user, branch, dealer and company ids of later items in the batch are ignored.
            // The whole batch is saved under the first item's ids.
            DbParam[] Param = new DbParam[5];
            Param[0] = new DbParam("@user_id", prospect[0].UserId, SqlDbType.Int);
            Param[1] = new DbParam("branch_id", prospect[0].BranchId, SqlDbType.Int);
            Param[2] = new DbParam("@dealer_id", prospect[0].DealerId, SqlDbType.Int);
            Param[3] = new DbParam("@company_id", prospect[0].CompanyId, SqlDbType.Int);
            Param[4] = new DbParam("@tbl_new_prospect", table, SqlDbType.Structured);

            // The code that follows expects a second result table holding the detail rows. It
            // reads set.Tables[1] for every mapped row, so the procedure must return that table
            // whenever result is positive.
            DataSet set = Db.GetDataSet("usp_api_new_prospect_ins", Param);

            if (set != null && set.Tables.Count > 0 && set.Tables[0].Rows.Count > 0)
            {
                // The code is read from the first row only. When it is zero or negative, the
                // method returns an empty list, and output still carries the code back to the
                // caller.
                output = Db.ToInteger(set.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    // img is reused as a scratch variable for three different file names: the
                    // response model image, the detail model image and the audio file.
                    string img = "";
                    string deviceKey = "";
                    foreach (DataRow dr in set.Tables[0].Rows)
                    {
                        var res = new M_NewProspectResponse();
                        res.PropId = Db.ToInteger(dr["PropId"]);
                        res.PhNum = Db.ToString(dr["mob_number"]);
                        res.WhatsappPhNum = Db.ToString(dr["whatsapp_number"]);
                        res.PropCode = Db.ToString(dr["PropCode"]);
                        res.status = Db.ToInteger(dr["status"]);
                        res.Message = Db.ToString(dr["message"]);
                        res.SMS = Db.ToString(dr["sms"]);
                        res.FirstName = Db.ToString(dr["first_name"]);
                        res.LastName = Db.ToString(dr["last_name"]);
                        res.IsNew = Db.ToInteger(dr["is_new"]);
                        res.IsModified = Db.ToInteger(dr["is_modified"]);
                        res.SyncId = Db.ToLong(dr["sync_id"]);
                        res.Dealer = Db.ToString(dr["dealer_name"]);
                        // Stays empty unless a matching detail row is found further down.
                        res.SMGRPhNum = "";

                        res.SMS_TemplateId = Db.ToString(dr["sms_template_id"]);
                        img = Db.ToString(dr["model_image"]);
                        // An empty model_image falls back to the default image. Otherwise the file
                        // name is appended to the image base path, so "a.png" becomes
                        // ModelImageGetPath + "a.png".
                        res.Image = img != "" ? Common.Common.ModelImageGetPath + img : Common.Common.DefaultModelImage;
                        // The filter is built from the two numeric ids. For SyncId 1700 and PropId
                        // 42 it reads "sync_id = 1700 AND pre_enquiry_id=42". If several rows
                        // match, only the first is used. If none match, the response is added
                        // without SMGR phone or push message.
                        var row = set.Tables[1].Select("sync_id = " + res.SyncId + " AND pre_enquiry_id=" + res.PropId).FirstOrDefault();
                        if (row != null)
                        {
                            int dealer_id = 0, company_id = 0;
                            long syncid = 0;
                            // The fully qualified name picks the Sync model, which has the same
                            // class name as the Presales M_Prospect that the method takes as
                            // input.
                            Zalbevan.CDMS.BusinessModel.Sync.M_Prospect pros = new Zalbevan.CDMS.BusinessModel.Sync.M_Prospect();
                            dealer_id = Db.ToInteger(row["adm_dealer_id"]);
                            company_id = Db.ToInteger(row["adm_company_id"]);

                            // The notification id comes from the detail row, so it travels with
                            // the push payload.
                            pros.NotificationId = Db.ToInteger(row["notify_id"]);
                            pros.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                            syncid = Db.ToLong(row["sync_id"]);
                            pros.ProspectCode = Db.ToString(row["enquiry_no"]);
                            pros.CustomerName = Db.ToString(row["customer_name"]);
                            pros.FatherName = Db.ToString(row["fathername"]);
                            pros.Mobile = Db.ToString(row["mob_number"]);
                            pros.Status = Db.ToString(row["current_status"]);
                            pros.VillageId = Db.ToInteger(row["village_id"]);
                            pros.TehsilId = Db.ToInteger(row["tehsil_id"]);
                            pros.DistrictId = Db.ToInteger(row["district_id"]);
                            pros.BlockId = Db.ToInteger(row["block_id"]);
                            pros.PostId = Db.ToInteger(row["post_id"]);
                            pros.Village = Db.ToString(row["village"]);
                            pros.City = Db.ToString(row["city"]);
                            pros.Tehsil = Db.ToString(row["tehsil"]);
                            pros.Block = Db.ToString(row["block"]);
                            pros.Post = Db.ToString(row["post"]);
                            pros.Address = Db.ToString(row["address1"]);
                            pros.Pincode = Db.ToString(row["pincode"]);
                            // Dates are copied as strings through Db.ToString, not as DateTime
                            // values.
                            pros.ProspectDate = Db.ToString(row["enquiry_date"]);
                            pros.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                            pros.ModelName = Db.ToString(row["model_name"]);
                            img = Db.ToString(row["model_image"]);
                            pros.ModelImage = img != "" ? Zalbevan.CDMS.Common.Common.ModelImageGetPath + img : Zalbevan.CDMS.Common.Common.DefaultModelImage;
                            pros.IsAssigned = Db.ToString(row["is_assigned"]);
                            pros.AssignedBy = Db.ToString(row["assigned_by"]);
                            pros.SalesmanId = Db.ToInteger(row["salesman_id"]);
                            pros.SalesmanName = Db.ToString(row["salesman_name"]);
                            pros.ModelId = Db.ToInteger(row["mst_model_id"]);
                            pros.LanguageId = Db.ToInteger(row["mst_language_id"]);

                            pros.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                            pros.CurrentStage = Db.ToString(row["current_stage"]);
                            pros.AadharNumber = Db.ToString(row["aadhar_number"]);
                            pros.FollowupDate = Db.ToString(row["next_visit_date"]);
                            pros.FollowupFlag = Db.ToInteger(row["followup_flag"]);

                            img = Db.ToString(row["file_name"]);
                            // The audio file path is made by putting the company id into
                            // placeholder {0} and the dealer id into {1} of NPCCRetPath, then
                            // appending the file name. An empty file name gives an empty path, not
                            // a default.
                            pros.AudioFile = img != "" ? (string.Format(Common.Common.NPCCRetPath, company_id, dealer_id) + img) : "";

                            pros.CCStatus = Db.ToString(row["call_center_status"]);
                            pros.CCDate = Db.ToString(row["agent_contact_date"]);
                            pros.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                            pros.CCAddInfo = Db.ToString(row["remarks"]);
                            pros.CCRejectReason = Db.ToString(row["reject_reason"]);

                            // Fields for later stages (payment, sales order, installation,
                            // exchange, allotment, delivery challan, invoice) are set to empty
                            // strings here, not left at their defaults, because this path has no
                            // data for them.
                            pros.PaymentModeName = "";
                            pros.FinanceModeName = "";
                            pros.SalesOrderCode = "";
                            pros.SalesOrderTime = "";
                            pros.SaleOrderPaymentDate = "";
                            pros.SaleOrderFinanaceSchemeName = "";
                            pros.SaleOrderFinanaceLocation = "";
                            pros.InstallDate = "";
                            pros.InstallerName = "";
                            pros.ExchangeBrandName = "";
                            pros.ExchangeModelName = "";
                            pros.IsTradePlate = "";
                            pros.AllotmentCode = "";
                            pros.AllotmentTime = "";
                            pros.DeliveryChallanCode = "";
                            pros.DeliveryChallanTime = "";
                            pros.InvoiceCode = "";
                            pros.InvoiceTime = "";
                            pros.AllotmentTractorChasisNo = "";
                            pros.AllotmentTractorEngineNo = "";
                            pros.AllotmentTractorColour = "";
                            pros.AllotmentTractorModel = "";
                            // LeadType is taken as the numeric lead source id from the detail row,
                            // not from the string lead_type sent in the input table.
                            pros.LeadType = Db.ToInteger(row["cc_lead_source_id"]);
                            pros.LeadTypeName = Db.ToString(row["lead_type_name"]);

                            // SMGR phone is copied only when the detail row's ids agree with the
                            // response row's ids.
                            if (res.SyncId == syncid && res.PropId == pros.ProspectId)
                            {
                                res.SMGRPhNum = Db.ToString(row["smgr_phone"]);
                            }
                            deviceKey = Db.ToString(row["device_key"]);

                            // A push message is attached only when the detail row has a non-empty
                            // device key. Info is filled only in this case, so pros.Info stays
                            // unset for rows without a device key.
                            if (deviceKey != string.Empty)
                            {
                                M_PushMessage pushmsg = new M_PushMessage();
                                pros.Info = Db.ToString(row["message"]);
                                pushmsg.devicekey = deviceKey;
                                pushmsg.Type = Db.ToInteger(row["nc_type"]);
                                pushmsg.Details = pros;
                                res.PushMessage = pushmsg;
                            }
                        }
                        // Each result row is added whether or not a detail row matched, so the
                        // response count equals the row count of the first result table.
                        response.Add(res);
                    }
                }
            }
            return response;
        }
      
        /// <summary>
        /// Like NewProspect, but it also sends variant, exchange vehicle, customer type, company
        /// contact, follow-up and GSTIN fields, fleet details as a second table parameter, and an
        /// is_web flag. It records customer consent per response row. An insert failure is logged
        /// and rethrown. A consent failure for a row is logged, and that row is still returned.
        /// </summary>
        public List<M_NewProspectResponse> NewProspectConsentImage(List<M_Prospect> prospect, ref int output)
        {
            var response = new List<M_NewProspectResponse>();
            // Replaced with a one-item list holding the prospect id each time a consent is sent.
            var followupRuleMasterId = new List<string>();

            var table = new DataTable();
            // 47 columns whose order must match the Rows.Add call below. The input's VariantId is
            // stored in the material_id column.
            table.Columns.AddRange(new DataColumn[] { new DataColumn("pre_enquiry_id", typeof(int)),
            new DataColumn("first_name", typeof(string)),new DataColumn("last_name", typeof(string)),new DataColumn("mobile_number", typeof(string)),
            new DataColumn("whatsapp_number", typeof(string)),new DataColumn("language_id", typeof(int)),new DataColumn("model_id", typeof(int)),new DataColumn("material_id", typeof(int)),
            new DataColumn("exp_delivery_date", typeof(DateTime)),new DataColumn("village_id", typeof(int)),new DataColumn("city", typeof(string)),
            new DataColumn("address", typeof(string)),new DataColumn("state", typeof(int)),new DataColumn("district", typeof(int)),
            new DataColumn("tehsil", typeof(int)),new DataColumn("post", typeof(int)),new DataColumn("block", typeof(int)),
            new DataColumn("pincode", typeof(string)),new DataColumn("followupdate", typeof(DateTime)),new DataColumn("employeeid", typeof(int)),
            new DataColumn("financemodeid", typeof(int)),new DataColumn("enquirydate", typeof(DateTime)),new DataColumn("aadhar_no", typeof(string)),
            new DataColumn("lat", typeof(string)),new DataColumn("lng", typeof(string)),new DataColumn("sync_id", typeof(long)),
            new DataColumn("lead_type", typeof(string)),new DataColumn("consent_image", typeof(string)),
            new DataColumn("exchange_vehicle_Model_id", typeof(int)),new DataColumn("exchange_vehicle_modelVariant_id", typeof(int)),new DataColumn("exchange_amount", typeof(string)),new DataColumn("exchange_model_year", typeof(string)),
            new DataColumn("sale_type_id", typeof(int)),
			new DataColumn("vehicle_color_id", typeof(int)),
			new DataColumn("quantity", typeof(int)),
			new DataColumn("mst_customer_type_id", typeof(int)),
			new DataColumn("company_name", typeof(string)),
			new DataColumn("contact_name", typeof(string)),
			new DataColumn("title_id", typeof(int)),
			new DataColumn("pan_card_number", typeof(string)),
			new DataColumn("email", typeof(string)),
			new DataColumn("telephone", typeof(string)),
			new DataColumn("customer_photo", typeof(string)),
            new DataColumn("action_id", typeof(int)),
			new DataColumn("purpose_id", typeof(int)),
			new DataColumn("follow_up_remark", typeof(string)),
            new DataColumn("GSTIN", typeof(string))
            }); ;

            // Fleet rows carry their prospect's ProspectId so the procedure can link them to rows
            // of the prospect table. The link works only if ProspectId is distinct within the
            // batch.
            var tblFleetDetails = new DataTable();
            tblFleetDetails.Columns.AddRange(new DataColumn[] {
                 new DataColumn("pre_enquiry_id", typeof(int)), new DataColumn("fleet_make", typeof(string)),
                 new DataColumn("fleet_model", typeof(string)), new DataColumn("fleet_quantity", typeof(int)),
                 new DataColumn("fleet_id", typeof(int))
                            });

            foreach (var pro in prospect)
            {
                // Argument order matches the 47 columns above. exchangedTractorModelID fills
                // exchange_vehicle_modelVariant_id, and VehicleQuantity fills quantity.
                table.Rows.Add(pro.ProspectId, pro.FirstName, pro.LastName, pro.MobileNumber, pro.WhatsAppNumber, pro.LanguageId, pro.ModelId, pro.VariantId, pro.ExpDeliveryDate,
                    pro.VillageId, pro.City, pro.Address, pro.State, pro.District, pro.Tehsil, pro.Post, pro.Block, pro.Pincode, pro.FollowUpDate,
                    pro.EmployeeId, pro.FinanceModeId, pro.EnquiryDate, pro.AadharNo, pro.Lat, pro.Lng, pro.SyncId, pro.LeadType,
                    pro.ConsentImage, pro.ExchangeModelId, pro.exchangedTractorModelID, pro.ExchangeAmount, pro.ExchangeModelYear, pro.SaleType,
                    pro.Vehicle_Color_Id, pro.VehicleQuantity, pro.Customer_Type, pro.CompanyName, pro.ContactName, pro.Title, pro.PanCardNumber,
                    pro.Email, pro.Telephone, pro.CustomerPhoto,pro.FollowUpActionId,pro.FollowUpPurposeId, pro.FollowupRemark,pro.GSTIN);
                // A prospect with null FleetDetails adds no fleet rows. If no prospect has any, an
                // empty fleet table is still sent.
                if (pro.FleetDetails != null) {
                    foreach (var fleet in pro.FleetDetails) {
                        tblFleetDetails.Rows.Add(pro.ProspectId, fleet.FleetMake, fleet.FleetModel, fleet.FleetQuantity, fleet.FleetId);
                          }
                   }
                            
            }


            // As in NewProspect, the header ids and is_web come from the first prospect, so the
            // list must be non-empty.
            DbParam[] Param = new DbParam[7];
            Param[0] = new DbParam("@user_id", prospect[0].UserId, SqlDbType.Int);
            Param[1] = new DbParam("@branch_id", prospect[0].BranchId, SqlDbType.Int);
            Param[2] = new DbParam("@dealer_id", prospect[0].DealerId, SqlDbType.Int);
            Param[3] = new DbParam("@company_id", prospect[0].CompanyId, SqlDbType.Int);
            Param[4] = new DbParam("@tbl_new_prospect", table, SqlDbType.Structured);
            Param[5] = new DbParam("@FleetDetails", tblFleetDetails, SqlDbType.Structured);
            Param[6] = new DbParam("@is_web", prospect[0].is_web, SqlDbType.VarChar);

            DataSet set;
            // throw; rethrows after logging and keeps the original stack trace. The caller sees
            // the database exception, and output is not changed.
            try
            {
                set = Db.GetDataSet("usp_api_new_prospect_ins_consent", Param);
            }
            catch (Exception ex)
            {
                log.Error("Error while inserting new prospect (usp_api_new_prospect_ins_consent)", ex);
                throw;
            }

            if (set != null && set.Tables.Count > 0 && set.Tables[0].Rows.Count > 0)
            {
                // Same rule as NewProspect: the first row's result code decides whether any rows
                // are mapped.
                output = Db.ToInteger(set.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {
                    foreach (DataRow dr in set.Tables[0].Rows)
                    {
                        // The Image logic matches NewProspect: an empty model_image gives the
                        // default image, otherwise the file name is appended to the base path.
                        var res = new M_NewProspectResponse
                        {
                            PropId = Db.ToInteger(dr["PropId"]),
                            PhNum = Db.ToString(dr["mob_number"]),
                            WhatsappPhNum = Db.ToString(dr["whatsapp_number"]),
                            PropCode = Db.ToString(dr["PropCode"]),
                            status = Db.ToInteger(dr["status"]),
                            Message = Db.ToString(dr["message"]),
                            SMS = Db.ToString(dr["sms"]),
                            FirstName = Db.ToString(dr["first_name"]),
                            LastName = Db.ToString(dr["last_name"]),
                            IsNew = Db.ToInteger(dr["is_new"]),
                            IsModified = Db.ToInteger(dr["is_modified"]),
                            SyncId = Db.ToLong(dr["sync_id"]),
                            Dealer = Db.ToString(dr["dealer_name"]),
                            SMGRPhNum = "",
                            SMS_TemplateId = Db.ToString(dr["sms_template_id"]),
                            Image = Db.ToString(dr["model_image"]) != "" ? Common.Common.ModelImageGetPath + Db.ToString(dr["model_image"]) : Common.Common.DefaultModelImage

                        };

                        // The same id match as NewProspect, built with string.Format. For SyncId
                        // 1700 and PropId 42 the filter is "sync_id = 1700 AND pre_enquiry_id=42".
                        var row = set.Tables[1].Select(string.Format("sync_id = {0} AND pre_enquiry_id={1}", res.SyncId, res.PropId)).FirstOrDefault();
                        if (row != null)
                        {
                            // Only identity, address, model and lead fields are filled here. The
                            // consent fields are added below from the consent procedure's result.
                            var pros = new Zalbevan.CDMS.BusinessModel.Sync.M_Prospect
                            {
                                ProspectId = Db.ToInteger(row["pre_enquiry_id"]),
                                ProspectCode = Db.ToString(row["enquiry_no"]),
                                CustomerName = Db.ToString(row["customer_name"]),
                                FatherName = Db.ToString(row["fathername"]),
                                Mobile = Db.ToString(row["mob_number"]),
                                Address = Db.ToString(row["address1"]),
                                Pincode = Db.ToString(row["pincode"]),
                                VillageId = Db.ToInteger(row["village_id"]),
                                DistrictId = Db.ToInteger(row["district_id"]),
                                TehsilId = Db.ToInteger(row["tehsil_id"]),
                                BlockId = Db.ToInteger(row["block_id"]),
                                PostId = Db.ToInteger(row["post_id"]),
                                ModelId = Db.ToInteger(row["mst_model_id"]),
                                VariantId = Db.ToInteger(row["mst_material_id"]),
                                LanguageId = Db.ToInteger(row["mst_language_id"]),
                                WhatsappNumber = Db.ToString(row["whatsapp_number"]),
                                AadharNumber = Db.ToString(row["aadhar_number"]),
                                LeadType = Db.ToInteger(row["cc_lead_source_id"]),
                                LeadTypeName = Db.ToString(row["lead_type_name"]),
                                ModelName = Db.ToString(row["model_name"]),
                                ModelImage = Db.ToString(row["model_image"]) != "" ? Zalbevan.CDMS.Common.Common.ModelImageGetPath + Db.ToString(row["model_image"]) : Zalbevan.CDMS.Common.Common.DefaultModelImage
                            };

                            // Each row's consent step has its own try, so a failure for one
                            // prospect is logged and the loop goes on to the next row.
                            try
                            {
                                DbParam[] param = new DbParam[3];


                                // The mobile number comes from the response row, not from the
                                // input prospect.
                                param[0] = new DbParam("@PhNum", res.PhNum, SqlDbType.VarChar);
                                // The consent image sent here comes from the prospect in the batch
                                // with the same sync id as this response row.
                                param[1] = new DbParam("@consent_image", prospect.First(p => p.SyncId == res.SyncId).ConsentImage, SqlDbType.VarChar);
                                // customer_id is read from the detail row, so the consent is
                                // stored against the customer the insert procedure linked to this
                                // prospect.
                                param[2] = new DbParam("@custId", Db.ToInteger(row["customer_id"]), SqlDbType.Int);

                                // The procedure's first table is expected to hold isconsent and
                                // consent_image. Any exception from reading it, including a
                                // missing table or a failed First lookup above, ends up in the
                                // catch below.
                                var customerRes = Db.GetDataSet("usp_customer_consent_table", param);
                                if (customerRes.Tables[0].Rows.Count > 0)
                                {
                                    pros.Is_Consent = customerRes.Tables[0].Rows[0]["isconsent"].ToString();

                                    // An empty stored consent image stays empty. A non-empty name
                                    // is prefixed with PresaleConsentImage_Path.
                                    pros.Consent_Image = string.IsNullOrEmpty(customerRes.Tables[0].Rows[0]["consent_image"].ToString()) ? "" : Common.Common.PresaleConsentImage_Path + customerRes.Tables[0].Rows[0]["consent_image"].ToString();
                                    // Only emptiness is checked, so any non-empty isconsent value
                                    // sends the consent message, labelled "New Prospect Lead", for
                                    // this single prospect id.
                                    if (!String.IsNullOrEmpty(pros.Is_Consent))
                                    {
                                        followupRuleMasterId = new List<string> { res.PropId.ToString() };
                                        SendConsent(followupRuleMasterId, "New Prospect Lead");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Error in New Prospect Lead consent check", ex);
                            }
                        }

                        // The response row is added after the consent step, whether that step
                        // succeeded, failed or was skipped for want of a detail row.
                        response.Add(res);
                    }
                }
            }
            return response;
        }
       
        /// <summary>
        /// Returns the lead sources listed for the fixed role "MobileLeadMasters". The items come
        /// from the first result table, and the result code comes from the first row of the second
        /// table.
        /// </summary>
        public List<M_LeadSource> NewLeadMasters(ref int output){
            var lst = new List<M_LeadSource>();
            DbParam[] Param = new DbParam[1];
            Param[0] = new DbParam("@user_role", "MobileLeadMasters", SqlDbType.VarChar);
            DataSet set = Db.GetDataSet("usp_cc_get_all_lead_source", Param);
            if (set != null && set.Tables.Count > 0 && set.Tables[0].Rows.Count > 0)
            {
                // The first table is checked for rows, but the result code is read from
                // set.Tables[1], so the procedure must return a second table with at least one
                // row.
                output = Db.ToInteger(set.Tables[1].Rows[0]["result"]);

                // When the code is zero or negative, the method returns an empty list even if the
                // first table has rows.
                if (output > 0)
                {
                    foreach (DataRow dr in set.Tables[0].Rows)
                    {
                        var m = new M_LeadSource();
                        m.Id = Db.ToInteger(dr["id"]);
                        m.code = Db.ToInteger(dr["code"]);
                        m.name = Db.ToString(dr["name"]);
                        lst.Add(m);
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// Saves one prospect file name for the given prospect, dealer, company, user and branch.
        /// It returns the value of Db.Insert for usp_api_prospect_file_ins.
        /// </summary>
        public int SaveProspectAttachment(M_ProspectAttachment prospect)
        {
            DbParam[] para = new DbParam[6];
            para[0] = new DbParam("@prospect_id", prospect.ProspectId, SqlDbType.Int);
            para[1] = new DbParam("@dealer_id", prospect.DealerId, SqlDbType.Int);
            para[2] = new DbParam("@company_id", prospect.CompanyId, SqlDbType.Int);
            para[3] = new DbParam("@user_id", prospect.UserId, SqlDbType.Int);
            para[4] = new DbParam("@branch_id", prospect.BranchId, SqlDbType.Int);
            para[5] = new DbParam("@file_name", prospect.FileName, SqlDbType.VarChar);
            return Db.Insert("usp_api_prospect_file_ins", para, true);
        }
        /// <summary>
        /// Saves the employee photo file name for a user. The dealer and company go to the
        /// adm_-prefixed parameters that usp_api_employee_photo_ins_upd expects.
        /// </summary>
        public int SaveEmployeePhoto(M_EmployeePhotoRequest request)
        {
            DbParam[] para = new DbParam[4];
            para[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            para[1] = new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int);
            para[2] = new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int);
            para[3] = new DbParam("@file_name", request.FileName, SqlDbType.VarChar);
            return Db.Insert("usp_api_employee_photo_ins_upd", para, true);
        }
        #endregion

        #region Save End Result
        /// <summary>
        /// Saves a batch of enquiry end results with usp_api_end_result_ins and returns one status
        /// per result row. Unset dates are replaced with fallbacks before sending. Push details are
        /// attached only to rows that succeeded and have a device key.
        /// </summary>
        public List<M_EndResultResponse> SaveEndResult(List<M_EndResult> endresult, ref int output)
        {
            var response = new List<M_EndResultResponse>();
            var table = new DataTable();
            table.Columns.AddRange(new DataColumn[] { new DataColumn("enquiry_id", typeof(int)),
            new DataColumn("decision_id", typeof(int)),new DataColumn("model_id", typeof(int)),new DataColumn("manfacturer_id", typeof(int)),new DataColumn("chasis_number", typeof(string)),new DataColumn("purchase_date", typeof(DateTime)),
            new DataColumn("close_date", typeof(DateTime)),new DataColumn("reason_id", typeof(int)),new DataColumn("reason1_id", typeof(int)),new DataColumn("reason2_id", typeof(int)),
            new DataColumn("remarks", typeof(string))
            });

            foreach (var end in endresult)
            {
                // The fallback purchase date comes from parsing Common.MinDate with the
                // FullDateIndia format. If the parse fails, TryParseExact leaves sdate at
                // DateTime.MinValue. The value is the same on every loop pass.
                DateTime sdate = DateTime.MinValue;
                DateTime.TryParseExact(Common.Common.MinDate, new string[] { Common.Common.FullDateIndia }, CultureInfo.InvariantCulture, DateTimeStyles.None, out sdate);

                // An unset (MinValue) PurchaseDate becomes sdate, and an unset CloseDate becomes
                // the current local time. So a result with no dates is sent with the configured
                // minimum purchase date and a close date of now.
                table.Rows.Add(end.EnquiryId, end.DecisionId, end.ModelId, end.ManfacturerId, end.ChasisNumber,
                    end.PurchaseDate == System.DateTime.MinValue ? sdate : end.PurchaseDate,
                    end.CloseDate == System.DateTime.MinValue ? System.DateTime.Now : end.CloseDate, end.ReasonId, end.Reason1Id, end.Reason2Id, end.Remarks);
            }

            // Header ids come from the first end result, so the list must be non-empty, and later
            // items' ids are ignored.
            DbParam[] Param = new DbParam[5];
            Param[0] = new DbParam("@user_id", endresult[0].UserId, SqlDbType.Int);
            Param[1] = new DbParam("branch_id", endresult[0].BranchId, SqlDbType.Int);
            Param[2] = new DbParam("@dealer_id", endresult[0].DealerId, SqlDbType.Int);
            Param[3] = new DbParam("@company_id", endresult[0].CompanyId, SqlDbType.Int);
            Param[4] = new DbParam("@tbl_end_result", table, SqlDbType.Structured);


            DataSet set = Db.GetDataSet("usp_api_end_result_ins", Param);

            if (set != null && set.Tables.Count > 0 && set.Tables[0].Rows.Count > 0)
            {
                // The first row's result code decides whether any rows are mapped, as in the
                // prospect methods.
                output = Db.ToInteger(set.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {
                    foreach (DataRow dr in set.Tables[0].Rows)
                    {
                        var res = new M_EndResultResponse();
                        res.EnquiryId = Db.ToInteger(dr["EnquiryId"]);
                        res.status = Db.ToInteger(dr["status"]);
                        res.Message = Db.ToString(dr["message"]);
                        res.Notify = "";
                        // Push details are filled only for status 1 with a device key. Other rows
                        // keep an empty Notify and get no push fields from this method. The writes
                        // below go into res.PushMessage, so M_EndResultResponse must already hold
                        // an instance there.
                        if (res.status == 1 && Db.ToString(dr["device_key"]) != string.Empty)
                        {
                            var msg = new M_EndResult_PushMessage();
                            msg.EnquiryId = res.EnquiryId;
                            msg.Info = Db.ToString(dr["nc_content"]);
                            msg.NotificationId = Db.ToInteger(dr["notify_id"]);
                            // Type and device key are set on the outer push message, while the
                            // enquiry id, content and notification id go into the inner Details
                            // object.
                            res.PushMessage.Type = Db.ToInteger(dr["nc_type"]);
                            res.PushMessage.devicekey = Db.ToString(dr["device_key"]);
                            res.PushMessage.Details = msg;
                        }
                        response.Add(res);
                    }
                }
            }
            // The list is empty when the procedure returned no rows or a result code that is not
            // positive. Check output to tell those cases apart.
            return response;
        }
        #endregion
    }
}
