/*
 * Describes one job card in full when it is read back. It covers the header, customer and
 * location, tractor identity, inspection readings, complaints, jobs, parts, accessories, service
 * history, and warranty and service-due figures. M_GetServiceJobCardsResponse is the root, and its
 * collection properties hold the other types declared here plus the stage-two job and part line
 * types. Complaints nest their own observations, images and jobs. M_GetServiceJobCardsListResponse
 * is the lighter summary row held by the list wrapper: it repeats the header fields, adds count
 * strings, and has no nested lists.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetServiceJobCardsResponse
    {
        /// <summary>
        /// Creates every list property empty, so callers can add to or iterate over them without
        /// null checks. The public setters can still replace any list with null afterwards.
        /// </summary>
        public M_GetServiceJobCardsResponse()
        {
            Complaints = new List<M_JobCardComplaint>();
            CheckList = new List<int>();
            FuelImages = new List<M_JobcardImage>();
            Jobs = new List<M_ServiceStage2Job>();
          Parts = new List<M_ServiceStage2Part>();
            Accessories = new List<M_JobcardAccessory>();
            History = new List<M_ServiceHistory>();
            WarrantyTypesList = new List<WarrantyTypes>();
            Mechanic = new List<int>();
            
        }

        public int JobCardId { get; set; }
        public string JobCardNo { get; set; }
        public int JobType { get; set; }
        public int ServiceType { get; set; }
        public int ServiceSubType { get; set; }
        public int ServiceClassId { get; set; }
        public string IsInside { get; set; }
        public int BranchId { get; set; }
        public string Stage { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Tehsil { get; set; }
        public string Village { get; set; }
        public string Address { get; set; }
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int VillageId { get; set; }
        /// <summary>
        /// The dates on this type are strings, so their format is whatever the producer writes.
        /// Nothing here parses or validates them.
        /// </summary>
        public string JobCardDate { get; set; }
        public string JobCardCloseDate { get; set; }
        public string JobCardExDelDate { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string RegistrationNo { get; set; }
        public string ModelNo { get; set; }
        public string ModelName { get; set; }
        public string ModelImage { get; set; }
        public string CustomerPhoneNo { get; set; }
        public int HoursDriven { get; set; }
        /// <summary>
        /// These two fixed mechanic slots sit beside the Mechanic id list further down; this type
        /// does not keep the two in step.
        /// </summary>
        public int MechanicId1 { get; set; }
        public int MechanicId2 { get; set; }
        public int BayId { get; set; }
        /// <summary>
        /// FrLh, FrRh, RrLh and RrRh are four decimal readings. The stage-two save request carries
        /// four tyre pressure fields under different names, and nothing in these types maps one set
        /// onto the other.
        /// </summary>
        public decimal FrLh { get; set; }


        public decimal FrRh { get; set; }
        public decimal RrLh { get; set; }
        public decimal RrRh { get; set; }
        public decimal BatteryVoltage { get; set; }
        /// <summary>
        /// There is one fixed field per cell rather than a list. A cell with no reading keeps the
        /// default 0, which looks the same as a reading of zero.
        /// </summary>
        public decimal CellGravity1 { get; set; }
        public decimal CellGravity2 { get; set; }
        public decimal CellGravity3 { get; set; }
        public decimal CellGravity4 { get; set; }
        public decimal CellGravity5 { get; set; }
        public decimal CellGravity6 { get; set; }
        public string FailureDate { get; set; }
        public int FailureHours { get; set; }
        public int FailureOperationId { get; set; }
        /// <summary>
        /// Each complaint has its own Jobs list, and the card-level Jobs list below uses the same
        /// M_ServiceStage2Job type. That type carries jobcard_complaint_id for linking, and nothing
        /// here decides which list a job belongs in.
        /// </summary>
        public List<M_JobCardComplaint> Complaints { get; set; }
        public int FuelLevel { get; set; }
        /// <summary>
        /// Holds checklist ids as plain integers. This matches GeneralChecklists on the stage-two
        /// save request.
        /// </summary>
        public List<int> CheckList { get; set; }
        public List<M_JobcardImage> FuelImages { get; set; }
        public List<M_ServiceStage2Job> Jobs { get; set; }
        public List<M_ServiceStage2Part> Parts { get; set; }
        public List<M_JobcardAccessory> Accessories { get; set; }
        public decimal EstCost { get; set; }
        public string StandBy { get; set; }
        public int DelayReasonId { get; set; }
        public string OtherDelayReason { get; set; }
        public string AdditionalComments { get; set; }
        public string BroughtBy { get; set; }
        public string BroughtByPhone { get; set; }
        public string PurchaseDate { get; set; }
        public string LastServiceDate { get; set; }
        public int LastServiceHours { get; set; }
        public string NextDueDate { get; set; }
        public int NextDueHours { get; set; }
        public int WarrantyTypeId { get; set; }
        /// <summary>
        /// Stored as a string, unlike the integer hour fields around it, so it must be parsed
        /// before any comparison or arithmetic.
        /// </summary>
        public string install_hours { get; set; }
        
        public List<M_ServiceHistory> History { get; set; }
        public string ServiceDueDate { get; set; }
        public int ServiceDueHours { get; set; }
        public int ServiceDueHoursMaster { get; set; }
        public int ServiceDueDays { get; set; }
        public bool isRepairAlongService { get; set; }
        public List<WarrantyTypes> WarrantyTypesList { get; set; }
        public string WarrantyDate { get;  set; }
        /// <summary>
        /// The amount is a string here, so a consumer parses it before doing any calculation.
        /// </summary>
        public string PayableAmount { get;  set; }
        public int PrevServiceHours { get;  set; }
        public int PrevFailureHours { get; set; }
        public string PrevFailureDate { get; set; }
        public string ServiceBookingNo { get; set; }
        public List<int> Mechanic { get; set; }
        public int PDIHours { get; set; }
        public int FreeServicesCount { get; set; }
        public int PostSeasonServiceCount { get; set; }
        public bool isPostSeason { get; set; }
        public bool isFreeServices { get; set; }
        public int WarrantyHours { get; set; }
        public string PostSeasonWarrantyDate { get; set; }

        public int   ExtendedWarranty { get; set; }



        public int ModelId { get; set; }
    }
    /// <summary>
    /// Holds an accessory recorded on a job card, identified by material id and code, together with
    /// its images. The constructor starts Images empty.
    /// </summary>
    public class M_JobcardAccessory
    {
        public M_JobcardAccessory()
        {
            Images = new List<M_JobcardImage>();
        }
        public int JobcardAccessoryId { get; set; }
        public int MaterialId { get; set; }
        public string  MaterialCode { get; set; }
        public string  MaterialName { get; set; }
        public List<M_JobcardImage> Images { get; set; }
    }

    /// <summary>
    /// Holds an image reference with an id and a URL. It is shared by fuel images, complaint images
    /// and accessory images.
    /// </summary>
    public class M_JobcardImage
    {
        public int Id { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>
    /// An id and name pair listed in WarrantyTypesList. WarrantyTypeId on the job card is a
    /// separate integer, and this type does not check it against these ids.
    /// </summary>
    public class WarrantyTypes
    {
        public int Id { get; set; }
        public string  Name { get; set; }
    }

    /// <summary>
    /// Holds one complaint on a job card, with both ids and display names for its group and
    /// complaint. IsCustomerComplaint is a string flag on the same shape. The constructor starts
    /// Observations, Images and Jobs empty.
    /// </summary>
    public class M_JobCardComplaint
    {
        public M_JobCardComplaint()
        {
            Observations = new List<M_JobCardComplaintObservation>();
            Images = new List<M_JobcardImage>();
           Jobs = new List<M_ServiceStage2Job>();
        }
        public int JobCardComplaintId { get; set; }
        public string IsCustomerComplaint { get; set; }
        public int ComplaintGroupId { get; set; }
        public int ComplaintId { get; set; }
        public string ComplaintGroupName { get; set; }
        public string ComplaintName { get; set; }
        public string IsRepeatComplaint { get; set; }
        public List<M_JobCardComplaintObservation> Observations { get; set; }
        public List<M_JobcardImage> Images { get; set; }
        /// <summary>
        /// An integer stage number kept in addition to the string Stage on the job card.
        /// </summary>
        public int created_stage { get; set; }
        public List<M_ServiceStage2Job> Jobs { get; set; }

    }

    /// <summary>
    /// Pairs an actual complaint with an observation. Each has both an id and its text, and Remarks
    /// is free text.
    /// </summary>
    public class M_JobCardComplaintObservation
    {
        public int JobCardComplaintObservationId { get; set; }
        public int ActComplaintId { get; set; }
        public string ActComplaint { get; set; }
        public int ObservationId { get; set; }
        public string Observation { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Holds one summary row for job card lists. It has no collections, so it needs no constructor.
    /// The four count properties are strings.
    /// </summary>
    public  class M_GetServiceJobCardsListResponse
    {
        public int JobCardId { get; set; }
        public string JobCardNo { get; set; }
        public int JobType { get; set; }
        public int ServiceType { get; set; }
        public int ServiceSubType { get; set; }
        public int ServiceClassId { get; set; }
        public string IsInside { get; set; }
        public int BranchId { get; set; }
        public string Stage { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Tehsil { get; set; }
        public string Village { get; set; }
        public string Address { get; set; }
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int VillageId { get; set; }
        public string JobCardDate { get; set; }
        public string JobCardCloseDate { get; set; }
        public string JobCardExDelDate { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string RegistrationNo { get; set; }
        public string ModelNo { get; set; }
        public string ModelName { get; set; }
        public string ModelImage { get; set; }
        public string CustomerPhoneNo { get; set; }
        public bool isRepairAlongService { get; set; }
        public string openjobCardCount { get; set; }
        public string closejobCardCount { get; set; }
        public string invoicejobCardCount { get; set; }
        public string pendinginvoicejobCardCount { get; set; }
        public int PDIHours { get; set; }
    }
}
