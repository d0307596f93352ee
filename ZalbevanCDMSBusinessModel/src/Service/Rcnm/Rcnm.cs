/*
 * Models for a staff record and for customer events. The Rcnm class extends BaseData with personal
 * details, two address blocks, related lookup lists and dealer links. The Satkar types cover an
 * event, its level and type, customer invitations, bulk-upload results and a photo gallery.
 * ResultResponse is the only type with logic: its constructor turns a status string into a bool.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Admin;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Zalbevan.CDMS.BusinessModel.Service.Rcnm
{
    /// <summary>
    /// One class serves as both an editable record and the carrier of its form's dropdown lists
    /// (states, villages, dealers) and a paged RcnmList.
    /// </summary>
    public class Rcnm : BaseData
    {
        public int TotalRecords { get; set; }
        public IList<Employee> RcnmList { get; set; }
        public IList<Village> VillageList { get; set; }
        /// <summary>
        /// StateList is typed as BaseData, so each state entry carries only BaseData's members.
        /// </summary>
        public IList<BaseData> StateList { get; set; }        
        public IList<Dealer> DealerList { get; set; }
        public string FatherName { get; set; }
        public int StateId { get; set; }
        public string JoinDate { get; set; }
        public string BirthDate { get; set; }
        public string BloodGroup { get; set; }
        /// <summary>
        /// Flags whether the second address block should mirror the first. Nothing in this class
        /// performs the copy.
        /// </summary>
        public bool IsCopyPermAddress { get; set; }

        /// <summary>
        /// Two address groups, prefixed C and P, share an identical shape. Each village is an int
        /// id, so an unset village reads as 0.
        /// </summary>
        public string CAddress1 { get; set; }
        public string CAddress2 { get; set; }
        public string CAddress3 { get; set; }
        public int CVillageId { get; set; }
        public string CCity { get; set; }
        public string CPin { get; set; }
        public string CPhone { get; set; }

        public string PAddress1 { get; set; }
        public string PAddress2 { get; set; }
        public string PAddress3 { get; set; }
        public int PVillageId { get; set; }
        public string PCity { get; set; }
        public string PPin { get; set; }
        public string PPhone { get; set; }
        /// <summary>
        /// Dealers are held both as one dealerid string and as the ListDealerID list. Each is set
        /// separately.
        /// </summary>
        public string dealerid { get; set; }
        /// <summary>
        /// Initialised to an empty list, so a new instance can be added to without a null check. A
        /// caller can still assign null.
        /// </summary>
        public List<string> ListDealerID { get; set; } = new List<string>();
        public string ImageName { get; set; }
        public string ImageUrl { get; set; }
    }

    public class SatkarEventsModel
    {
        public int Id { get; set; }
        public string EventName { get; set; }
        public string EventType { get; set; }
        public string EventDate { get; set; }
        public string EventLevel { get; set; }
        public string EventDescription { get; set; }
        public string EventAddress { get; set; }
        public string AttachmentName { get; set; }
        /// <summary>
        /// The location ids and Pincode are nullable, so an event can omit any part of its
        /// location.
        /// </summary>
        public int? StateID { get; set; }
        public int? DistrictID { get; set; }
        public int? TehsilID { get; set; }
        public int? CityID { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public int? Pincode { get; set; }
        public int C_By { get; set; }
    }

    public class EventLevel
    {
        public int LevelID { get; set; }
        public string LevelName { get; set; }
        public string LevelColor { get; set; }
    }

    public class EventType
    {
        public int EventID { get; set; }
        public string Event_Type { get; set; }
    }

    /// <summary>
    /// An operation outcome built only through its two-string constructor. Because there is no
    /// parameterless constructor, `new ResultResponse()` does not compile.
    /// </summary>
    public class ResultResponse
    {
        public bool ResultStatus { get; set; }
        public string ResultMessage { get; set; }

        public ResultResponse(string _ResultStatus, string _ResultMessage)
        {
            // The status becomes true only on an exact, case-sensitive match with "true". For
            // example, "true" gives true, while "True", "1" or null all give false.
            ResultStatus = (_ResultStatus == "true" ? true : false);
            ResultMessage = _ResultMessage;
        }
    }

    public class SatkarCustomerInviteModel
    {
        public int EventId { get; set; }
        public string CustomerName { get; set; }
        public string Mobile { get; set; }
        public int DistrictID { get; set; }
        public int StateID { get; set; }
        public string OwnedTractors { get; set; }
        public int C_By { get; set; }
    }

    public class SatkarEventsDetail
    {
        public int event_id { get; set; }
        public int event_detail_id { get; set; }
        public string event_name { get; set; }
        public string customer_name { get; set; }
        public string mobile { get; set; }
        public string state_name { get; set; }
        public string district_name { get; set; }
        public string owned_tractors { get; set; }
        public string initial_level { get; set; }
        public string final_level { get; set; }
        public string attachments { get; set; }
        public string is_Notification_Sent { get; set; }
        public int c_by { get; set; }
        public string customer_remarks { get; set; }
    }

    /// <summary>
    /// SNo is a plain int, while Rowno is nullable, so a row number can be absent on a failed row.
    /// </summary>
    public class SatkarBulkInviteResponse
    {
        public int SNo { get; set; }
        public int? Rowno { get; set; }
        public bool ResultStatus { get; set; }
        public string ResultMessage { get; set; }
    }

    /// <summary>
    /// Overall upload outcome plus per-row failures. ErrorResponseList stays null unless assigned.
    /// </summary>
    public class SatkarUploadResponse
    {
        public bool ResultStatus { get; set; }
        public string ResultMessage { get; set; }
        public List<SatkarBulkInviteResponse> ErrorResponseList { get; set; }

    }

    /// <summary>
    /// One gallery entry per event. ImageCount is stored apart from the imageDetails list, so it
    /// can be filled without loading the images.
    /// </summary>
    public class SatkarEventGallery
    {
        public int Event_ID { get; set; }
        public string EventName { get; set; }
        public string DisplayImage { get; set; }
        public int ImageCount { get; set; }
        public List<GalleryImageDetails> imageDetails { get; set; }
    }

    public class GalleryImageDetails
    {
        public string CustomerName { get; set; }
        public string mobile { get; set; }
        public string imageUrl { get; set; }
    }
}
