/*
 * Request and reply shapes for presales prospects. They include a full prospect with contact,
 * address, follow-up, exchange and fleet details, an end-result record for an enquiry, attachment
 * and photo requests, and consent lookups. A sync request and a sync reply bundle prospects,
 * notifications and target stats. Newtonsoft attributes on M_Prospect decide some of its JSON key
 * names. M_Prospect_FM mirrors M_Prospect's leading fields with its dates as strings.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    public class M_EmployeePhotoRequest : M_BaseData
    {
        public string FileName { get; set; }
    }

    /// <summary>
    /// The three reason ids are plain ints, so an unsent reason reads as 0. Both dates are
    /// non-nullable and fall back to DateTime.MinValue.
    /// </summary>
    public class M_EndResult : M_BaseData
    {
        public int EnquiryId { get; set; }
        public int DecisionId { get; set; }
        public int ModelId { get; set; }
        public int ManfacturerId { get; set; }
        public string ChasisNumber { get; set; }
        public DateTime PurchaseDate { get; set; }
        public DateTime CloseDate { get; set; }
        public int ReasonId { get; set; }
        public int Reason1Id { get; set; }
        public int Reason2Id { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Nullable members such as ProspectId, State and FollowUpDate stay null when omitted. Plain
    /// ints such as ModelId and VillageId become 0, and ExpDeliveryDate becomes DateTime.MinValue.
    /// </summary>
    public class M_Prospect : M_BaseData
    {
        public int? ProspectId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MobileNumber { get; set; }
        public string WhatsAppNumber { get; set; }
        public int LanguageId { get; set; }
        public int ModelId { get; set; }
        public int VariantId { get; set; }
        public DateTime ExpDeliveryDate { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public int? State { get; set; }
        public int? District { get; set; }
        public int? Tehsil { get; set; }
        public int VillageId { get; set; }
        public int? Post { get; set; }
        public int? Block { get; set; }
        public string Pincode { get; set; }
        public DateTime? FollowUpDate { get; set; }
        public int? EmployeeId { get; set; }
        public int? FinanceModeId { get; set; }
        public DateTime? EnquiryDate { get; set; }
        public string AadharNo { get; set; }
        public string Lat { get; set; }
        public string Lng { get; set; }
        public long SyncId { get; set; }
        public string LeadType { get; set; }
        public string ConsentImage { get; set; }
        public string is_web { get; set; }
        public decimal? ExchangeAmount { get; set; }
        public int? exchangedTractorModelID { get; set; }
        public int? ExchangeModelId { get; set; }
        public int? ExchangeModelYear { get; set; }
        public int SaleType { get; set; }
        public int Vehicle_Color_Id { get; set; }
        /// <summary>
        /// Newtonsoft reads and writes this under the key Total_Units, so a JSON key named
        /// VehicleQuantity does not map here.
        /// </summary>
        [JsonProperty("Total_Units")]
        public int VehicleQuantity { get; set; }
        /// <summary>
        /// Carried under the JSON key Fleet.
        /// </summary>
        [JsonProperty("Fleet")]
        public int Customer_Type { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        /// <summary>
        /// Carried under the JSON key GstNumber.
        /// </summary>
        [JsonProperty("GstNumber")]
        public string GSTIN { get; set; }
        /// <summary>
        /// JsonIgnore keeps Title out of Newtonsoft input and output, so it holds only values set
        /// in code.
        /// </summary>
        [JsonIgnore]
        public string Title { get; set; }
        public string PanCardNumber { get; set; }
        public string Email { get; set; }
        public string Telephone { get; set; }
        public string CustomerPhoto { get; set; }
        public int FollowUpActionId { get; set; }
        public int FollowUpPurposeId { get; set; }
        public string FollowupRemark { get; set; }
        /// <summary>
        /// No initializer, so FleetDetails is null when the payload omits it.
        /// </summary>
        public List<FleetDetail> FleetDetails { get; set; }
    }

    /// <summary>
    /// Every member is nullable, so a fleet row can leave out make, model or quantity without them
    /// becoming 0.
    /// </summary>
    public class FleetDetail
    {
        public int? FleetId { get; set; }
        public int? FleetMake { get; set; }
        public int? FleetModel { get; set; }
        public int? FleetQuantity { get; set; }
    }
    /// <summary>
    /// Carries M_Prospect's fields up to SyncId without VariantId. ExpDeliveryDate, FollowUpDate
    /// and EnquiryDate are strings, so no date parsing happens on deserialization, and it has no
    /// JSON renames.
    /// </summary>
    public class M_Prospect_FM : M_BaseData
    {
        public int? ProspectId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MobileNumber { get; set; }
        public string WhatsAppNumber { get; set; }
        public int LanguageId { get; set; }
        public int ModelId { get; set; }
        public string ExpDeliveryDate { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public int? State { get; set; }
        public int? District { get; set; }
        public int? Tehsil { get; set; }
        public int VillageId { get; set; }
        public int? Post { get; set; }
        public int? Block { get; set; }
        public string Pincode { get; set; }
        public string FollowUpDate { get; set; }
        public int? EmployeeId { get; set; }
        public int? FinanceModeId { get; set; }
        public string EnquiryDate { get; set; }
        public string AadharNo { get; set; }
        public string Lat { get; set; }
        public string Lng { get; set; }
        public long SyncId { get; set; }
    }

    public class Consent_Number
    {
        public string MobileNumber { get; set; }
    }

    public class Consent_Status
    {
        public string EnquiryStatus { get; set; }
        public string MobileNumber { get; set; }
    }

    /// <summary>
    /// Mixes the prospect id and file details with Result and Message fields in one type.
    /// </summary>
    public class M_ProspectAttachment : M_BaseData
    {
        public int ProspectId { get; set; }
        public int Result { get; set; }
        public string FileType { get; set; }
        public string FileName { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// All three time values are strings, and type is a plain int whose values are not defined
    /// here.
    /// </summary>
    public class M_SyncRequest : M_BaseData
    {
        public string LastSyncTime { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public int type { get; set; }
    }


    /// <summary>
    /// All three lists start empty, so a reply with nothing to sync serializes empty arrays rather
    /// than nulls.
    /// </summary>
    public class M_TransactionResponse
    {
        public string Date { get; set; }
        public List<M_Prospect_lead> Prospects { get; set; } = new List<M_Prospect_lead>();
        public List<Sync.M_Notification> NotificationList { get; set; } = new List<Sync.M_Notification>();
        public List<M_EmployeeTargetStat> TargetList { get; set; } = new List<M_EmployeeTargetStat>();
    }
}
