/*
 * Bulk-inserts prospects through a table-valued parameter and turns the returned rows into
 * responses, each with an optional push message built from a matching details row. It also posts
 * leads to an external lead API (VymoApi), caches that API's access token in the database, and
 * records each posted lead through CDMSEnquiry. GenerateLead and GenerateLeadV1 both call
 * GetVymoTokenMaster before posting, and it calls UpdateToken whenever it gets a new token. The
 * remaining methods pass a list of ids to usp_Get_MFSL_Consent_Records and then fetch SMS
 * templates or send consent SMS for the rows it returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Script.Serialization;
using System.Linq;
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Presales;
using Zalbevan.CDMS.BusinessModel.Vymo;

namespace Zalbevan.CDMS.Repository.Implementations.Presales
{
    public partial class EnquiryManagementRepository : IEnquiryManagementRepository
    {
        #region [NewProspect From FM]
        /// <summary>
        /// Saves a batch of prospects in one stored-procedure call and returns one response per row
        /// of the first result table. User, branch, dealer and company are read from prospect[0]
        /// alone, so the list must hold at least one item, and those values apply to every row.
        /// output is set only when the procedure returns rows. If it ends up zero or less, or no
        /// rows come back, the returned list is empty.
        /// </summary>
        public List<M_NewProspectResponse> NewProspectFM(List<M_Prospect> prospect, ref int output)
        {
            List<M_NewProspectResponse> response = new List<M_NewProspectResponse>();

            // The column order here defines the table-valued parameter that the procedure
            // receives. The values added in the loop below are positional, so a new column must be
            // added here and in the Rows.Add call at the same position.
            DataTable tbl = new DataTable();
            tbl.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("pre_enquiry_id", typeof(int)), 
                new DataColumn("first_name", typeof(string)),
                new DataColumn("last_name", typeof(string)),
                new DataColumn("mobile_number", typeof (string)),
                new DataColumn("whatsapp_number", typeof (string)), 
                new DataColumn("language_id", typeof (int)),
                new DataColumn("model_id", typeof (int)), 
                new DataColumn("exp_delivery_date", typeof (DateTime)),
                new DataColumn("village_id", typeof (int)), 
                new DataColumn("city", typeof (string)), 
                new DataColumn("address", typeof (string)),
                new DataColumn("state", typeof (int)),
                new DataColumn("district", typeof (int)), 
                new DataColumn("tehsil", typeof (int)),
                new DataColumn("post", typeof (int)), 
                new DataColumn("block", typeof (int)), 
                new DataColumn("pincode", typeof (string)),
                new DataColumn("followupdate", typeof (DateTime)),
                new DataColumn("employeeid", typeof (int)),
                new DataColumn("financemodeid", typeof (int)),
                new DataColumn("enquirydate", typeof (DateTime)),
                new DataColumn("aadhar_no", typeof (string)),
                new DataColumn("lat", typeof (string)),
                new DataColumn("lng", typeof (string)),
                new DataColumn("sync_id", typeof (Int64))
            });


            foreach (var p in prospect)
            {
                // Values are matched to columns by position: ProspectId fills pre_enquiry_id and
                // SyncId fills sync_id. These two values are later used to pair each result row
                // with its details row.
                tbl.Rows.Add(p.ProspectId, p.FirstName, p.LastName, p.MobileNumber, p.WhatsAppNumber, p.LanguageId, p.ModelId,
                    p.ExpDeliveryDate, p.VillageId, p.City, p.Address, p.State, p.District, p.Tehsil, p.Post, p.Block,
                    p.Pincode, p.FollowUpDate, p.EmployeeId, p.FinanceModeId, p.EnquiryDate, p.AadharNo, p.Lat, p.Lng, p.SyncId);
            }

            var paramArray = new DbParam[]
            {
                new DbParam("@user_id",prospect[0].UserId , SqlDbType.Int), 
                new DbParam("branch_id",prospect[0].BranchId , SqlDbType.Int),
                new DbParam("@dealer_id", prospect[0].DealerId , SqlDbType.Int), 
                new DbParam("@company_id", prospect[0].CompanyId , SqlDbType.Int), 
                new DbParam("@tbl_new_prospect", tbl, SqlDbType.Structured)
            };

            // The code reads two result tables. Table 0 holds one status row per prospect, with a
            // "result" column. Table 1 holds detail rows that are looked up by sync_id and
            // pre_enquiry_id.
            var ds = Db.GetDataSet("usp_api_new_prospect_ins_fm_new", paramArray);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row's result decides whether any responses are built. Rows after
                // the first are not checked individually.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    // These two locals are reused across rows and overwritten on each pass, so
                    // they never carry a value from one prospect to the next.
                    string image = "";
                    string deviceKey = "";
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        var item = new M_NewProspectResponse
                        {
                            PropId = Db.ToInteger(row["PropId"]),
                            PhNum = Db.ToString(row["mob_number"]),
                            WhatsappPhNum = Db.ToString(row["whatsapp_number"]),
                            PropCode = Db.ToString(row["PropCode"]),
                            status = Db.ToInteger(row["status"]),
                            Message = Db.ToString(row["message"]),
                            SMS = Db.ToString(row["sms"]),
                            FirstName = Db.ToString(row["first_name"]),
                            LastName = Db.ToString(row["last_name"]),
                            IsNew = Db.ToInteger(row["is_new"]),
                            IsModified = Db.ToInteger(row["is_modified"]),
                            SyncId = Db.ToLong(row["sync_id"]),

                            Dealer = Db.ToString(row["dealer_name"]),
                            SMGRPhNum="",
                             
                        };
                        image = Db.ToString(row["model_image"]);
                        // If model_image is "m1.png", Image becomes ModelImageGetPath followed by
                        // "m1.png". If model_image is empty, DefaultModelImage is used.
                        item.Image = image != "" ? Common.Common.ModelImageGetPath + image : Common.Common.DefaultModelImage;

                        // The filter is built as text. For example, SyncId 9001 and PropId 42 give
                        // "sync_id = 9001 AND pre_enquiry_id=42". Only the first match is used.
                        // When no row matches, the response has no push message and SMGRPhNum
                        // stays empty.
                        var detailsRow = ds.Tables[1].Select("sync_id = " + item.SyncId + " AND pre_enquiry_id=" + item.PropId).FirstOrDefault();
                        if (detailsRow != null)
                        {
                            var dealerId = 0;
                            var companyId = 0;
                            long syncId = 0;
                            // This is the Sync M_Prospect type, which is not the Presales
                            // M_Prospect used for input. It becomes the payload of the push
                            // message.
                            var record = new Zalbevan.CDMS.BusinessModel.Sync.M_Prospect();
                            dealerId = Db.ToInteger(detailsRow["adm_dealer_id"]);
                            companyId = Db.ToInteger(detailsRow["adm_company_id"]);

                            record.NotificationId = Db.ToInteger(detailsRow["notify_id"]);
                            record.ProspectId = Db.ToInteger(detailsRow["pre_enquiry_id"]);
                            syncId = Db.ToLong(detailsRow["sync_id"]);
                            record.ProspectCode = Db.ToString(detailsRow["enquiry_no"]);
                            record.CustomerName = Db.ToString(detailsRow["customer_name"]);
                            record.FatherName = Db.ToString(detailsRow["fathername"]);
                            record.Mobile = Db.ToString(detailsRow["mob_number"]);
                            record.Status = Db.ToString(detailsRow["current_status"]);
                            record.VillageId = Db.ToInteger(detailsRow["village_id"]);
                            record.TehsilId = Db.ToInteger(detailsRow["tehsil_id"]);
                            record.DistrictId = Db.ToInteger(detailsRow["district_id"]);
                            record.BlockId = Db.ToInteger(detailsRow["block_id"]);
                            record.PostId = Db.ToInteger(detailsRow["post_id"]);
                            record.Village = Db.ToString(detailsRow["village"]);
                            record.City = Db.ToString(detailsRow["city"]);
                            record.Tehsil = Db.ToString(detailsRow["tehsil"]);
                            record.Block = Db.ToString(detailsRow["block"]);
                            record.Post = Db.ToString(detailsRow["post"]);
                            record.Address = Db.ToString(detailsRow["address1"]);
                            record.Pincode = Db.ToString(detailsRow["pincode"]);
                            record.ProspectDate = Db.ToString(detailsRow["enquiry_date"]);
                            record.ExpDeliveryDate = Db.ToString(detailsRow["exp_delivery_date"]);
                            record.ModelName = Db.ToString(detailsRow["model_name"]);
                            image = Db.ToString(detailsRow["model_image"]);
                            record.ModelImage = image != "" ? Common.Common.ModelImageGetPath + image : Common.Common.DefaultModelImage;
                            record.IsAssigned = Db.ToString(detailsRow["is_assigned"]);
                            record.AssignedBy = Db.ToString(detailsRow["assigned_by"]);
                            record.SalesmanId = Db.ToInteger(detailsRow["salesman_id"]);
                            record.SalesmanName = Db.ToString(detailsRow["salesman_name"]);
                            record.ModelId = Db.ToInteger(detailsRow["mst_model_id"]);
                            record.LanguageId = Db.ToInteger(detailsRow["mst_language_id"]);
                            record.WhatsappNumber = Db.ToString(detailsRow["whatsapp_number"]);
                            record.CurrentStage = Db.ToString(detailsRow["current_stage"]);
                            record.AadharNumber = Db.ToString(detailsRow["aadhar_number"]);
                            record.FollowupDate = Db.ToString(detailsRow["next_visit_date"]);
                            record.FollowupFlag = Db.ToInteger(detailsRow["followup_flag"]);
                            image = Db.ToString(detailsRow["file_name"]);
                            // The audio URL is NPCCRetPath formatted with companyId as {0} and
                            // dealerId as {1}, followed by the file name. If file_name is empty,
                            // AudioFile is an empty string.
                            record.AudioFile = image != "" ? String.Format(Common.Common.NPCCRetPath, companyId, dealerId) + image : "";
                            record.CCStatus = Db.ToString(detailsRow["call_center_status"]);
                            record.CCDate = Db.ToString(detailsRow["agent_contact_date"]);
                            record.CCIsAddInfoReq = Db.ToString(detailsRow["is_further_information"]);
                            record.CCAddInfo = Db.ToString(detailsRow["remarks"]);
                            record.CCRejectReason = Db.ToString(detailsRow["reject_reason"]);
                            // The details row has no sale-order, allotment, delivery or invoice
                            // columns, so these fields are set to empty strings instead of being
                            // left unassigned.
                            record.PaymentModeName = "";
                            record.FinanceModeName = "";
                            record.SalesOrderCode = "";
                            record.SalesOrderTime = "";
                            record.SaleOrderPaymentDate = "";
                            record.SaleOrderFinanaceSchemeName = "";
                            record.SaleOrderFinanaceLocation = "";
                            record.InstallDate = "";
                            record.InstallerName = "";
                            record.ExchangeBrandName = "";
                            record.ExchangeModelName = "";
                            record.IsTradePlate = "";
                            record.AllotmentCode = "";
                            record.AllotmentTime = "";
                            record.DeliveryChallanCode = "";
                            record.DeliveryChallanTime = "";
                            record.InvoiceCode = "";
                            record.InvoiceTime = "";
                            record.AllotmentTractorChasisNo = "";
                            record.AllotmentTractorEngineNo = "";
                            record.AllotmentTractorColour = "";
                            record.AllotmentTractorModel = "";


                            // The details row was selected by these same two keys, so this check
                            // repeats the filter. When it does not hold, SMGRPhNum keeps the empty
                            // string set at construction.
                            if (item.SyncId == syncId && item.PropId == record.ProspectId)
                            {
                                item.SMGRPhNum = Db.ToString(detailsRow["smgr_phone"]);
                            }

                            // A push message is attached only when the details row carries a
                            // non-empty device key. record.Info is filled only in that case.
                            deviceKey = Db.ToString(detailsRow["device_key"]);
                            if (deviceKey != string.Empty)
                            {
                                M_PushMessage msg = new M_PushMessage();
                                record.Info = Db.ToString(detailsRow["message"]);


                                msg.devicekey = deviceKey;
                                msg.Type = Db.ToInteger(detailsRow["nc_type"]);
                                msg.Details = record;

                                item.PushMessage = msg;
                            }
                        }

                        response.Add(item);

                    }
                }
            }

            return response;
        }
        #endregion

        /// <summary>
        /// Stores a lead outcome by mapping each VymoLead property to a parameter of usp_Vymo_lead,
        /// and returns whatever Db.Insert reports. enquiry_id is sent as BigInt and every other
        /// value as VarChar. GenerateLead, GenerateLeadV1 and SendMSFL all call this method.
        /// </summary>
        public int CDMSEnquiry(VymoLead obj)
        {
            var paramArray = new DbParam[]
            {
                new DbParam("@vymo_lead_id",obj.vymo_lead_id , SqlDbType.VarChar),
                new DbParam("@status",obj.status , SqlDbType.VarChar),
                new DbParam("@status_date",obj.status_date , SqlDbType.VarChar),
                new DbParam("@executive_name",obj.executive_name , SqlDbType.VarChar),
                new DbParam("@executive_sap_code",obj.executive_sap_code , SqlDbType.VarChar),
                new DbParam("@enquiry_id",obj.enquiry_id , SqlDbType.BigInt),
                new DbParam("@field1",obj.field1 , SqlDbType.VarChar),
                new DbParam("@field2",obj.field2 , SqlDbType.VarChar),
                new DbParam("@field3",obj.field3 , SqlDbType.VarChar)
            };

            var status = Db.Insert("usp_Vymo_lead", paramArray, true);

            return status;
        }

        /// <summary>
        /// Returns the access token for the lead API. It uses the stored token unless the table
        /// flags it as expired or has no row at all. In either of those cases it requests a new
        /// token and saves it with UpdateToken. On an expired token whose renewal fails, Token is
        /// set to "". When there is no stored row and the request fails, Token keeps the value from
        /// construction.
        /// </summary>
        public VymoHeader GetVymoTokenMaster()
        {
            bool requestError = false;
            String requestErrorText = string.Empty;
            var objVymoHeader = new VymoHeader();

            var ds = new DataSet();
            var paramArray = new DbParam[]
            {
            };

            ds = Db.GetDataSet("usp_vymo_token_details", paramArray);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];

                objVymoHeader.Token = Db.ToString(row["Token"]);
                objVymoHeader.IsTokenExpired = Db.ToString(row["IsTokenExpired"]);

                // Only the exact string "Y" triggers a renewal. Any other value, such as "N",
                // returns the stored token without calling the API.
                if (objVymoHeader.IsTokenExpired == "Y")
                {
                    //Generate new token
                    string response = VymoApi.VymoApiGenerteToken(ref requestError, ref requestErrorText); ;

                    if (requestError == false)
                    {
                        // The new access_token is both returned and written back through
                        // UpdateToken. Later calls then read it from the table instead of
                        // requesting another one.
                        VymoToken objVymoToken = JsonConvert.DeserializeObject<VymoToken>(response);
                        objVymoHeader.Token = objVymoToken.access_token;
                        UpdateToken(objVymoToken.access_token);
                    }
                    else
                    {
                        objVymoHeader.Token = "";
                    }
                }
            }
            else
            {
                string response = VymoApi.VymoApiGenerteToken(ref requestError, ref requestErrorText);

                if (requestError == false)
                {
                    VymoToken objVymoToken = JsonConvert.DeserializeObject<VymoToken>(response);
                    objVymoHeader.Token = objVymoToken.access_token;
                    UpdateToken(objVymoToken.access_token);
                }
            }
            return objVymoHeader;
        }

        /// <summary>
        /// Posts a single enquiry to the lead API. First it loads the customer name, mobile number
        /// and the dealer and model ids for the external API from usp_get_vymo_lead. Returns 1 when
        /// the API reports no request error, -1 on an exception and 0 otherwise, including when no
        /// data row is found. Every attempt that reaches the try block is written to
        /// usp_save_MMFSL_Log.
        /// </summary>
        public int GenerateLead(VymoLead objrequest)
        {
            int response = 0;
            LeadRequest objLeadRequest = new LeadRequest();
            var ds = new DataSet();
            var requestLead = new DbParam[]
                {
                    new DbParam("@pre_enquiry_id",objrequest.enquiry_id , SqlDbType.Int),
                    new DbParam("@model_id",objrequest.model_id , SqlDbType.Int),
                    new DbParam("@adm_dealer_id",objrequest.adm_dealer_id , SqlDbType.Int)
                };

            ds = Db.GetDataSet("usp_get_vymo_lead", requestLead);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Each Field pairs an API field code with a value. The codes are sent exactly as
                // written, some values come from the data row and others are fixed strings. The
                // enquiry_id field is always sent with an empty value.
                Field fieldNew = new Field();
                fieldNew.code = "name";
                fieldNew.value = Db.ToString(ds.Tables[0].Rows[0]["customerName"]);
                objLeadRequest.fields.Add(fieldNew);

                fieldNew = new Field();
                fieldNew.code = "phone";
                fieldNew.value = Db.ToString(ds.Tables[0].Rows[0]["MobileNo"]);
                objLeadRequest.fields.Add(fieldNew);


                fieldNew = new Field();
                fieldNew.code = "dealer_code_api";
                fieldNew.value = Db.ToString(ds.Tables[0].Rows[0]["VymoDealerID"]);
                objLeadRequest.fields.Add(fieldNew);

                fieldNew = new Field();
                fieldNew.code = "enquiry_id";
                fieldNew.value = "";
                objLeadRequest.fields.Add(fieldNew);

                fieldNew = new Field();
                fieldNew.code = "channel_upicezm0wi";
                fieldNew.value = "SD";
                objLeadRequest.fields.Add(fieldNew);

                fieldNew = new Field();
                fieldNew.code = "asset_code_api";
                fieldNew.value = Db.ToString(ds.Tables[0].Rows[0]["VymoModelID"]);
                objLeadRequest.fields.Add(fieldNew);

                fieldNew = new Field();
                fieldNew.code = "asset_make_type_qqahyseloe";
                fieldNew.value = Db.ToString(ds.Tables[0].Rows[0]["CdmsModel"]);
                objLeadRequest.fields.Add(fieldNew);

                fieldNew = new Field();
                fieldNew.code = "cv_lead_source_xr8rqmmu3t";
                fieldNew.value = "OEM";
                objLeadRequest.fields.Add(fieldNew);

                fieldNew = new Field();
                fieldNew.code = "sub_leadsource_api";
                fieldNew.value = "Dealer";
                objLeadRequest.fields.Add(fieldNew);

                objLeadRequest.user_vymo_id = null;
                objLeadRequest.module = "BFE";

                // The first four log parameters are filled before the API call, so the catch block
                // can still write a complete log entry. Slot 4 holds the outcome.
                var response2 = new DbParam[5];
                try
                {
                    response2[0] = new DbParam("@cust_mobile", ds.Tables[0].Rows[0]["MobileNo"], SqlDbType.VarChar);
                    response2[1] = new DbParam("@dealer_id", objrequest.adm_dealer_id, SqlDbType.Int);
                    response2[2] = new DbParam("@tractor_model_id", objrequest.model_id, SqlDbType.Int);
                    response2[3] = new DbParam("@pre_enquiry_id", objrequest.enquiry_id, SqlDbType.Int);

                    // The token is read, and renewed if needed, on every lead. If renewal fails,
                    // the header carries an empty token and the request is still sent.
                    VymoHeader header = GetVymoTokenMaster();

                    // The request is serialized with JavaScriptSerializer, while responses are
                    // parsed with Newtonsoft JsonConvert.
                    string requestJson = (new JavaScriptSerializer()).Serialize(objLeadRequest);
                    log.Info(string.Format("Vymo Lead Request: {0}", requestJson));

                    bool requestError = false;
                    String requestErrorText = string.Empty;

                    string responseJson = VymoApi.VymoApiGenerateLead(header, requestJson, ref requestError, ref requestErrorText);
                    log.Info(string.Format("Vymo Lead Response: {0}", responseJson));

                    if (requestError == false)
                    {
                        LeadResponse objLeadResponse = JsonConvert.DeserializeObject<LeadResponse>(responseJson);
                        // The API's lead id, track_record_id and success value are copied onto the
                        // caller's object as vymo_lead_id, field1 and field2. The object is then
                        // saved, so the caller sees these values after the method returns.
                        objrequest.vymo_lead_id = objLeadResponse.vymo_lead_id;
                        objrequest.field1 = objLeadResponse.track_record_id;
                        objrequest.field2 = objLeadResponse.success;
                        CDMSEnquiry(objrequest);
                        response = 1;
                        response2[4] = new DbParam("@is_success", 'Y', SqlDbType.VarChar);
                    }
                    else
                    {
                        response2[4] = new DbParam("@is_success", "Erroe " + requestErrorText, SqlDbType.VarChar);
                    }
                    // The log row is written on both the success path and the API-error path
                    // before returning. The exception path writes its own entry below.
                    Db.Insert("usp_save_MMFSL_Log", response2);
                    return response;
                }
                catch (Exception e)
                {
                    // The exception message becomes the logged outcome, and -1 tells the caller
                    // the attempt failed.
                    response2[4] = new DbParam("@is_success", e.Message, SqlDbType.VarChar);
                    Db.Insert("usp_save_MMFSL_Log", response2);
                    response = -1;
                    log.Error("Error2 in Vymo Lead", e);
                }

            }
            return response;
        }

       

        /// <summary>
        /// Persists the given token through usp_vymo_token_update. It returns 1 whatever the
        /// procedure returns.
        /// </summary>
        public int UpdateToken(string token)
        {
            var ds = new DataSet();
            var paramArray = new DbParam[]
            {
                new DbParam("@token",token , SqlDbType.NVarChar)                
            };
            ds = Db.GetDataSet("usp_vymo_token_update", paramArray);
            return 1;
        }

        /// <summary>
        /// Sends each id to the consent procedure with consent=1 and MFSL=0. Before that, it
        /// records each id through CDMSEnquiry using one VymoLead whose enquiry_id changes per id
        /// while its other fields keep their constructed values. If the procedure returns any rows,
        /// the named SMS template is fetched. The return value is the first cell of the second
        /// result table, parsed as an int.
        /// </summary>
        public int SendMSFL(List<string> ids)
        {

            var table = new DataTable();
            table.Columns.Add("Ids", typeof(int));
            VymoLead objrequest = new VymoLead();

            foreach (string id in ids)
            {
                // The id string is stored in an int column, so it is converted when the row is
                // added. The same string is then parsed with Int32.Parse for enquiry_id, so every
                // id must be numeric.
                table.Rows.Add(id);
                objrequest.enquiry_id = Int32.Parse(id);
                CDMSEnquiry(objrequest);
            }

            var paramArray = new DbParam[]
                {
                    new DbParam("@MFSL",0 , SqlDbType.Int),
                    new DbParam("@consent",1 , SqlDbType.Int),
                    new DbParam("@revert",0, SqlDbType.Int)
                };
            // Table 0 holds the matching records and table 1 holds a single count or status cell.
            // Both are read below.
            var ds = Db.GetDataSetBulk2("usp_Get_MFSL_Consent_Records", table, "@tbltype", null, paramArray);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    SMSUtility.FetchSMS_DLT("Zalbevan Custom Customer SMS");
                }
            }
            return Int32.Parse(ds.Tables[1].Rows[0][0].ToString());
        }

        /// <summary>
        /// Runs the consent procedure with MFSL=1 and consent=0, then sends a consent SMS for each
        /// returned row that has a customerid. The template is chosen by language. Rows whose
        /// language has no template are skipped without a message. apptype is written into both SMS
        /// log calls. The return value is the first cell of the second result table.
        /// </summary>
        public int SendConsent(List<string> ids, string apptype)
        {
            var table = new DataTable();
            table.Columns.Add("Ids", typeof(int));
            foreach (string id in ids)
            {
                table.Rows.Add(id);
            }

            var paramArray = new DbParam[]
            {
                new DbParam("@MFSL",1 , SqlDbType.Int),
                new DbParam("@consent",0 , SqlDbType.Int),
                new DbParam("@revert",0, SqlDbType.Int)
               
            };
            var ds = Db.GetDataSetBulk2("usp_Get_MFSL_Consent_Records", table, "@tbltype", null, paramArray);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {

                    List<SMS_Text_Entity> lstTemp = new List<SMS_Text_Entity>();
                    // The templates are fetched once per call and reused for every row.
                    lstTemp = SMSUtility.FetchSMS_DLT();

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {

                        if (!string.IsNullOrEmpty(row["customerid"].ToString()))
                        {
                            // The match uses Contains, so the first template whose name includes
                            // "Customer Consent " followed by the row's LanguageType wins, in list
                            // order.
                            var template = lstTemp.Where((x => x.SMS_Template_Name.Contains("Customer Consent " + row["LanguageType"].ToString()))).FirstOrDefault();

                            if (template != null && template.SMS_Text != null)
                            {
                                // The {0} placeholder becomes the consent URL plus a query string.
                                // For customerid 17 and LanguageId 2, that is
                                // CustomerConsentCallCenterUrl + "?id=17&l=2".
                                string smsText = template.SMS_Text.Replace("{0}", Common.Common.CustomerConsentCallCenterUrl + "?id=" + row["customerid"].ToString() + "&l=" + row["LanguageId"].ToString());
                                Common.Common.SendSMS_DLT(row["mobile"].ToString(), smsText, "1");
                                // Each SMS that is sent produces two log entries: the full text
                                // with its language and apptype, and the template id and name.
                                SMSUtility.SaveSMSLogUrlApi(row["mobile"].ToString(), smsText, row["LanguageType"].ToString(), apptype);

                                SMSUtility.SaveSMSLog(row["mobile"].ToString(), template.SMS_Template_Id, template.SMS_Template_Name, apptype, "EnquiryManagmentRepository");
                            }
                        }
                    }
                }
            }
            return Int32.Parse(ds.Tables[1].Rows[0][0].ToString());
        }

        /// <summary>
        /// Runs the same procedure with the same flags as SendConsent and sends the same consent
        /// SMS per row. It logs with SaveSMSLogUrl, which takes only the mobile and text, and uses
        /// the fixed app type "Mobile Api" instead of a caller-supplied one.
        /// </summary>
        public int SendAll(List<string> ids)
        {
            var table = new DataTable();
            table.Columns.Add("Ids", typeof(int));
            foreach (string id in ids)
            {
                table.Rows.Add(id);
            }

            var paramArray = new DbParam[]
            {
                new DbParam("@MFSL",1 , SqlDbType.Int),
                new DbParam("@consent",0 , SqlDbType.Int),
                new DbParam("@revert",0, SqlDbType.Int)
                
            };
            var ds = Db.GetDataSetBulk2("usp_Get_MFSL_Consent_Records", table, "@tbltype", null, paramArray);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {

                    List<SMS_Text_Entity> lstTemp = new List<SMS_Text_Entity>();
                    lstTemp = SMSUtility.FetchSMS_DLT();

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (!string.IsNullOrEmpty(row["customerid"].ToString()))
                        {
                            // The template is chosen the same way as in SendConsent: the first one
                            // whose name contains "Customer Consent " followed by LanguageType.
                            var template = lstTemp.Where((x => x.SMS_Template_Name.Contains("Customer Consent " + row["LanguageType"].ToString()))).FirstOrDefault();

                            if (template != null && template.SMS_Text != null)
                            {
                                string smsText = template.SMS_Text.Replace("{0}", Common.Common.CustomerConsentCallCenterUrl + "?id=" + row["customerid"].ToString() + "&l=" + row["LanguageId"].ToString());
                                Common.Common.SendSMS_DLT(row["mobile"].ToString(), smsText, "1");
                                SMSUtility.SaveSMSLogUrl(row["mobile"].ToString(), smsText);
                                SMSUtility.SaveSMSLog(row["mobile"].ToString(), template.SMS_Template_Id, template.SMS_Template_Name, "Mobile Api", "EnquiryManagmentRepository");
                            }
                        }
                    }
                }
            }
            // The return value is the first cell of the second result table, parsed as an int.
            // That cell must hold an integer string.
            return Int32.Parse(ds.Tables[1].Rows[0][0].ToString());
        }

        /// <summary>
        /// A batch version of GenerateLead. It posts one lead per row of usp_get_vymo_lead_Temp, a
        /// procedure called with no parameters, and records each success through CDMSEnquiry. It
        /// writes nothing to usp_save_MMFSL_Log. Returns 0 when there are no rows. Otherwise it
        /// returns the value from the last row that succeeded or threw: 1 or -1. A row that gets an
        /// API error without an exception leaves the value unchanged.
        /// </summary>
        public int GenerateLeadV1()
        {
            VymoLead objrequest = new VymoLead();
            int response = 0;
            LeadRequest objLeadRequest = new LeadRequest();
            var ds = new DataSet();
            var requestLead = new DbParam[0] { };
            ds = Db.GetDataSet("usp_get_vymo_lead_Temp", requestLead);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {                
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A new LeadRequest is created per row so that fields from earlier rows do not
                    // build up in the list.
                    objLeadRequest = new LeadRequest();

                     Field fieldNew = new Field();
                    fieldNew.code = "name";
                    fieldNew.value = Db.ToString(row["customerName"]);
                    objLeadRequest.fields.Add(fieldNew);

                    fieldNew = new Field();
                    fieldNew.code = "phone";
                    fieldNew.value = Db.ToString(row["MobileNo"]);
                    objLeadRequest.fields.Add(fieldNew);


                    fieldNew = new Field();
                    fieldNew.code = "dealer_code_api";
                    fieldNew.value = Db.ToString(row["VymoDealerID"]);
                    objLeadRequest.fields.Add(fieldNew);

                    fieldNew = new Field();
                    fieldNew.code = "enquiry_id";
                    fieldNew.value = "";
                    objLeadRequest.fields.Add(fieldNew);

                    fieldNew = new Field();
                    fieldNew.code = "channel_upicezm0wi";
                    fieldNew.value = "SD";
                    objLeadRequest.fields.Add(fieldNew);

                    fieldNew = new Field();
                    fieldNew.code = "asset_code_api";
                    fieldNew.value = Db.ToString(row["VymoModelID"]);
                    objLeadRequest.fields.Add(fieldNew);

                    fieldNew = new Field();
                    fieldNew.code = "asset_make_type_qqahyseloe";
                    fieldNew.value = Db.ToString(row["CdmsModel"]);
                    objLeadRequest.fields.Add(fieldNew);

                    fieldNew = new Field();
                    fieldNew.code = "cv_lead_source_xr8rqmmu3t";
                    fieldNew.value = "OEM";
                    objLeadRequest.fields.Add(fieldNew);

                    fieldNew = new Field();
                    fieldNew.code = "sub_leadsource_api";
                    fieldNew.value = "Dealer";
                    objLeadRequest.fields.Add(fieldNew);

                    objLeadRequest.user_vymo_id = null;
                    objLeadRequest.module = "BFE";

                    // Each row has its own try block, so one failing row sets response to -1 and
                    // the loop moves on to the next row.
                    try
                    {
                        // The token is read for each row. Once a renewal has been saved, later
                        // rows read the new token from the table.
                        VymoHeader header = GetVymoTokenMaster();

                        string requestJson = (new JavaScriptSerializer()).Serialize(objLeadRequest);

                        log.Info(string.Format("Vymo Lead Request: {0}", requestJson));

                        bool requestError = false;
                        String requestErrorText = string.Empty;

                        string responseJson = VymoApi.VymoApiGenerateLead(header, requestJson, ref requestError, ref requestErrorText);
                        log.Info(string.Format("Vymo Lead Response: {0}", responseJson));

                        if (requestError == false)
                        {
                            LeadResponse objLeadResponse = JsonConvert.DeserializeObject<LeadResponse>(responseJson);
                            // objrequest is shared across all rows. Each success overwrites
                            // vymo_lead_id and field1 to field3 before saving, and its other
                            // fields keep their constructed values.
                            objrequest.vymo_lead_id = objLeadResponse.vymo_lead_id;
                            objrequest.field1 = objLeadResponse.track_record_id;
                            objrequest.field2 = objLeadResponse.success;
                            // Here field3 carries the row's enquiry_no. GenerateLead leaves field3
                            // as the caller passed it.
                            objrequest.field3 = Db.ToString(row["enquiry_no"]);
                            CDMSEnquiry(objrequest);
                            response = 1;
                        }
                    }
                    catch (Exception e)
                    {
                        response = -1;
                        log.Error("Error2 in Vymo Lead", e);
                    }
                }

            }
            return response;
        }
    }
}
