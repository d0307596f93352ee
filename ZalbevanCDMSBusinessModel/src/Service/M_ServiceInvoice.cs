/*
 * Gathers request and response shapes for listing service invoices, PDI and readiness records,
 * closing a stage-2 jobcard, and PDI document details. The three list requests add string date
 * bounds to M_BaseData, and two of them also add a string IsDone filter.
 * M_GetServiceInvoicesResponse reuses the invoice amount grid of M_SaveServiceInvoice and adds
 * customer, tractor, checklist, complaint, mechanic and inspection data. Response collections
 * start as empty lists, while the request-side lists in the stage-2 classes start as null.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetServiceInvoices : M_BaseData
    {
        /// <summary>
        /// The dates are strings, so their format is whatever the reading side parses. Nothing here
        /// checks that FromDate is not later than ToDate.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }
    public class M_GetPdiDetails : M_BaseData
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        /// <summary>
        /// IsDone is a string, not a bool, and its accepted values are fixed by whatever reads it.
        /// </summary>
        public string IsDone { get; set; }
    }
    /// <summary>
    /// Describes one PDI record for a received tractor. Its OE items, dealer checklist entries and
    /// PDI types start as empty lists, so a record without them can still be looped over.
    /// </summary>
    public class M_GetPdiDetailsResponse
    {
        public int PDIId { get; set; }
        public int TractorReceivedId { get; set; }
        public string TractorReceivedDate { get; set; }
        public string TractorModel { get; set; }
        public string ModelImage { get; set; }
        public string MaterialCode { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string TractorColor { get; set; }
        public string GRNdate { get; set; }
        public string TransportGRNNo { get; set; }
        /// <summary>
        /// M_OEDetail comes from the Sales namespace imported above.
        /// </summary>
        public List<M_OEDetail> OEItems { get; set; } = new List<M_OEDetail>();
        public List<M_Dealer_Checklist> CheckListItems { get; set; } = new List<M_Dealer_Checklist>();
        /// <summary>
        /// isRePDI is an int, not a bool. The model does not tie LastPDIDate and LastPDIHours to
        /// its value.
        /// </summary>
        public int isRePDI { get; set; }
        public string LastPDIDate { get; set; }
        public int LastPDIHours { get; set; }
        public string PDIDate { get; set; }
        /// <summary>
        /// ServiceHours is a string while LastPDIHours is an int, so comparing them needs parsing
        /// first.
        /// </summary>
        public string ServiceHours { get; set; }
        public string Remarks { get; set; }
        public List<PDITypeModel> PDITypesList { get; set; } = new List<PDITypeModel>();
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public int MechanicId { get; set; }
        public int BayId { get; set; }
        public string DriverName { get; set; }
        public int ModelId { get; set; }
        public int PDITypeId { get; set; }
    }

    /// <summary>
    /// The element type of CheckListItems above: a checklist id paired with free-text remarks.
    /// </summary>
    public class M_Dealer_Checklist
    {
        public int ChecklistId { get; set; }
        public string Remarks { get; set; }
    }
    public class M_GetReadinessDetails : M_BaseData
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string IsDone { get; set; }
    }

    /// <summary>
    /// Describes one readiness record. Its accessories and checklist lists start empty rather than
    /// null.
    /// </summary>
    public class M_GetReadinessDetailsResponse
    {
        public int Id { get; set; }
        public string CustomerName { get; set; }
        public string NPCCNo { get; set; }
        public string ChasisNo { get; set; }
        public string DeliveryDate { get; set; }
        public string AllotmentDate { get; set; }
        /// <summary>
        /// Allotment date and time are kept as two separate strings and are not combined here.
        /// </summary>
        public string AllotmentTime { get; set; }
        public string ReadinessDate { get; set; }
        public string Img { get; set; }
        public string ModelName { get; set; }
        public string MobileNumber { get; set; }
        public string Village { get; set; }
        public string District { get; set; }
        public List<M_ReadinessAccessories> ReadinessAccessories { get; set; } = new List<M_ReadinessAccessories>();
        public List<M_Readiness_Checklist> ReadinessChecklist { get; set; } = new List<M_Readiness_Checklist>();
    }
    public class M_ReadinessAccessories
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int Quantity { get; set; }
    }
    /// <summary>
    /// This class has both ChecklistId and Id, and IsActive is a string. Nothing here relates the
    /// two ids.
    /// </summary>
    public class M_Readiness_Checklist
    {
        public int ChecklistId { get; set; }
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string IsActive { get; set; }
    }

    /// <summary>
    /// Uses the same closing fields as M_SaveJobcardClose but carries actual complaints instead of
    /// a flat job list. ActualComplaints has no initializer, so it is null unless set.
    /// </summary>
    public class M_CloseServiceJobCardStage2 : M_BaseData
    {
        public int JobcardId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime ServiceDueDate { get; set; }
        public int ServiceDueHours { get; set; }
        public DateTime CloseDate { get; set; }
        public int DelayReasonId { get; set; }
        public string OtherDelayReason { get; set; }
        public string Comments { get; set; }
        public List<M_AddStage2ActualComplaint> ActualComplaints { get; set; }
    }

    /// <summary>
    /// Describes one actual complaint, holding both customer-complaint and observation ids and
    /// texts. Its Jobs list nests the jobs under that complaint and is null unless set.
    /// </summary>
    public class M_AddStage2ActualComplaint
    {
        public int JobCardCustComplaintId { get; set; }
        public int JobCardObservationId { get; set; }
        public int CustComplaintGroupId { get; set; }
        public int CustComplaintId { get; set; }
        public int ActComplaintId { get; set; }
        public int ObservationId { get; set; }
        public string CustComplaintDecp { get; set; }
        public string ActComplaintDecp { get; set; }
        public string Observation { get; set; }
        public string Remarks { get; set; }
        public List<M_ServiceStage2Job> Jobs { get; set; }

    }

    /// <summary>
    /// This reply to the stage-2 close carries the jobcard id, an int status and a message.
    /// </summary>
    public class M_CloseServiceJobCardStage2Response
    {
        public int JobCardId { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// The read-side counterpart of M_SaveServiceInvoice. It uses the same Misc, Bill and NonBill
    /// amount fields under the same names, followed by customer, tractor, service and stage-2
    /// inspection data.
    /// </summary>
    public class M_GetServiceInvoicesResponse
    {
        public int InvoiceId { get; set; }
        public string InvoiceStage { get; set; }
        public int JobCardId { get; set; }
        public string JobCardNo { get; set; }
        public string JobCardDate { get; set; }
        public string JobCardCloseDate { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerPhoneNo { get; set; }
        public string CustomerDistrict { get; set; }
        public string CustomerTehsil { get; set; }
        public string CustomerVillage { get; set; }
        public string Location { get; set; }
        public string ChasisNo { get; set; }
        public string RegistrationNo { get; set; }
        public string ModelNo { get; set; }
        public string ModelName { get; set; }
        public string ModelImage { get; set; }
        public string DeliveryNo { get; set; }
        public string DeliveryDate { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        /// <summary>
        /// LatestInvoiceDate is a separate string beside InvoiceDate, and nothing here sets one
        /// from the other.
        /// </summary>
        public string LatestInvoiceDate { get; set; }
        public string IsPerforma { get; set; }
        public string MiscIsDiscount { get; set; }
        public string MiscDescription { get; set; }
        public string MiscIsFixed { get; set; }
        public Decimal MiscValue { get; set; }
        public Decimal MiscAmount { get; set; }
        public Decimal BillRegLab { get; set; }
        public Decimal BillRegParts { get; set; }
        public Decimal BillSubLab { get; set; }
        public Decimal BillSubParts { get; set; }
        public Decimal BillTaxLab { get; set; }
        public Decimal BillTaxParts { get; set; }
        public Decimal BillDiscLab { get; set; }
        public Decimal BillDiscParts { get; set; }
        public Decimal NonBillWrtyLab { get; set; }
        public Decimal NonBillWrtyParts { get; set; }
        public Decimal NonBillFreeLab { get; set; }
        public Decimal NonBillFreeParts { get; set; }
        public Decimal NonBillRedoLab { get; set; }
        public Decimal NonBillRedoParts { get; set; }
        public Decimal NonBillTaxLab { get; set; }
        public Decimal NonBillTaxParts { get; set; }
        public Decimal NonBillDiscLab { get; set; }
        public Decimal NonBillDiscParts { get; set; }
        public Decimal TotalValue { get; set; }
        public Decimal FinalInvoice { get; set; }
        public int ModeOfPaymentId { get; set; }
        public int HoursDriven { get; set; }
        /// <summary>
        /// ServiceTypeId is an int, while the ServiceType text further down is a separate field.
        /// </summary>
        public int ServiceTypeId { get; set; }
        public string NextDueDate { get; set; }
        public int NextDueHours { get; set; }
        public int DelayReasonId { get; set; }
        public string OtherDelayReason { get; set; }
        public string AdditionalComments { get; set; }
        /// <summary>
        /// All six lists start empty, so a response with no jobs, parts, sublets, checklist rows,
        /// complaints or mechanics is still safe to loop over.
        /// </summary>
        public List<M_ServiceStage2Job> Jobs { get; set; } = new List<M_ServiceStage2Job>();
        public List<M_ServiceStage2Part> Parts { get; set; } = new List<M_ServiceStage2Part>();
        public List<M_ServiceInvoiceSublet> Sublets { get; set; } = new List<M_ServiceInvoiceSublet>();
        public List<M_ServiceInvoiceChecklist> Checklist { get; set; } = new List<M_ServiceInvoiceChecklist>();
        public List<M_JobCardComplaint> Complaints { get; set; } = new List<M_JobCardComplaint>();
        /// <summary>
        /// Mechanic is a list of int ids, whereas M_SaveJobcardStage2 takes Mechanic1Id and
        /// Mechanic2Id as two fields.
        /// </summary>
        public List<int> Mechanic { get; set; } = new List<int>();
        public string JobCardExDelDate { get; set; }
        public int JobTypeId { get; set; }
        /// <summary>
        /// These readings are strings with snake_case names, unlike the decimal BatteryCelGravity
        /// and tyre pressure fields of M_SaveJobcardStage2, so any arithmetic on them needs parsing
        /// first.
        /// </summary>
        public string cell_gravity_1 { get; set; }
        public string cell_gravity_2 { get; set; }
        public string cell_gravity_3 { get; set; }
        public string cell_gravity_4 { get; set; }
        public string cell_gravity_5 { get; set; }
        public string cell_gravity_6 { get; set; }
        public string fr_lh_pressure { get; set; }
        public string fr_rh_pressure { get; set; }
        public string battery_voltage { get; set; }
        public string fuel_level { get; set; }
        public string rr_rh_pressure { get; set; }
        public string rr_lh_pressure { get; set; }
        public string TractorPurchaseDate { get; set; }
        public string isRepairAlongService { get; set; }
        public string StateName { get; set; }
        /// <summary>
        /// StateId and StateName sit side by side, and nothing here checks that they agree.
        /// </summary>
        public int StateId { get; set; }

        /// <summary>
        /// These totals are double while the amount fields above are Decimal. Mixing them needs an
        /// explicit cast, and a value such as 0.1 has no exact double form.
        /// </summary>
        public double BillTotalLab { get; set; }
        public double BillTotalParts { get; set; }
        public double BillTotalValue { get; set; }
        public double BillFinalInvoice { get; set; }
        public double NonBillTotalLab { get; set; }
        public double NonBillTotalParts { get; set; }
        public string FatherName { get; set; }
        public string EngineNo { get; set; }
        public string ServiceType { get; set; }
    }

    /// <summary>
    /// Pairs a job list and a sublet list, both starting empty.
    /// </summary>
    public class M_GetJobsAndSublets
    {
        public List<M_ServiceStage2Job> Jobs { get; set; } = new List<M_ServiceStage2Job>();
        public List<M_ServiceInvoiceSublet> Sublets { get; set; } = new List<M_ServiceInvoiceSublet>();
    }

    /// <summary>
    /// A flat record for a PDI document. Its dealer, transport, tractor, battery and tyre fields
    /// are all strings, and CheckList starts empty.
    /// </summary>
    public class M_PDI_Details
    {
        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerCode { get; set; }
        public string DealerLocation { get; set; }
        public string DealerAddress { get; set; }
        public string DealerGST { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }
        public string PDINo { get; set; }
        public string PDIDate { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string TransportName { get; set; }
        public string TransportGRNNo { get; set; }
        public string VehRegNo { get; set; }
        public string ReceivingDate { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string Model { get; set; }
        public string FIPNo { get; set; }
        public string BatteryNo { get; set; }
        public string BatteryName { get; set; }
        public string LeftFront { get; set; }
        public string RightFront { get; set; }
        public string LeftRear { get; set; }
        public string RightRear { get; set; }
        public string PDIDoneBy { get; set; }
        public string CreatedBy { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public List<M_PDI_Checklist> CheckList { get; set; } = new List<M_PDI_Checklist>();
        public string Observations { get; set; }
        public string DriverName { get; set; }

        public string PDIHours { get; set; }
    }

    public class M_PDI_Checklist
    {
        /// <summary>
        /// SrNo is an int separate from Id, and nothing here assigns or orders it.
        /// </summary>
        public int SrNo { get; set; }
        public string Name { get; set; }
        public string Remarks { get; set; }
        public int Id { get; set; }
        public string Code { get; set; }
        public string IsActive { get; set; }
    }
    /// <summary>
    /// A checklist entry tagged with an int pdiType and a ModelId alongside its code, name and
    /// string IsActive.
    /// </summary>
    public class M_Machinery_PDI_Checklist
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string IsActive { get; set; }
        public int pdiType { get; set; }
        public int ModelId { get; set; }
    }
    /// <summary>
    /// This request carries only a ModelId and, unlike the other requests here, does not extend
    /// M_BaseData.
    /// </summary>
    public class M_Machinery_PDI_Checklist_reuqest
    {
        public int ModelId { get; set; }
    }
}
