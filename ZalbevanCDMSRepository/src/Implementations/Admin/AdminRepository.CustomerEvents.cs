/*
 * Wraps stored procedures for admin screens. Each public method packs its arguments into a
 * fixed-size DbParam array, runs one procedure through Db, and copies the returned rows column by
 * column into business models. The procedures cover Satkar events (lists, types, levels, details,
 * single and XML bulk invites, notification status, image uploads and a gallery grouped by event),
 * district lists, a customer device-key lookup, FabVideo records, and paged dealer ledgers with
 * totals. The methods share no state apart from Db and the Common helpers, so they can be called
 * in any order. Date strings from callers are reformatted with Common.FormatDate before they are
 * sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.FabVideo;
using Newtonsoft.Json;
using Zalbevan.CDMS.UI.Areas.Admin.Models;
using System.Globalization;
using Zalbevan.CDMS.BusinessModel.Service.Rcnm;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Lists Satkar events. Every optional filter is passed through as given, so a null
        /// EventID, filter or SearchBy reaches the procedure as a null parameter. Returns null, not
        /// an empty list, when the procedure yields no rows, so callers must check for null before
        /// iterating.
        /// </summary>
        public IList<SatkarEventsModel> GetSatkarEvents(int UserID, int? EventID = null
           , string fromDate = null, string toDate = null, string filter = null, string SearchBy = null)
        {
            // The array is sized to exactly the number of parameters filled through i++. Adding a
            // parameter without enlarging the array throws IndexOutOfRangeException.
            DbParam[] param = new DbParam[6];
            int i = 0;
            param[i++] = new DbParam("@UserID", UserID, SqlDbType.Int);
            param[i++] = new DbParam("@EventID", EventID, SqlDbType.Int);
            param[i++] = new DbParam("@Filter", filter, SqlDbType.VarChar);
            param[i++] = new DbParam("@SearchBy", SearchBy, SqlDbType.VarChar);
            // An empty or null date is sent as an empty string rather than null. A non-empty date
            // must be in the dd_MM_yyyy pattern, and Common.FormatDate rewrites it into the
            // FullDateDB pattern. The same rule applies to @todate below.
            param[i++] = new DbParam("@fromdate", !string.IsNullOrEmpty(fromDate) ? Common.Common.FormatDate(fromDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            param[i++] = new DbParam("@todate", !string.IsNullOrEmpty(toDate) ? Common.Common.FormatDate(toDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);

            DataTable dtModels = Db.GetDataTable("usp_adm_get_satkar_events", param);
            IList<SatkarEventsModel> objResults = null;
            if (dtModels != null && dtModels.Rows.Count > 0)
            {
                objResults = new List<SatkarEventsModel>();
                foreach (DataRow row in dtModels.Rows)
                {
                    var v = new SatkarEventsModel();
                    v.Id = Db.ToInteger(row["Id"]);
                    v.EventName = Db.ToString(row["EventName"]);
                    // ToShortDateString formats with the current thread culture, so the EventDate
                    // string depends on the server's culture settings.
                    v.EventDate = Db.ToDateTime(row["EventDate"]).ToShortDateString();
                    v.EventDescription = Db.ToString(row["EventDescription"]);
                    v.EventLevel = Db.ToString(row["EventLevel"]);
                    v.EventType = Db.ToString(row["EventType"]);
                    v.EventAddress = Db.ToString(row["EventAddress"]);
                    v.AttachmentName = Db.ToString(row["AttachmentName"]);
                    objResults.Add(v);
                }
            }
            return objResults;
        }
        /// <summary>
        /// Reads the event-type lookup for the user as id/name pairs. Returns null when no rows
        /// come back.
        /// </summary>
        public IList<EventType> GetSatkarEventTypes(int UserID)
        {
            DbParam[] param = new DbParam[1];
            int i = 0;
            param[i++] = new DbParam("@UserID", UserID, SqlDbType.Int);
            DataTable dtModels = Db.GetDataTable("usp_getSatkarEventType", param);
            IList<EventType> objResults = null;
            if (dtModels != null && dtModels.Rows.Count > 0)
            {
                objResults = new List<EventType>();
                foreach (DataRow row in dtModels.Rows)
                {
                    var v = new EventType();
                    v.EventID = Db.ToInteger(row["mst_event_id"]);
                    v.Event_Type = Db.ToString(row["event_type"]);
                    objResults.Add(v);
                }
            }
            return objResults;
        }
        /// <summary>
        /// Reads the event-level lookup, including a color string for each level. Like the other
        /// lookups here, it returns null when the procedure returns no rows.
        /// </summary>
        public IList<EventLevel> GetSatkarEventLevel(int UserID)
        {
            DbParam[] param = new DbParam[1];
            int i = 0;
            param[i++] = new DbParam("@UserID", UserID, SqlDbType.Int);
            DataTable dtModels = Db.GetDataTable("usp_getSatkarEventLevel", param);
            IList<EventLevel> objResults = null;
            if (dtModels != null && dtModels.Rows.Count > 0)
            {
                objResults = new List<EventLevel>();
                foreach (DataRow row in dtModels.Rows)
                {
                    var v = new EventLevel();
                    v.LevelID = Db.ToInteger(row["mst_level_id"]);
                    v.LevelName = Db.ToString(row["customer_level"]);
                    v.LevelColor = Db.ToString(row["color"]);
                    objResults.Add(v);
                }
            }
            return objResults;
        }
        /// <summary>
        /// Invites one customer to an event. All seven fields of the model are sent, and C_By
        /// records the creating user.
        /// </summary>
        public ResultResponse InviteSatkarCustomers(SatkarCustomerInviteModel obj)
        {
            DbParam[] param = new DbParam[7];
            int i = 0;
            param[i++] = new DbParam("@EventID", obj.EventId, SqlDbType.Int);
            param[i++] = new DbParam("@customername", obj.CustomerName, SqlDbType.VarChar);
            param[i++] = new DbParam("@mobile", obj.Mobile, SqlDbType.BigInt);
            param[i++] = new DbParam("@districtid", obj.DistrictID, SqlDbType.Int);
            param[i++] = new DbParam("@stateid", obj.StateID, SqlDbType.Int);
            param[i++] = new DbParam("@ownedtractor", obj.OwnedTractors, SqlDbType.VarChar);
            param[i++] = new DbParam("@C_By", obj.C_By, SqlDbType.Int);

            // The procedure's own status and message columns become the ResultResponse. A null row
            // makes the method return null, so callers must handle both a failure response and a
            // missing response.
            DataRow row = Db.GetDataRow("usp_adm_invite_customer_to_events", param);
            if (row != null)
            {
                return new ResultResponse(Db.ToString(row["ResultStatus"]),
                    Db.ToString(row["ResultMessage"]));
            }
            return null;
        }
        /// <summary>
        /// Lists per-customer invite rows for events. EventDetailID narrows the result to one
        /// invite, and fromDate/toDate follow the same empty-string rule as GetSatkarEvents.
        /// Returns null when there are no rows.
        /// </summary>
        public IList<SatkarEventsDetail> GetSatkarEventDetails(int UserID, int? EventID = null, int? EventDetailID = null, string fromDate = null, string toDate = null, string filter = null)
        {
            DbParam[] param = new DbParam[6];
            int i = 0;
            param[i++] = new DbParam("@UserID", UserID, SqlDbType.Int);
            param[i++] = new DbParam("@EventID", EventID, SqlDbType.Int);
            param[i++] = new DbParam("@EventDetailID", EventDetailID, SqlDbType.Int);
            param[i++] = new DbParam("@Filter", filter, SqlDbType.VarChar);
            param[i++] = new DbParam("@fromdate", !string.IsNullOrEmpty(fromDate) ? Common.Common.FormatDate(fromDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            param[i++] = new DbParam("@todate", !string.IsNullOrEmpty(toDate) ? Common.Common.FormatDate(toDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);

            DataTable dtModels = Db.GetDataTable("usp_adm_get_satkar_event_detail", param);
            IList<SatkarEventsDetail> objResults = null;
            if (dtModels != null && dtModels.Rows.Count > 0)
            {
                objResults = new List<SatkarEventsDetail>();
                foreach (DataRow row in dtModels.Rows)
                {
                    var v = new SatkarEventsDetail();
                    v.event_id = Db.ToInteger(row["event_id"]);
                    v.event_detail_id = Db.ToInteger(row["event_detail_id"]);
                    v.event_name = Db.ToString(row["event_name"]);
                    v.customer_name = Db.ToString(row["customer_name"]);
                    v.mobile = Db.ToString(row["mobile"]);
                    v.state_name = Db.ToString(row["state_name"]);
                    v.district_name = Db.ToString(row["district_name"]);
                    v.owned_tractors = Db.ToString(row["owned_tractors"]);
                    v.initial_level = Db.ToString(row["initial_level"]);
                    v.final_level = Db.ToString(row["final_level"]);
                    v.owned_tractors = Db.ToString(row["owned_tractors"]);
                    v.customer_remarks = Db.ToString(row["customer_remarks"]);
                    v.attachments = Db.ToString(row["attachments"]);
                    // The notification flag is kept as the raw column string and is not converted
                    // to a bool.
                    v.is_Notification_Sent = Db.ToString(row["is_notification_sent"]);
                    v.c_by = Db.ToInteger(row["c_by"]);

                    objResults.Add(v);
                }
            }
            return objResults;
        }
        /// <summary>
        /// Bulk-invites customers from file content sent to the procedure as XML. The procedure
        /// returns one status row per input row, and only the failed rows are handed back to the
        /// caller.
        /// </summary>
        public SatkarUploadResponse InviteSatkarCustomersByExcel(string FileContent, int EventID, int user_id)
        {
            var response = new SatkarUploadResponse();
            List<SatkarBulkInviteResponse> SatkarUploadResponse = new List<SatkarBulkInviteResponse>();
            DbParam[] param = new DbParam[3];
            param[0] = new DbParam("@file_content", FileContent, SqlDbType.Xml);
            param[1] = new DbParam("@event_id", EventID, SqlDbType.Int);
            param[2] = new DbParam("@user_id", user_id, SqlDbType.Int);
            // This call uses Common.CmdTimeout, whereas the single-row calls above rely on Db's
            // default timeout.
            var dsResponse = Db.GetDataSet("usp_adm_invite_satkar_customer_xl_upload", param, Common.Common.CmdTimeout);
            if (dsResponse != null && dsResponse.Tables.Count > 0 && dsResponse.Tables[0].Rows.Count > 0)
            {
                // Only the exact, case-sensitive string "false" marks a row as failed. Any other
                // value, including an empty string, counts as success.
                SatkarUploadResponse = dsResponse.Tables[0].AsEnumerable().Select(row => new SatkarBulkInviteResponse
                {
                    ResultStatus = Db.ToString(row["ResultStatus"]).Equals("false") ? false : true,
                    ResultMessage = Db.ToString(row["ResultMessage"]),
                    Rowno = Db.ToInteger(row["Rowno"]),
                    SNo = Db.ToInteger(row["SNo"]),
                }).ToList();
            }
            // Worked example: statuses "true", "false", "true" leave one entry in
            // ErrorResponseList and set ResultStatus to false. When the procedure returns no rows,
            // the list is empty, ResultStatus is true and ErrorResponseList is never assigned.
            if (SatkarUploadResponse.Exists(i => i.ResultStatus == false))
            {
                response.ErrorResponseList = SatkarUploadResponse.Where(i => i.ResultStatus == false).ToList();
                response.ResultStatus = false;
            }
            else { response.ResultStatus = true; }
            return response;
        }

        /// <summary>
        /// Sends the event-detail ids as a single varchar string to update their notification
        /// status. Returns the procedure's status and message, or null when no row comes back.
        /// </summary>
        public ResultResponse UpdateSatkarCustomerNotificationStatus(string EventDetailIds)
        {
            DbParam[] param = new DbParam[1];
            int i = 0;
            param[i++] = new DbParam("@eventdetailids", EventDetailIds, SqlDbType.VarChar);
            DataRow row = Db.GetDataRow("usp_adm_satkarcustomer_notification_Status", param);
            if (row != null)
            {
                return new ResultResponse(Db.ToString(row["ResultStatus"]),
                    Db.ToString(row["ResultMessage"]));
            }
            else { return null; }
        }

        /// <summary>
        /// Builds one gallery entry per event id from rows that may repeat the same event. Unlike
        /// most lookups here, it returns an empty list rather than null when nothing matches.
        /// </summary>
        public List<SatkarEventGallery> GetSatkarEventGallery(int? EventID, string mobile, int? UserID = null)
        {
            List<SatkarEventGallery> SatkarGallery = new List<SatkarEventGallery>();
            DbParam[] param = new DbParam[3];
            param[0] = new DbParam("@event_id", EventID, SqlDbType.Int);
            param[1] = new DbParam("@mobile", mobile, SqlDbType.VarChar);
            param[2] = new DbParam("@UserID", UserID, SqlDbType.Int);
            var dsResponse = Db.GetDataSet("usp_adm_getSatkarImages", param, Common.Common.CmdTimeout);
            if (dsResponse != null && dsResponse.Tables.Count > 0 && dsResponse.Tables[0].Rows.Count > 0)
            {
                // array_list records which event ids already have an entry in SatkarGallery. An id
                // is added here in the same iteration that adds its gallery to SatkarGallery, so
                // the two stay in step.
                ArrayList array_list = new ArrayList();
                foreach (DataRow row in dsResponse.Tables[0].Rows)
                {
                    SatkarEventGallery gallery = null;
                    List<GalleryImageDetails> imageDetails = null;
                    bool newRow = false;
                    int _eventID = Db.ToInteger(row["event_id"]);
                    // A repeated event id reuses the existing gallery and its image list, so
                    // images from later rows are appended to the same entry. The FirstOrDefault
                    // lookup finds the entry because of the pairing noted above.
                    if (array_list.IndexOf(_eventID) > -1)
                    {
                        gallery = SatkarGallery.Where(i => i.Event_ID == _eventID).FirstOrDefault();
                        imageDetails = gallery.imageDetails;
                    }
                    else
                    {
                        gallery = new SatkarEventGallery();
                        imageDetails = new List<GalleryImageDetails>();
                        array_list.Add(_eventID);
                        newRow = true;
                    }
                    // Id and name are rewritten on every row of the event, so the name from the
                    // last such row is the one kept.
                    gallery.Event_ID = _eventID;
                    gallery.EventName = Db.ToString(row["event_name"]);
                    // Attachments are separated by ';'. For example, "a.jpg;b.jpg;" splits into
                    // "a.jpg", "b.jpg" and "", and the empty piece is skipped by the check below.
                    foreach (var attachment in Db.ToString(row["attachments"]).Split(';'))
                    {
                        if (!string.IsNullOrEmpty(attachment))
                        {
                            GalleryImageDetails details = new GalleryImageDetails();
                            details.CustomerName = Db.ToString(row["customer_name"]);
                            details.mobile = Db.ToString(row["mobile"]);
                            // The URL builder is told whether the row carries a customer name. A
                            // row with an empty customer_name builds its URL with this flag set to
                            // false.
                            var newer_image = !string.IsNullOrEmpty(details.CustomerName) ? true : false;
                            details.imageUrl = Common.Common.GetSatkarEventImageUrl(attachment, newer_image);
                            // DisplayImage is overwritten for each attachment, so it ends up as
                            // the URL of the last non-empty attachment across all rows of that
                            // event.
                            gallery.DisplayImage = details.imageUrl;
                            imageDetails.Add(details);
                        }
                    }
                    // The count is recomputed from the shared list and so accumulates over rows.
                    // For example, event 5 with rows "a;b" and "c;" ends with ImageCount 3.
                    gallery.ImageCount = imageDetails.Count;
                    gallery.imageDetails = imageDetails;
                    // Only a newly created gallery is added. Reused galleries are already in the
                    // list and were updated in place.
                    if (newRow)
                    {
                        SatkarGallery.Add(gallery);
                    }
                }
            }
            return SatkarGallery;
        }

        /// <summary>
        /// Stores the attachment string for an event under the given user. Returns the procedure's
        /// status and message, or null when no row comes back.
        /// </summary>
        public ResultResponse UploadSatkarEventImages(int EventID, string Attachments, int UserID)
        {
            DbParam[] param = new DbParam[3];
            int i = 0;
            param[i++] = new DbParam("@eventid", EventID, SqlDbType.Int);
            param[i++] = new DbParam("@attachments", Attachments, SqlDbType.VarChar);
            param[i++] = new DbParam("@userID", UserID, SqlDbType.Int);

            DataRow row = Db.GetDataRow("usp_adm_upload_EventImages", param);
            if (row != null)
            {
                return new ResultResponse(Db.ToString(row["ResultStatus"]),
                    Db.ToString(row["ResultMessage"]));
            }
            return null;
        }

        /// <summary>
        /// Maps one district row. The nested Dealer = { ... } and Company = { ... } initializers
        /// set properties on objects that already exist rather than creating new ones. This works
        /// only if District supplies a non-null Dealer and Dealer supplies a non-null Company;
        /// otherwise a NullReferenceException is thrown.
        /// </summary>
        private District FillDistrict(DataRow row)
        {
            return new District
            {
                Id = Db.ToInteger(row["mst_District_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                StateId = Db.ToInteger(row["mst_state_id"]),
            };
        }

        /// <summary>
        /// Returns the districts for a dealer, company and state, with flag sent as a bit. The
        /// result is an empty list, never null, when nothing matches.
        /// </summary>
        public IList<District> GetDistrictList(int dealerId, int companyId, int stateId, bool flag)
        {
            IList<District> objList = new List<District>();
            DbParam[] param = new DbParam[4];
            param[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[2] = new DbParam("@flag", flag, SqlDbType.Bit);
            param[3] = new DbParam("@state_id", stateId, SqlDbType.Int);
            DataTable dataTable = Db.GetDataTable("usp_mst_district_list", param);
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    objList.Add(FillDistrict(row));
                }
            }
            return objList;
        }
        /// <summary>
        /// Reads device keys and content details for customers under a dealer and company. Returns
        /// null when the procedure returns no rows.
        /// </summary>
        public IList<CustomerDeviceKey> GetCustomerDeviceKeyTemp(int DealerId, int CompanyId, int UserId)
        {
            DbParam[] param = new DbParam[3];
            param[0] = new DbParam("@user_id", UserId, SqlDbType.Int);
            param[1] = new DbParam("@company_id", CompanyId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);

            DataTable dtModels = Db.GetDataTable("usp_en_get_customer_device_key_Temp", param);
            IList<CustomerDeviceKey> objResults = null;
            if (dtModels != null && dtModels.Rows.Count > 0)
            {
                objResults = new List<CustomerDeviceKey>();
                foreach (DataRow row in dtModels.Rows)
                {
                    var v = new CustomerDeviceKey();
                    v.device_key = Db.ToString(row["device_key"]);
                    v.device_type = Db.ToInteger(row["device_type"]);
                    v.contents = Db.ToString(row["contents"]);
                    v.contentsId = Db.ToInteger(row["contentsId"]);
                    v.contentsType = Db.ToInteger(row["contentsType"]);
                    v.customer_id = Db.ToInteger(row["customer_id"]);
                    v.CustomerMobile = Db.ToString(row["CustomerMobile"]);
                    objResults.Add(v);
                }
            }
            return objResults;
        }

        /// <summary>
        /// Saves metadata for one FabVideo file and returns the integer that Db.Insert yields for
        /// the procedure.
        /// </summary>
        public int FabVideoUpload(string file_name, string filepath, string filetitle, string filedescription, string fileextension)
        {
            DbParam[] param = new DbParam[5];
            param[0] = new DbParam("@filename", file_name, SqlDbType.VarChar);
            param[1] = new DbParam("@filepath", filepath, SqlDbType.VarChar);
            param[2] = new DbParam("@fileextension", fileextension, SqlDbType.VarChar);
            param[3] = new DbParam("@filetitle", filetitle, SqlDbType.VarChar);
            param[4] = new DbParam("@filedescription", filedescription, SqlDbType.VarChar);
            return Db.Insert("usp_cust_fabvideo_ins", param, true);

        }

        /// <summary>
        /// Reads every FabVideo record. No parameters are needed, so an empty array is passed. An
        /// empty first table simply yields an empty list.
        /// </summary>
        public List<FabVideo> GetFabVideo()
        {
            var lstvideo = new List<FabVideo>();
            DbParam[] param = new DbParam[0];
            var dsFabVideo = Db.GetDataSet("usp_get_fabvideo_list", param);
            if (dsFabVideo != null && dsFabVideo.Tables.Count > 0)
            {
                foreach (DataRow row in dsFabVideo.Tables[0].Rows)
                {
                    var fabvideo = new FabVideo();
                    fabvideo.file_name = Db.ToString(row["file_name"]);
                    fabvideo.Title = Db.ToString(row["file_title"]);
                    fabvideo.Description = Db.ToString(row["file_description"]);
                    fabvideo.filepath = Db.ToString(row["file_path"]);
                    fabvideo.Date = Db.ToDateTime(row["c_time"]);
                    fabvideo.videoId = Db.ToInteger(row["mst_fabvideo_id"]);
                    fabvideo.VideoIcon = Db.ToString(row["video_icon"]);
                    lstvideo.Add(fabvideo);
                }
            }
            return lstvideo;

        }

        /// <summary>
        /// Removes one FabVideo by id through Db.Insert and returns its integer result.
        /// </summary>
        public int DeleteVideo(int id)
        {
            DbParam[] param = new DbParam[1];
            param[0] = new DbParam("@Id", id, SqlDbType.Int);
            return Db.Insert("usp_delete_fabvideobyid", param, true);
        }

        /// <summary>
        /// Returns one page of dealer ledger rows plus the total record count, credit and debit
        /// totals and opening balance. The totals come back through out parameters.
        /// </summary>
        public IList<DealerLedger> GetDealerLedger(string startdate, string endDate, string account_type, int pageIndex, int pageSize, int dealerId, out int recordsCount, out double credit, out double debit, out double opening_balance)
        {
            DateTime dateTime;
            // A non-empty startdate is parsed with the exact "mm/yyyy" pattern, rewritten as
            // "dd/mm/yyyy" and then passed through Common.FormatDate. If parsing fails, the start
            // filter is dropped by sending an empty string. A null startdate also ends up as an
            // empty string, because TryParseExact returns false for null.
            if (startdate != "")
            {
                if (DateTime.TryParseExact(startdate, "mm/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                {
                    startdate = dateTime.ToString("dd/mm/yyyy");
                    startdate = Common.Common.FormatDate(startdate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
                }
                else
                {
                    startdate = "";
                }

            }
            // A non-empty endDate must already be in the dd_MM_yyyy pattern and is converted to
            // FullDateDB; an empty one is sent as an empty string.
            if (endDate != "")
            {
                endDate = Common.Common.FormatDate(endDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);

            }
            else
            {
                endDate = "";
            }
            var dealer_ids = dealerId;

            IList<DealerLedger> objMasters = new List<DealerLedger>();
            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            param[2] = new DbParam("@from_date", startdate, SqlDbType.VarChar);
            param[3] = new DbParam("@to_date", endDate, SqlDbType.VarChar);
            param[4] = new DbParam("@account_type", account_type, SqlDbType.VarChar);
            param[5] = new DbParam("@dealer_id", dealer_ids, SqlDbType.Int);

            DataSet dataSet = Db.GetDataSet("usp_dlr_dealerledger_list_paging", param);

            // The out values are zeroed before any result is read, so callers receive zeros
            // whenever the data set is null or has too few tables.
            recordsCount = 0;
            credit = 0;
            debit = 0;
            opening_balance = 0;
            // The procedure is expected to return three result sets: table 0 with the ledger rows,
            // table 1 with a count column, and table 2 with the credit, debit and opening-balance
            // totals.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    objMasters.Add(FillDealerLedger(row));
                }
                DataRow countRow = dataSet.Tables[1].Rows[0];
                if (countRow != null)
                {
                    recordsCount = Db.ToInteger(countRow["count"]);
                }
                DataRow countRow1 = dataSet.Tables[2].Rows[0];
                if (countRow1 != null)
                {
                    credit = Db.ToDouble(countRow1["TotalCredit"]);
                    debit = Db.ToDouble(countRow1["TotalDebit"]);
                    opening_balance = Db.ToDouble(countRow1["OpeningBalance"]);
                }
            }
            return objMasters;
        }

        /// <summary>
        /// Maps one ledger row. DocDatestring uses the invariant culture, so it is always in
        /// dd/MM/yyyy form whatever the server culture is.
        /// </summary>
        private DealerLedger FillDealerLedger(DataRow row)
        {
            return new DealerLedger
            {
                Id = Db.ToInteger(row["Id"]),
                Trans = Db.ToString(row["Trans"]),
                DocDescription = Db.ToString(row["docDesc"]),
                DocNo = Db.ToString(row["docNo"]),
                DocDate = Db.ToDateTime(row["docDate"]),
                DocDatestring = Db.ToDateTime(row["docDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                DocDetailText = Db.ToString(row["docText"]),
                ClaimNo = Db.ToString(row["claimNo"]),
                Debit = Db.ToDecimal(row["Debit"]),
                Credit = Db.ToDouble(row["Credit"]),
                OpeningBalance = Db.ToDouble(row["openingBalance"]),

            };
        }
        /// <summary>
        /// Export variant of GetDealerLedger that reads from a different procedure and returns no
        /// opening balance. It has no empty-string guard on startdate, but TryParseExact fails on
        /// empty or null input, so the start filter still becomes an empty string in those cases.
        /// </summary>
        public IList<DealerLedger> GetDealerLedgerExcel(string startdate, string endDate, string account_type, int pageIndex, int pageSize, int dealerId, out int recordsCount, out double credit, out double debit)
        {
            DateTime dateTime;
            if (DateTime.TryParseExact(startdate, "mm/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
            {
                startdate = dateTime.ToString("dd/mm/yyyy");
                startdate = Common.Common.FormatDate(startdate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            else
            {
                startdate = "";
            }
            if (endDate != "")
            {
                endDate = Common.Common.FormatDate(endDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);

            }
            else
            {
                endDate = "";
            }
            
            var dealer_ids = dealerId;

            IList<DealerLedger> objMasters = new List<DealerLedger>();
            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            param[2] = new DbParam("@from_date", startdate, SqlDbType.VarChar);
            param[3] = new DbParam("@to_date", endDate, SqlDbType.VarChar);
            param[4] = new DbParam("@account_type", account_type, SqlDbType.VarChar);
            param[5] = new DbParam("@dealer_id", dealer_ids, SqlDbType.Int);
            
            DataSet dataSet = Db.GetDataSet("usp_dlr_dealerledgerexcel_list_paging", param);

            recordsCount = 0;
            credit = 0;
            debit = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    objMasters.Add(FillDealerLedgerExcel(row));
                }
                DataRow countRow = dataSet.Tables[1].Rows[0];
                if (countRow != null)
                {
                    recordsCount = Db.ToInteger(countRow["count"]);
                }
                DataRow countRow1 = dataSet.Tables[2].Rows[0];
                if (countRow1 != null)
                {
                    credit = Db.ToDouble(countRow1["TotalCredit"]);
                    debit = Db.ToDouble(countRow1["TotalDebit"]);
                }
            }
            return objMasters;
        }
        /// <summary>
        /// Same mapping as FillDealerLedger plus dealer code, address and zone. The export
        /// procedure must return those columns, because the DataRow indexer throws
        /// ArgumentException for a missing column name.
        /// </summary>
        private DealerLedger FillDealerLedgerExcel(DataRow row)
        {
            return new DealerLedger
            {
                Id = Db.ToInteger(row["Id"]),
                Trans = Db.ToString(row["Trans"]),
                DocDescription = Db.ToString(row["docDesc"]),
                DocNo = Db.ToString(row["docNo"]),
                DocDate = Db.ToDateTime(row["docDate"]),
                DocDatestring = Db.ToDateTime(row["docDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                DocDetailText = Db.ToString(row["docText"]),
                ClaimNo = Db.ToString(row["claimNo"]),
                Debit = Db.ToDecimal(row["Debit"]),
                Credit = Db.ToDouble(row["Credit"]),
                OpeningBalance = Db.ToDouble(row["openingBalance"]),
                DealerCode = Db.ToString(row["dealercode"]),
                dealeraddress= Db.ToString(row["dealeraddress"]),
                Zone= Db.ToString(row["Zone"]),
            };
        }
    }
}
