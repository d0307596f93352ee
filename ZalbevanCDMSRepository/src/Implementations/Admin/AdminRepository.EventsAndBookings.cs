/*
 * Data access for the admin area: dealer events, customer service bookings and their scheduling,
 * linked chassis, booking cancellation, demo requests, state dealer lists, chassis checks for
 * stock transfers, and paged stock transfer history. Every method follows the same path: it fills
 * a fixed-size DbParam array, calls one named stored procedure through Db, and copies the returned
 * rows into model objects using Db's conversion helpers. The methods share no state with each
 * other beyond Db and the session values read through Common.Common, so they can be called in any
 * order. Empty results differ by method: GetEvent and GetCustomerDeviceKeyForServiceRequest return
 * null, the other list methods return an empty list, single-object methods return a freshly
 * constructed object, and the int methods return 0. Callers must handle each of these cases on its
 * own terms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.Common;
using log4net;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.UI.Areas.Admin.Models;
using Zalbevan.CDMS.BusinessModel.Service.ServiceCustomer;
using Zalbevan.CDMS.BusinessModel.Service.Report;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Inserts a new event when obj.ID is 0 and updates the existing row otherwise, so the ID
        /// decides whether the event is created or edited. Nothing is returned, so the caller
        /// cannot get the new row's id from this method.
        /// </summary>
        public void SaveEvent(EventModel obj)
        {
            // The insert branch stamps the event with the session user as creator and the session
            // dealer as owner. Neither value comes from obj, so the caller cannot set them.
            if (obj.ID == 0)
            {
                // The array size must equal the number of slots filled below. An unfilled slot
                // would stay null, and an extra assignment would throw IndexOutOfRangeException.
                DbParam[] parameters = new DbParam[12];

                // EventName and Location are trimmed, so both must be non-null here or Trim throws
                // NullReferenceException.
                parameters[0] = new DbParam("@eventname", obj.EventName.Trim(), SqlDbType.VarChar);
                parameters[1] = new DbParam("@startdate", obj.StartDate, SqlDbType.DateTime);
                parameters[2] = new DbParam("@enddate", obj.EndDate, SqlDbType.DateTime);
                parameters[3] = new DbParam("@Location", obj.Location.Trim(), SqlDbType.VarChar);
                parameters[4] = new DbParam("@Mobile", obj.Mobile, SqlDbType.VarChar);
                parameters[5] = new DbParam("@EventType", obj.EventType, SqlDbType.VarChar);
                // A null Description is sent as an empty string rather than null. A non-null value
                // is trimmed.
                parameters[6] = new DbParam("@Description", (obj.Description == null ? "" : obj.Description.Trim()), SqlDbType.NVarChar);
                // The creator and dealer come from the current session, not from obj. A call made
                // outside a user session therefore depends on what these helpers return there.
                parameters[7] = new DbParam("@CreatedBy", Common.Common.Session_UserId(), SqlDbType.VarChar);
                parameters[8] = new DbParam("@dealerid", Common.Common.Session_DealerId(), SqlDbType.VarChar);
                parameters[9] = new DbParam("@is_active", obj.IsActive, SqlDbType.Bit);
                // Latitude and longitude are sent as SQL float, matching the double values that
                // GetEvent reads back.
                parameters[10] = new DbParam("@latitude", obj.eventLocationLat, SqlDbType.Float);
                parameters[11] = new DbParam("@longitude", obj.eventLocationLng, SqlDbType.Float);

                Db.Insert("usp_adm_dealer_save_event", parameters, false);
            }
            else
            {
                // The update branch sends values as given, without the trimming or empty-string
                // default used on insert. It also records ModifiedBy instead of CreatedBy and
                // sends no dealer id, so the event keeps the dealer it was created under.
                DbParam[] parameters = new DbParam[12];
                parameters[0] = new DbParam("@eventname", obj.EventName, SqlDbType.VarChar);
                parameters[1] = new DbParam("@startdate", obj.StartDate, SqlDbType.DateTime);
                parameters[2] = new DbParam("@enddate", obj.EndDate, SqlDbType.DateTime);
                parameters[3] = new DbParam("@Location", obj.Location, SqlDbType.VarChar);
                parameters[4] = new DbParam("@Mobile", obj.Mobile, SqlDbType.VarChar);
                parameters[5] = new DbParam("@EventType", obj.EventType, SqlDbType.VarChar);
                parameters[6] = new DbParam("@Description", obj.Description, SqlDbType.NVarChar);
                parameters[7] = new DbParam("@ModifiedBy", Common.Common.Session_UserId(), SqlDbType.VarChar);
                // @id picks the row to update. An ID that matches no row reaches the procedure
                // unchanged, and no result is read back here.
                parameters[8] = new DbParam("@id", obj.ID, SqlDbType.Int);
                parameters[9] = new DbParam("@is_active", obj.IsActive, SqlDbType.Bit);
                parameters[10] = new DbParam("@latitude", obj.eventLocationLat, SqlDbType.Float);
                parameters[11] = new DbParam("@longitude", obj.eventLocationLng, SqlDbType.Float);

                Db.Update("usp_dealer_edit_event_by_id", parameters, false);
            }
        }

        /// <summary>
        /// Lists events filtered by date range, event type, search text, dealer and column name,
        /// one EventModel per returned row. It returns null, not an empty list, when the procedure
        /// gives no table or no rows, so callers must null-check the result.
        /// </summary>
        public IList<EventModel> GetEvent(EventModel obj)
        {
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@startdate", obj.StartDate, SqlDbType.DateTime);
            parameters[1] = new DbParam("@enddate", obj.EndDate, SqlDbType.DateTime);
            // EventType is a string on the model but is sent as SqlDbType.Int here, so it must
            // hold digits, or be a value the Db layer can pass as an integer.
            parameters[2] = new DbParam("@eventtype", obj.EventType, SqlDbType.Int);
            parameters[3] = new DbParam("@searchtext", obj.SearchText, SqlDbType.NVarChar);
            parameters[4] = new DbParam("@Session_DealerId", obj.Session_DealerId, SqlDbType.Int);
            parameters[5] = new DbParam("@ColumnName", obj.ColumnName, SqlDbType.NVarChar);

            DataTable dt = Db.GetDataTable("usp_dealer_get_event", parameters);
            // The list stays null unless at least one row comes back.
            IList<EventModel> list = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                list = new List<EventModel>();
                foreach (DataRow dr in dt.Rows)
                {
                    EventModel temp = new EventModel();
                    temp.EventName = Db.ToString(dr["event_name"]);
                    temp.StartDate = Db.ToDateTime(dr["start_date"]);
                    temp.EndDate = Db.ToDateTime(dr["end_date"]);
                    temp.Location = Db.ToString(dr["location"]);
                    temp.Mobile = Db.ToString(dr["mobileno"]);
                    temp.EventType = Db.ToString(dr["event_type"]);
                    temp.Description = Db.ToString(dr["description"]);
                    temp.ID = Db.ToInteger(dr["adm_event_id"]);
                    // Only the exact text "0" means inactive. Any other value, including an empty
                    // string from a missing value, becomes true. For example, "1" gives true and
                    // "0" gives false.
                    temp.IsActive = (Db.ToString(dr["is_active"]) == "0" ? false : true);
                    temp.eventLocationLat = Db.ToDouble(dr["latitude"]);
                    temp.eventLocationLng = Db.ToDouble(dr["longitude"]);
                    list.Add(temp);
                }
            }
            return list;
        }

        /// <summary>
        /// Loads one event by id for the edit form. It always returns an object: with no rows the
        /// fields keep the defaults of a new EventModel, and with several rows the last row's
        /// values win because each row overwrites the same object.
        /// </summary>
        public EventModel ViewEditEvent(int id)
        {
            DbParam[] parameters = new DbParam[1];
            parameters[0] = new DbParam("@id", id, SqlDbType.Int);
            DataTable dt = Db.GetDataTable("usp_dealer_edit_event", parameters);
            EventModel obj = new EventModel();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    obj.EventName = Db.ToString(dr["event_name"]);
                    obj.StartDate = Db.ToDateTime(dr["start_date"]);
                    obj.EndDate = Db.ToDateTime(dr["end_date"]);
                    obj.Location = Db.ToString(dr["location"]);
                    obj.Mobile = Db.ToString(dr["mobileno"]);
                    // EventType is filled from the event_id column here, while GetEvent reads
                    // event_type.
                    obj.EventType = Db.ToString(dr["event_id"]);
                    obj.Description = Db.ToString(dr["description"]);
                    obj.ID = Db.ToInteger(dr["adm_event_id"]);
                    // The same "0" rule as GetEvent applies: every other value, including empty,
                    // counts as active.
                    obj.IsActive = (Db.ToString(dr["is_active"]) == "0" ? false : true);
                }
            }
            return obj;
        }

        /// <summary>
        /// Lists customer service bookings for a date range, search text, user, column and company.
        /// It always returns a list, which is empty when nothing matches.
        /// </summary>
        public IList<ServiceDetail> GetCustomerServices(ServiceModel obj)
        {
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@StartDate", obj.StartDate, SqlDbType.DateTime);
            parameters[1] = new DbParam("@EndDate", obj.EndDate, SqlDbType.DateTime);
            parameters[2] = new DbParam("@SearchText", obj.SearchText, SqlDbType.NVarChar);
            parameters[3] = new DbParam("@Session_UserId", obj.Session_UserId, SqlDbType.Int);
            parameters[4] = new DbParam("@ColumnName", obj.ColumnName, SqlDbType.NVarChar);
            parameters[5] = new DbParam("@companyId", obj.CompanyId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_get_customer_service", parameters);
            IList<ServiceDetail> list = new List<ServiceDetail>();
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    ServiceDetail model = new ServiceDetail();
                    // Each row maps to one ServiceDetail. Appointment and scheduled times are read
                    // both as display text and as slot ids, so a caller can show the slot and also
                    // match it against GetTimeSlots.
                    model.appointment_no = Db.ToString(dr["appointment_no"]);
                    model.appointment_date = Db.ToDateTime(dr["appointment_date"]);
                    model.chassis_no = Db.ToString(dr["chassis_no"]);
                    model.model_name = Db.ToString(dr["model_name"]);
                    model.first_name = Db.ToString(dr["firstname"]);
                    model.last_name = Db.ToString(dr["lastname"]);
                    model.mob_number = Db.ToString(dr["mob_number"]);
                    model.whatsapp_number = Db.ToString(dr["whatsapp_number"]);
                    model.reg_no = Db.ToString(dr["reg_no"]);
                    model.complaint = Db.ToString(dr["complaint"]);
                    model.scheduled_date = Db.ToDateTime(dr["scheduled_date"]);
                    model.Status = Db.ToString(dr["Status"]);
                    model.customer_id = Db.ToInteger(dr["mst_customer_id"]);
                    model.appointment_time = Db.ToString(dr["appointment_time_slot"]);
                    model.scheduled_time = Db.ToString(dr["scheduled_time_slot"]);
                    // Slot ids are integers that pair with TimeSlotMaster.ID from GetTimeSlots.
                    model.appointment_time_slot_id = Db.ToInteger(dr["appointment_time_slot_id"]);
                    model.scheduled_time_slot_id = Db.ToInteger(dr["scheduled_time_slot_id"]);
                    model.service_address = Db.ToString(dr["service_address"]);
                    model.service_type = Db.ToString(dr["service_type"]);
                    model.DealerCode = Db.ToString(dr["dealer_code"]);
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// Reads every time slot, with no parameters, as ID, Code and Name. It returns an empty
        /// list when there are none.
        /// </summary>
        public IList<TimeSlotMaster> GetTimeSlots()
        {
            List<TimeSlotMaster> TimeSlotMasterList = new List<TimeSlotMaster>();
            DbParam[] parameters = new DbParam[0];
            DataTable dt = Db.GetDataTable("usp_cust_get_time_slots", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    TimeSlotMaster model = new TimeSlotMaster();
                    model.ID = Db.ToInteger(dr["ID"]);
                    model.Code = Db.ToString(dr["Code"]);
                    model.Name = Db.ToString(dr["Name"]);
                    TimeSlotMasterList.Add(model);
                }
            }
            return TimeSlotMasterList;
        }

        /// <summary>
        /// Sets the scheduled date and time for the booking matched by appointment number and
        /// chassis. It returns the procedure's result column, or 0 when no row comes back.
        /// </summary>
        public int SaveScheduledDate(string AptNo, DateTime SchDate, string SchTime, string ChassisNo)
        {
            int retval = 0;
            DbParam[] parameters = new DbParam[4];

            parameters[0] = new DbParam("@AptNo", AptNo, SqlDbType.VarChar);
            // The date is sent as text in yyyy-MM-dd form, so any time-of-day part of SchDate is
            // dropped and only the calendar day reaches the procedure.
            parameters[1] = new DbParam("@SchDate", SchDate.ToString("yyyy-MM-dd"), SqlDbType.VarChar);
            parameters[2] = new DbParam("@SchTime", SchTime, SqlDbType.VarChar);
            parameters[3] = new DbParam("@ChassisNo", ChassisNo, SqlDbType.VarChar);


            DataTable dt = Db.GetDataTable("usp_save_service_scheduled_date", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                // If several rows come back, the last row's result is the one returned.
                foreach (DataRow dr in dt.Rows)
                {
                    retval = Db.ToInteger(dr["result"]);
                }
            }
            return retval;
        }

        /// <summary>
        /// Looks up a dealer's name and mobile number by dealer code. It always returns an object,
        /// with default fields when the code matches nothing, and the last row wins if several
        /// match.
        /// </summary>
        public DealerDetail GetDealerDetail(string dealer_code)
        {
            DealerDetail DealerDetail = new DealerDetail();
            DbParam[] parameters = new DbParam[1];

            parameters[0] = new DbParam("@dealer_code", dealer_code, SqlDbType.VarChar);

            DataTable dt = Db.GetDataTable("usp_get_dealer_detail_cust", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    DealerDetail.dealership_name = Db.ToString(dr["name"]);
                    DealerDetail.mob_number = Db.ToString(dr["mobile"]);
                }
            }
            return DealerDetail;
        }

        /// <summary>
        /// Fetches the device keys and message contents for a customer phone and dealer, for the
        /// service request flow. It returns null when there are no rows or no table.
        /// </summary>
        public IList<CustomerDeviceKey> GetCustomerDeviceKeyForServiceRequest(string CustPhone, int DealerID)
        {

            DbParam[] parameters = new DbParam[2];
            parameters[0] = new DbParam("@cust_phone", CustPhone, SqlDbType.VarChar);
            parameters[1] = new DbParam("@dealer_id", DealerID, SqlDbType.Int);
            DataTable dt = Db.GetDataTable("usp_en_get_customer_device_key_service_request", parameters);
            IList<CustomerDeviceKey> list = null;
            // The null table and the empty table are checked separately, but both end with a null
            // list.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    list = new List<CustomerDeviceKey>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        CustomerDeviceKey model = new CustomerDeviceKey();
                        model.device_key = Db.ToString(dr["device_key"]);
                        // device_type and contentsType are read as integers. Their meaning is
                        // defined by whatever consumes CustomerDeviceKey.
                        model.device_type = Db.ToInteger(dr["device_type"]);
                        model.contents = Db.ToString(dr["contents"]);
                        model.contentsId = Db.ToInteger(dr["contentsId"]);
                        model.contentsType = Db.ToInteger(dr["contentsType"]);
                        model.customer_id = Db.ToInteger(dr["customer_id"]);
                        model.CustomerMobile = Db.ToString(dr["CustomerMobile"]);
                        list.Add(model);
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// Lists the chassis linked to a customer id. It returns an empty list when none are found.
        /// </summary>
        public List<ChassisDetailForCust> GetLinkedChassis(int CustID)
        {
            List<ChassisDetailForCust> ChassisDetailForCustList = new List<ChassisDetailForCust>();
            DbParam[] parameters = new DbParam[1];
            // The integer customer id is sent with SqlDbType.VarChar, so the procedure receives it
            // as text.
            parameters[0] = new DbParam("@customerid", CustID, SqlDbType.VarChar);
            DataTable dt = Db.GetDataTable("usp_Get_Customer_chassis", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    ChassisDetailForCust ChassisDetailForCust = new ChassisDetailForCust();
                    ChassisDetailForCust.ChassisNo = Db.ToString(dr["ChassisNo"]);
                    // The display text joins the chassis number with the model in brackets. For
                    // example, ChassisNo "C1" and ModelName "M2" give "C1 (M2)". An empty model
                    // still yields "C1 ()".
                    ChassisDetailForCust.ChassisModel = Db.ToString(dr["ChassisNo"]) + " (" + Db.ToString(dr["ModelName"]) + ")";
                    ChassisDetailForCustList.Add(ChassisDetailForCust);
                }
            }
            return ChassisDetailForCustList;
        }
        /// <summary>
        /// Same mapping as GetLinkedChassis, but the customer is found by phone number instead of
        /// id.
        /// </summary>
        public List<ChassisDetailForCust> GetLinkedChassisCustPhone(string CustPhone)
        {
            List<ChassisDetailForCust> ChassisDetailForCustList = new List<ChassisDetailForCust>();
            DbParam[] parameters = new DbParam[1];
            parameters[0] = new DbParam("@customerphone", CustPhone, SqlDbType.VarChar);
            DataTable dt = Db.GetDataTable("usp_Get_Customer_chassis_by_phone", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    ChassisDetailForCust ChassisDetailForCust = new ChassisDetailForCust();
                    ChassisDetailForCust.ChassisNo = Db.ToString(dr["ChassisNo"]);
                    ChassisDetailForCust.ChassisModel = Db.ToString(dr["ChassisNo"]) + " (" + Db.ToString(dr["ModelName"]) + ")";
                    ChassisDetailForCustList.Add(ChassisDetailForCust);
                }
            }
            return ChassisDetailForCustList;
        }

        /// <summary>
        /// Links a chassis to a customer and appointment. It returns the procedure's result column,
        /// or 0 when no row comes back, and the last row's value wins if several are returned.
        /// </summary>
        public int SaveLinkedChassisCustPhone(int CustID, string AptNo, string ChassisNo)
        {
            int retval = 0;
            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@cust_id", CustID, SqlDbType.Int);
            parameters[1] = new DbParam("@apt_no", AptNo, SqlDbType.VarChar);
            parameters[2] = new DbParam("@chassis_no", ChassisNo, SqlDbType.VarChar);

            DataTable dt = Db.GetDataTable("usp_save_linked_Customer_chassis", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    retval = Db.ToInteger(dr["result"]);
                }
            }
            return retval;
        }

        /// <summary>
        /// Checks a chassis number through the procedure and returns its result column. A return of
        /// 0 can mean either that the procedure returned 0 or that it returned no rows at all.
        /// </summary>
        public int ValidateChassis(string ChassisNo)
        {
            int retval = 0;
            DbParam[] parameters = new DbParam[1];
            parameters[0] = new DbParam("@chassis_no", ChassisNo, SqlDbType.VarChar);
            DataTable dt = Db.GetDataTable("usp_validate_linked_Customer_chassis", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    retval = Db.ToInteger(dr["result"]);
                }
            }
            return retval;
        }

        /// <summary>
        /// Cancels the booking with the given appointment number and reason, then returns the
        /// details the procedure sends back for a cancellation message. When no row comes back, the
        /// entity's fields keep their defaults.
        /// </summary>
        public CancelSMSEntity CancelBooking(string AptNo, string Reason)
        {
            DbParam[] DBParams = new DbParam[2];
            DBParams[0] = new DbParam("@AptNo", AptNo, SqlDbType.VarChar);
            DBParams[1] = new DbParam("@Reason", Reason, SqlDbType.VarChar);

            CancelSMSEntity cse = new CancelSMSEntity();
            DataTable dt = Db.GetDataTable("usp_cancel_service_booking", DBParams);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // The appointment date and time come back as text, exactly as the procedure
                    // formats them. No DateTime parsing happens here.
                    cse.appointment_time = Db.ToString(dr["appointment_time"]);
                    cse.appointment_date = Db.ToString(dr["appointment_date"]);
                    cse.cust_contact = Db.ToString(dr["cust_contact"]);
                    cse.dealership = Db.ToString(dr["dealership"]);
                }
            }
            return cse;
        }

        /// <summary>
        /// Lists demo requests for a dealer within a date range and search text. It always returns
        /// a list, which is empty when there are no rows.
        /// </summary>
        public IList<DemoRequest> GetDemoRequest(DemoRequestModel obj)
        {
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@StartDate", obj.StartDate, SqlDbType.DateTime);
            parameters[1] = new DbParam("@EndDate", obj.EndDate, SqlDbType.DateTime);
            parameters[2] = new DbParam("@SearchText", obj.SearchText, SqlDbType.NVarChar);
            parameters[3] = new DbParam("@Session_DealerId", obj.Session_DealerId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_Demo_Request", parameters);

            IList<DemoRequest> list = new List<DemoRequest>();

            if (dt != null && dt.Rows.Count > 0)
            {
                // This replaces the empty list created above with another empty list before
                // filling it, so the result is the same either way.
                list = new List<DemoRequest>();
                foreach (DataRow dr in dt.Rows)
                {
                    DemoRequest model = new DemoRequest();
                    // The Name column fills first_name and the address column fills location.
                    model.first_name = Db.ToString(dr["Name"]);
                    model.mob_number = Db.ToString(dr["mobile_no"]);
                    model.request_date = Db.ToDateTime(dr["request_date"]);
                    model.location = Db.ToString(dr["address"]);
                    model.model_name = Db.ToString(dr["ModelName"]);
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// Same parameters and row mapping as GetDemoRequest, but reads accessory demo requests
        /// from their own procedure.
        /// </summary>
        public IList<DemoRequest> GetDemoRequestAccessory(DemoRequestModel obj)
        {
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@StartDate", obj.StartDate, SqlDbType.DateTime);
            parameters[1] = new DbParam("@EndDate", obj.EndDate, SqlDbType.DateTime);
            parameters[2] = new DbParam("@SearchText", obj.SearchText, SqlDbType.NVarChar);
            parameters[3] = new DbParam("@Session_DealerId", obj.Session_DealerId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_Demo_Request_Accessories", parameters);

            IList<DemoRequest> list = new List<DemoRequest>();

            if (dt != null && dt.Rows.Count > 0)
            {
                list = new List<DemoRequest>();
                foreach (DataRow dr in dt.Rows)
                {
                    DemoRequest model = new DemoRequest();
                    model.first_name = Db.ToString(dr["Name"]);
                    model.mob_number = Db.ToString(dr["mobile_no"]);
                    model.request_date = Db.ToDateTime(dr["request_date"]);
                    model.location = Db.ToString(dr["address"]);
                    model.model_name = Db.ToString(dr["ModelName"]);
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// Same parameters and row mapping as GetDemoRequest, but reads implement demo requests
        /// from their own procedure.
        /// </summary>
        public IList<DemoRequest> GetDemoRequestImplements(DemoRequestModel obj)
        {
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@StartDate", obj.StartDate, SqlDbType.DateTime);
            parameters[1] = new DbParam("@EndDate", obj.EndDate, SqlDbType.DateTime);
            parameters[2] = new DbParam("@SearchText", obj.SearchText, SqlDbType.NVarChar);
            parameters[3] = new DbParam("@Session_DealerId", obj.Session_DealerId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_Demo_Request_Implements", parameters);

            IList<DemoRequest> list = new List<DemoRequest>();

            if (dt != null && dt.Rows.Count > 0)
            {
                list = new List<DemoRequest>();
                foreach (DataRow dr in dt.Rows)
                {
                    DemoRequest model = new DemoRequest();
                    model.first_name = Db.ToString(dr["Name"]);
                    model.mob_number = Db.ToString(dr["mobile_no"]);
                    model.request_date = Db.ToDateTime(dr["request_date"]);
                    model.location = Db.ToString(dr["address"]);
                    model.model_name = Db.ToString(dr["ModelName"]);
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// Lists dealers in a state for a company, returning id, code and name for each. The dealer
        /// id and the iscdms text are also passed to the procedure, which decides how they filter.
        /// It returns an empty list when none match.
        /// </summary>
        public IList<Dealer2> GetStateDealersList(int companyId, int stateId, string iscdms, int dealerid)
        {
            IList<Dealer2> li = new List<Dealer2>();

            DbParam[] DbParams = new DbParam[4];
            DbParams[0] = new DbParam("@state_id", stateId, SqlDbType.Int);
            DbParams[1] = new DbParam("@company_id", companyId, SqlDbType.Int);
            DbParams[2] = new DbParam("@dealer_id", dealerid, SqlDbType.Int);
            // iscdms is sent as text, whatever value the caller supplies.
            DbParams[3] = new DbParam("@is_cdms", iscdms, SqlDbType.VarChar);

            DataTable dt = Db.GetDataTable("usp_mst_state_dealer_list", DbParams);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    Dealer2 model = new Dealer2();
                    model.Id = Db.ToInteger(dr["adm_dealer_id"]);
                    model.Code = Db.ToString(dr["code"]);
                    model.Name = Db.ToString(dr["name"]);
                    li.Add(model);
                }
            }

            return li;
        }

        /// <summary>
        /// Checks a chassis number for a stock transfer within a company and dealer. Only the first
        /// returned row is read: material, engine number, error message and result code. When no
        /// row comes back, the returned Dealer keeps its default values.
        /// </summary>
        public Dealer GetVerifyChasisNo(int companyId, string chasisNo, int dealerid)
        {
            Dealer rv = new Dealer();

            DbParam[] DbParams = new DbParam[3];
            DbParams[0] = new DbParam("@company_id", companyId, SqlDbType.Int);
            DbParams[1] = new DbParam("@dealer_id", dealerid, SqlDbType.Int);
            DbParams[2] = new DbParam("@chasis_no", chasisNo, SqlDbType.VarChar);

            DataTable dt = Db.GetDataTable("usp_stock_transfer_verify_chasisno", DbParams);

            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                rv.MaterialNo = Db.ToString(dr["material"]);
                rv.EngineNo = Db.ToString(dr["engine_no"]);
                rv.ErrorMsg = Db.ToString(dr["error_msg"]);
                // RetValue and ErrorMsg carry the procedure's verdict, so callers should read
                // these rather than relying on the other fields being filled.
                rv.RetValue = Db.ToInteger(dr["result"]);
            }

            return rv;
        }

        /// <summary>
        /// Returns one page of stock transfers between two dates, filtered by search text, company
        /// and dealer, and reports the total match count through recordsCount. Dates arrive as text
        /// and are converted to the database format before the call.
        /// </summary>
        public IList<StockTransfer> GetStockTransferList(string fromdate, string todate, int pageIndex, int pageSize, string filter, int companyId, out int recordsCount, int fetchAll = 0, int dealerId = 0)
        {
            // A non-empty from date is converted by Common.Common.FormatDate from the dd_MM_yyyy
            // pattern to FullDateDB. An empty one falls back to Common.Common.MinDateDB, which
            // leaves the range open at the start.
            if (fromdate != "")
            {
                fromdate = Common.Common.FormatDate(fromdate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            else
            {
                fromdate = Common.Common.MinDateDB;
            }
            if (todate != "")
            {
                todate = Common.Common.FormatDate(todate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            else
            {
                // An empty to date becomes the current local time in FullDateDB form. The
                // invariant culture keeps the digits and separators the same whatever the server's
                // culture is.
                todate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
            }

            IList<StockTransfer> rv = new List<StockTransfer>();

            DbParam[] dbParams = new DbParam[8];
            dbParams[0] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[1] = new DbParam("@from_date", fromdate, SqlDbType.VarChar);
            dbParams[2] = new DbParam("@to_date", todate, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@search", filter, SqlDbType.VarChar);
            // page_index and page_size pick the page, and fetch_all is passed along for the
            // procedure to apply. All three are used by the procedure, not by this code.
            dbParams[4] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[5] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[6] = new DbParam("@fetch_all", fetchAll, SqlDbType.Int);
            dbParams[7] = new DbParam("@dealerId", dealerId, SqlDbType.Int);

            // The procedure returns a DataSet, where table 0 holds the page's rows and table 1
            // holds the total count.
            DataSet ds = Db.GetDataSet("usp_stock_transfer_list_paging", dbParams);

            // recordsCount is set before the check so the out parameter is always assigned, and it
            // stays 0 when fewer than two tables come back.
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    StockTransfer st = new StockTransfer();
                    st.SourceDealerCode = Db.ToString(dr["from_dealer_code"]);
                    st.SourceCityName = Db.ToString(dr["from_dealer_city"]);
                    st.SourceStateName = Db.ToString(dr["from_dealer_state"]);
                    st.TractorSerialNumber = Db.ToString(dr["chasis_no"]);
                    st.MaterialCode = Db.ToString(dr["material"]);
                    st.EngineNumber = Db.ToString(dr["eng_no"]);
                    st.TransferDate = Db.ToString(dr["transfer_date"]);
                    st.DestinationDealerCode = Db.ToString(dr["to_dealer_code"]);
                    st.DestinationCityName = Db.ToString(dr["to_dealer_city"]);
                    st.DestinationStateName = Db.ToString(dr["to_dealer_state"]);
                    st.InvoiceNo = Db.ToString(dr["invoice_no"]);
                    st.InvoiceDate = Db.ToString(dr["invoice_date"]);
                    // The invoice, tax and total amounts are read as strings, so their formatting
                    // is whatever the procedure returns.
                    st.InvoiceAmt = Db.ToString(dr["invoice_amount"]);
                    st.TaxAmt = Db.ToString(dr["tax_amount"]);
                    st.TotalAmt = Db.ToString(dr["total_amount"]);

                    rv.Add(st);
                }

                // The total is read from the first row of the second table, so it counts every
                // match, not just the rows on this page.
                DataRow drCount = ds.Tables[1].Rows[0];
                if (drCount != null)
                {
                    recordsCount = Db.ToInteger(drCount["count"]);
                }
            }
            return rv;
        }
    }
}
