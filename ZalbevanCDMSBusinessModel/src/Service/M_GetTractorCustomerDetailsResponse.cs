/*
 * Describes a tractor together with its owner, location, sale and warranty status, and service-due
 * figures. It also carries flat lists of past job cards, parts, customer complaints, observations
 * and appointments. These lists are not nested. Each part, complaint, observation and appointment
 * row carries a JobcardId, and a consumer groups the rows under the M_ServiceHistory entry with
 * the same id. M_EligibleChassisRequest and M_EligibleChassisResponse form a separate pair for
 * looking up chassis numbers by customer or chassis.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetTractorCustomerDetailsResponse
    {
        /// <summary>
        /// Starts all five lists empty, so an empty history serializes and iterates as an empty
        /// list rather than null.
        /// </summary>
        public M_GetTractorCustomerDetailsResponse()
        {
            History = new List<M_ServiceHistory>();
            Parts = new List<M_ServiceHistory_Part>();
            CustomerComplaints = new List<M_ServiceHistory_Customer_Complaint>();
            ActualObservations = new List<M_ServiceHistory_Actual_Complaint_Observation>();
            Appointments = new List<M_Service_Appointment>();
        }
        public string WarrantyDate { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerMobileNo { get; set; }
        public string AppointmentNo { get; set; }
        public string AppointmentDate { get; set; }
        public string ModelNo { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string TractorPurchaseDate { get; set; }
        public string TractorRegistrationNo { get; set; }
        public string TractorColor { get; set; }
        /// <summary>
        /// TractorModelId and MaterialId are separate integer fields, and this type does not relate
        /// them.
        /// </summary>
        public int TractorModelId { get; set; }
        public int LastServiceHours { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Tehsil { get; set; }
        public string Village { get; set; }
        public string Block { get; set; }
        public string Post { get; set; }
        public string Pincode { get; set; }
        public string LastServiceDate { get; set; }
        public string LastServiceType { get; set; }
        public int InstallHours { get; set; }
        public string MaterialCode { get; set; }
        public int MaterialId { get; set; }
        public int PrevServiceHours { get; set; }
        public int PrevFailureHours { get; set; }
        public string PrevFailureDate { get; set; }
        public string BillingDate { get; set; }
        public string DealerCode { get; set; }
        public string PayableAmount { get; set; }
        public int HoursDriven { get; set; }
        public string ServiceDueDate { get; set; }
        public int ServiceDueDays { get; set; }
        public int ServiceDueHours { get; set; }
        /// <summary>
        /// This flag is set by the producer and is not computed here from WarrantyDate,
        /// WarrantyHours or ExtendedWarranty. Those values can disagree with it.
        /// </summary>
        public bool isUnderWarranty { get; set; }
        public int ServiceDueHoursMaster { get; set; }
        /// <summary>
        /// Each entry's JobcardId is the key the other four lists point to. For example, a Parts
        /// row with JobcardId 12 belongs under the History entry whose JobcardId is 12.
        /// </summary>
        public List<M_ServiceHistory> History { get; set; }
        public List<M_ServiceHistory_Part> Parts { get; set; }
        public List<M_ServiceHistory_Customer_Complaint> CustomerComplaints { get; set; }
        public List<M_ServiceHistory_Actual_Complaint_Observation> ActualObservations { get; set; }
        public List<M_Service_Appointment> Appointments { get; set; }

        public string ServiceBookingNo { get; set; }
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int VillageId { get; set; }
        public int PDIHours { get;  set; }

        public int FreeServicesCount { get; set; }
        public int PostSeasonServiceCount { get; set; }
        public bool isPostSeason { get; set; }
        public bool isFreeServices { get; set; }
        public string PostSeasonWarrantyDate { get; set; }
        public int WarrantyHours { get; set; }

        public int ExtendedWarranty { get; set; }
    }

    /// <summary>
    /// Holds one past job card. JobType, ServiceType and ServiceSubType are strings here, unlike
    /// the integer fields of the same names on the job card response, and ServiceSubTypeId keeps
    /// the numeric sub-type.
    /// </summary>
    public class M_ServiceHistory
    {
        public string JobType { get; set; }
        public string ServiceType { get; set; }
        public string ServiceSubType { get; set; }
        public string JobcardNo { get; set; }
        public string ServiceDate { get; set; }
        public int ServiceHours { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public decimal InvoiceAmount { get; set; }
        public int JobcardId { get; set; }
        public int ServiceSubTypeId { get; set; }
    }
    /// <summary>
    /// Holds one part used on a past job card. Qty is a decimal, so it can hold fractional
    /// quantities.
    /// </summary>
    public class M_ServiceHistory_Part
    {
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public decimal Qty { get; set; }
        public string BillType { get; set; }
        public string BillTo { get; set; }
        public int JobcardId { get; set; }
    }
    /// <summary>
    /// Holds one customer complaint from a past job card, given as group and complaint text and
    /// linked back by JobcardId.
    /// </summary>
    public class M_ServiceHistory_Customer_Complaint
    {
        public string ComplaintGroup { get; set; }
        public string ComplaintName { get; set; }
        public int JobcardId { get; set; }
    }
    /// <summary>
    /// Holds one actual complaint and observation pair from a past job card, linked back by
    /// JobcardId.
    /// </summary>
    public class M_ServiceHistory_Actual_Complaint_Observation
    {
        public string ActualComplaint { get; set; }
        public int JobcardId { get; set; }
        public string Observation { get; set; }
    }

    /// <summary>
    /// Holds one appointment with both a booking date and an appointment date, both stored as
    /// strings and linked to a job card by JobcardId.
    /// </summary>
    public class M_Service_Appointment
    {
        public int AppointmentId { get; set; }
        public string AppointmentNo { get; set; }
        public string AppointmentDate { get; set; }
        public string BookingDate { get; set; }
        public int JobcardId { get; set; }
    }

    /// <summary>
    /// Request for looking up eligible chassis numbers by customer name or chassis. It does not
    /// inherit M_BaseData, so it declares its own user, branch, dealer and company ids.
    /// </summary>
    public class M_EligibleChassisRequest
    {
        public int UserId { get; set; }
        public int BranchId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public string CustomerName { get; set; }
        public string ChasisNo { get; set; }
        /// <summary>
        /// Defaults to "Y" when the caller does not set it. On M_GetTractorCustomerDetails,
        /// ActiveJob starts null instead.
        /// </summary>
        public string ActiveJob { get; set; } = "Y";
    }

    /// <summary>
    /// Holds one matching chassis with its dealer, material and billing date. Result is an integer
    /// whose meaning this type does not define.
    /// </summary>
    public class M_EligibleChassisResponse
    {
        public string ChasisNo { get; set; }
        public string MaterialCode { get; set; }
        public string DealerCode { get; set; }
        public string BillingDate { get; set; }
        public int Result { get; set; }
        public string CustomerName { get; set; }
        public string DisplayName { get; set; }
        public int SalInstallProcessId { get; set; }
    }
}
