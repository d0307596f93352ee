/*
 * Plain data classes for the sales side of the system, with no methods, so the only behaviour is
 * the property initializers. M_Prospect_lead is the central record. It holds lead, customer, sale
 * order, allotment, delivery challan, invoice, payment and exchange values together, and
 * M_InvoiceResponse_FM groups instances of it into two lists. The other classes carry follow-up,
 * end-result, bulk transfer, quotation, gate pass and stock transfer data, and several request
 * types inherit M_BaseData. Some collection properties start as empty lists and others stay null
 * until set, so a caller must check which kind a property is before enumerating it.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    /// <summary>
    /// One flat record that keeps every stage's fields side by side instead of in nested stage
    /// objects, so the same instance can be filled at any point in a lead's life. Fields for a
    /// stage that was never filled keep their defaults: 0 for ints and decimals and null for
    /// strings. Because of this, the type alone can't tell an unset Id apart from a real Id of 0.
    /// </summary>
    public class M_Prospect_lead
    {
       
        /// <summary>
        /// These default to 1 and 10, so an instance built without setting them carries page 1 with
        /// ten rows per page; nothing here bounds them, so 0 or negative values are kept as given.
        /// </summary>
        public int page { get; set; } = 1;
        public int pageSize { get; set; } = 10;
        public int ProspectId { get; set; }
        public string ProspectCode { get; set; }
        public string CustomerName { get; set; }

        public string FatherName { get; set; }
        public string Mobile { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Location is held twice, as numeric Ids and as display strings (Village, City, State,
        /// Tehsil, Block, Post); the class keeps no link between them, so changing one does not
        /// update the other.
        /// </summary>
        public int VillageId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int BlockId { get; set; }
        public int PostId { get; set; }
        public string Village { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public int StateId { get; set; }
        /// <summary>
        /// A plain counter with no logic attached; it changes only when a caller assigns it.
        /// </summary>
        public int Noofvisit { get; set; }
        public string Address { get; set; }
        public string Pincode { get; set; }
        public string Tehsil { get; set; }
        public string Block { get; set; }
        public string Post { get; set; }

        /// <summary>
        /// Dates in this class are strings, so no parsing or format check happens here and any text
        /// set is kept unchanged; compare EnquiryEndResult, which uses DateTime.
        /// </summary>
        public string ProspectDate { get; set; }
        public string ExpDeliveryDate { get; set; }
        public string NextfollowupDate { get; set; }
        public string Fristvisitdate { get; set; }
        public int ModelId { get; set; }
        public string ModelName { get; set; }
        public string ModelImage { get; set; }
        /// <summary>
        /// Flags such as IsAssigned, IsPerforma, IsTradePlate, Is_Consent and CCIsAddInfoReq are
        /// strings, not bool, so the type does not limit them to two values.
        /// </summary>
        public string IsAssigned { get; set; }
        public string AssignedBy { get; set; }
        public int SalesmanId { get; set; }
        public string SalesmanName { get; set; }
        public string WhatsappNumber { get; set; }
        public int LanguageId { get; set; }
        public string AudioFile { get; set; }
        public string CurrentStage { get; set; }

        /// <summary>
        /// Each stage (sales order, allotment, delivery challan, invoice) gets an int Id plus Code
        /// and Time strings; left unset, the Id reads 0 and the strings read null.
        /// </summary>
        public int SalesOrderId { get; set; }
        public string SalesOrderCode { get; set; }
        public string SalesOrderTime { get; set; }
        public int AllotmentId { get; set; }
        public string AllotmentCode { get; set; }
        public string AllotmentTime { get; set; }
        public string AllotmentTractorChasisNo { get; set; }
        public string AllotmentTractorEngineNo { get; set; }
        public string AllotmentTractorColour { get; set; }
        public string AllotmentTractorModel { get; set; }
        public int DeliveryChallanId { get; set; }
        public string DeliveryChallanCode { get; set; }
        public string DeliveryChallanTime { get; set; }
        public int InvoiceId { get; set; }
        public string InvoiceCode { get; set; }
        public string InvoiceTime { get; set; }
        public int InvoiceModeofPayId { get; set; }
        public int InvoiceTaxId { get; set; }
        /// <summary>
        /// Money is decimal, so sums such as 0.10 + 0.20 come out as exactly 0.30, with none of the
        /// binary rounding that double would introduce.
        /// </summary>
        public decimal InvoiceTaxAmount { get; set; }
        public string IsPerforma { get; set; }
        public decimal Amount { get; set; }
        public decimal MarginAmount { get; set; }
        public string AadharNumber { get; set; }
        public string Info { get; set; }

        /// <summary>
        /// PaidAmount and InvoiceAmount are stored independently and no balance is derived here;
        /// with 100000 invoiced and 40000 paid, any 60000 outstanding figure has to be computed by
        /// the caller.
        /// </summary>
        public decimal PaidAmount { get; set; }

        public decimal InvoiceAmount { get; set; }

        public string FollowupDate { get; set; }
        public int FollowupFlag { get; set; }
        public int PaymentModeId { get; set; }
        public string PaymentModeName { get; set; }
        public int FinanceModeId { get; set; }
        public string FinanceModeName { get; set; }
        public string SaleOrderPaymentDate { get; set; }
        /// <summary>
        /// These finance-scheme names match the ones on M_invoice_FM_R exactly, so copying
        /// properties by name between the two classes lines them up.
        /// </summary>
        public int SaleOrderFinanaceSchemeId { get; set; }
        public string SaleOrderFinanaceSchemeName { get; set; }
        public string SaleOrderFinanaceLocation { get; set; }
        public int InstallerId { get; set; }
        public string InstallerName { get; set; }
        public string InstallDate { get; set; }
        public string IsTradePlate { get; set; }
        /// <summary>
        /// Win, communication and non-communication reasons are kept only as Ids, with no matching
        /// name strings in this class.
        /// </summary>
        public int WinReasonId { get; set; }
        public int CommReasonId { get; set; }
        public int NonCommReasonId1 { get; set; }
        public int NonCommReasonId2 { get; set; }
        /// <summary>
        /// Exchange data appears twice: int ExchangeModelId and ExchangeBrandId with names, and the
        /// string exchangedTractorModelID fields below; nothing here keeps the two sets in step.
        /// </summary>
        public int ExchangeModelId { get; set; }
        public int ExchangeBrandId { get; set; }
        public string ExchangeModelName { get; set; }
        public string ExchangeBrandName { get; set; }
        /// <summary>
        /// The sync ids are long, wider than the int record Ids, so they can hold values above
        /// int.MaxValue (2147483647).
        /// </summary>
        public long SyncId { get; set; }
        public long SaleOrderSyncId { get; set; }
        public long DeliveryChallanSyncId { get; set; }
        public int NotificationId { get; set; }
        public string CCStatus { get; set; }
        public string CCDate { get; set; }
        public string CCIsAddInfoReq { get; set; }
        public string CCAddInfo { get; set; }
        public string CCRejectReason { get; set; }
        public string exchangedTractorModelID { get; set; }
        public string exchangedTractorModelName { get; set; }
        public string exchangedTractorModelOther { get; set; }
        /// <summary>
        /// Leadsource is an int code and notify_mgr a string; neither is checked against a list in
        /// this class.
        /// </summary>
        public int Leadsource { get; set; }
        public string notify_mgr { get; set; }
        public int PurchaseYear { get; set; }
        public decimal ExchangeAmount { get; set; }
        public string Discussion { get; set; }


        public string DeliveredDate { get; set; }



        public string OrderId { get; set; }

        public string PaymentReferenceNumber { get; set; }

        public string BookingStatus { get; set; }

        public string VariantName { get; set; }

        /// <summary>
        /// BookingAmount, like the other amounts, is a decimal that is set directly and not derived
        /// from other fields.
        /// </summary>
        public decimal BookingAmount { get; set; }

        public int VariantID { get; set; }

        public string Is_Consent { get; set; }

        public string Consent_Image { get; set; }

        public string ExchangeModelYear { get; set; }
        /// <summary>
        /// There is no initializer, so this is null until assigned.
        /// </summary>
        public M_GetWRCPDF GetWRCPDF { get; set; }

        /// <summary>
        /// InsuranceList has no initializer, unlike the List properties below, so it is null on a
        /// new instance and must be null-checked before it is enumerated or added to.
        /// </summary>
        public IList<Insurance> InsuranceList { get; set; }
        /// <summary>
        /// Starting this and the following lists as empty lists lets a caller call Add or loop over
        /// them right after construction without a null check.
        /// </summary>
        public List<M_DeliveryChallan_CheckListFM> DeliveryChallanCheckList { get; set; } = new List<M_DeliveryChallan_CheckListFM>();

        public List<M_SalesOrderAccessory> Accessories { get; set; } = new List<M_SalesOrderAccessory>();
        public List<M_SaleOrder_File_FM> SaleOrderFiles { get; set; } = new List<M_SaleOrder_File_FM>();
        public List<M_DeliveryChallan_File_FM> DeliveryChallanFiles { get; set; } = new List<M_DeliveryChallan_File_FM>();
        public List<M_Allotment_File_FM> AllotmentFiles { get; set; } = new List<M_Allotment_File_FM>();

        //Customer Master 
        public string CustomerCode { get; set; }
        public string CustomerType { get; set; }
        
        /// <summary>
        /// Company fields (CompanyName, ContactName, GSTIN) sit next to personal name fields, so
        /// one record can describe either kind of customer without separate types.
        /// </summary>
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string GSTIN { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// The name is also held as CustomerName above; FirstName, MiddleName and LastName are not
        /// combined into it or split from it anywhere in this class.
        /// </summary>
        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string RelationName { get; set; }

        public string Email { get; set; }

        public string Telephone { get; set; }

        /// <summary>
        /// AddressLine1 to AddressLine3 exist alongside the single Address string and are not
        /// derived from it.
        /// </summary>
        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string AddressLine3 { get; set; }

        public string Locality { get; set; }

        public string Country { get; set; }

        public string CustomerPhoto { get; set; }

        /// <summary>
        /// DataAnnotations validation reports the given ErrorMessage when this attribute fails;
        /// because the property is a non-nullable int, an unset value reads 0.
        /// </summary>
        [Required (ErrorMessage ="Enter Sale Type")]
        public int SaleTypeId { get; set; }

        /// <summary>
        /// CustomerTypeId and TitleId are ints that sit beside the CustomerType and Title strings,
        /// and the two forms are kept separately.
        /// </summary>
        public int CustomerTypeId { get; set; }

       
        public int TitleId { get; set; }

        public int VehicleColorId { get; set; }

        /// <summary>
        /// These follow-up ids are plain ints, so "not chosen" reads as 0 here, whereas FollowUp
        /// uses nullable ints for the same kind of choice.
        /// </summary>
        public int FollowUpActionId { get; set; }

        public int FollowUpPurposeId { get; set; }

        public string FollowupRemark { get; set; }

        public int CustomerId { get; set; }

        public string PanCardNumber { get; set; }

        public int Quantity { get; set; }
        /// <summary>
        /// LeadScore is a decimal, so fractional scores such as 72.5 are kept exactly.
        /// </summary>
        public decimal LeadScore { get; set; }
        public string LeadStatus { get; set; }
        /// <summary>
        /// Starts empty, so fleet rows can be added right after construction.
        /// </summary>
        public List<FleetDetail> FleetDetails { get; set; } = new List<FleetDetail>();
    }
    /// <summary>
    /// One row of a customer's existing fleet: a make, a model and how many units of it.
    /// </summary>
    public class FleetDetail
    {
        public int FleetId { get; set; }

        public string FleetMake { get; set; }

        public string FleetModel { get; set; }

        public int FleetQuantity { get; set; }
 }
    /// <summary>
    /// Pairs a delivery-challan checklist row id with the checklist item id it refers to.
    /// </summary>
    public class M_DeliveryChallan_CheckListFM
    {
        public int DCCheckListId { get; set; }
        public int CheckListId { get; set; }
    }

    /// <summary>
    /// Reuses the full M_Prospect_lead record for every row. Both lists start empty, so a response
    /// with no invoices of one kind holds an empty list rather than null.
    /// </summary>
    public class M_InvoiceResponse_FM
    {
        public List<M_Prospect_lead> GeneratedInvoices { get; set; } = new List<M_Prospect_lead>();
        public List<M_Prospect_lead> PendingInvoices { get; set; } = new List<M_Prospect_lead>();
    }
    /// <summary>
    /// Holds the invoice, payment-mode and finance-scheme subset of M_Prospect_lead, using the same
    /// property names and types.
    /// </summary>
    public class M_invoice_FM_R
    {
        public int InvoiceId { get; set; }
        public string InvoiceCode { get; set; }
        public string InvoiceTime { get; set; }
        public int InvoiceModeofPayId { get; set; }
        public int InvoiceTaxId { get; set; }
        public decimal InvoiceTaxAmount { get; set; }
        public string IsPerforma { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal InvoiceAmount { get; set; }

        public int PaymentModeId { get; set; }
        public string PaymentModeName { get; set; }
        public int FinanceModeId { get; set; }
        public string FinanceModeName { get; set; }

        public int SaleOrderFinanaceSchemeId { get; set; }
        public string SaleOrderFinanaceSchemeName { get; set; }
        public string SaleOrderFinanaceLocation { get; set; }
    }

    /// <summary>
    /// A generic Id and Name pair.
    /// </summary>
    public class M_Color
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The three file classes share one shape and differ only in the key name: a numeric IdType
    /// with its display IdTypeName, plus Url and FilePath kept as separate strings.
    /// </summary>
    public class M_SaleOrder_File_FM
    {
        public int SOFileId { get; set; }
        public int IdType { get; set; }
        public string IdTypeName { get; set; }
        public string Url { get; set; }
        public string FilePath { get; set; }
    }
    public class M_DeliveryChallan_File_FM
    {
        public int DCFileId { get; set; }
        public int IdType { get; set; }
        public string IdTypeName { get; set; }
        public string Url { get; set; }
        public string FilePath { get; set; }
    }
    public class M_Allotment_File_FM
    {
        public int AllotFileId { get; set; }
        public int IdType { get; set; }
        public string IdTypeName { get; set; }
        public string Url { get; set; }
        public string FilePath { get; set; }
    }
    /// <summary>
    /// Inherits M_BaseData's members; Discussions has no initializer, so it is null, not empty,
    /// when left unset.
    /// </summary>
    public class M_Save_Followup_Discussion_Request : M_BaseData
    {
        public List<M_Save_Followup_Discussion> Discussions { get; set; }
    }

    /// <summary>
    /// One discussion entry for an enquiry. The planned and current follow-ups are separate
    /// FollowUp objects, and both are null unless assigned.
    /// </summary>
    public class M_Save_Followup_Discussion
    {
        public int EnquiryId { get; set; }
        public string VisitDate { get; set; }
        public string NextFollowupDate { get; set; }
        public string ExpDeliveryDate { get; set; }
        public string Discussion { get; set; }
        /// <summary>
        /// A long, the same width as M_Prospect_lead.SyncId.
        /// </summary>
        public long SyncId { get; set; }
        public string FollowupFeedback { get; set; }
        public FollowUp PlannedFollowUp { get; set; }
        public FollowUp CurrentFollowUp { get; set; }
    }

    /// <summary>
    /// The dropdown choices are nullable ints, so null ("nothing picked") is distinct from 0. Each
    /// choice's display name is carried separately and is not looked up from its id.
    /// </summary>
    public class FollowUp
    {
        public int Id { get; set; }
        public string FollowUpDate { get; set; }
        public string CurrentFollowUpDate { get; set; }

        public string PlannedFollowUpDate { get; set; }

        // IDs for Dropdown values
        public int? ActionPlan { get; set; }
        public int? Purpose { get; set; }
        public int? AssignedTo { get; set; }
        /// <summary>
        /// Result has an id but no matching name property, unlike ActionPlan, Purpose and
        /// AssignedTo.
        /// </summary>
        public int? Result { get; set; }

        // Display names for each dropdown
        public string ActionPlanName { get; set; }
        public string PurposeName { get; set; }
        public string AssignedToName { get; set; }

        public string Remarks { get; set; }
        /// <summary>
        /// The same property name exists on M_Save_Followup_Discussion, so feedback can be carried
        /// on either object.
        /// </summary>
        public string FollowupFeedback { get; set; }
    }
    /// <summary>
    /// Result and Status are separate ints. PushMessage has no initializer, so it is null unless
    /// set, unlike M_EndResultResponse, which creates one up front.
    /// </summary>
    public class M_ProspectFollowUp_Result
    {
        public int Result { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
        public long SyncId { get; set; }
        public string DeviceKey { get; set; }
        public string CustomerName { get; set; }

        public string ModelName { get; set; }
        public string FollowupDate { get; set; }

        public M_PushMessage PushMessage { get; set; }
    }
    /// <summary>
    /// Details is typed object, so any payload can be attached and a reader has to cast it. Note
    /// that devicekey is lower-case here while the result class uses DeviceKey.
    /// </summary>
    public class M_PushMessage
    {
        public string devicekey { get; set; }

        public int Type { get; set; }

        public object Details { get; set; }
    }

    /// <summary>
    /// The property names are snake_case, and salesmen is a single string rather than a list.
    /// </summary>
    public class SalesManagerEmployee
    {
        public string salesmgr_name { get; set; }

        public string salesmgr_phone { get; set; }

        public string salesmgr_email { get; set; }

        public string salesmgr_devicetoken { get; set; }

        public string salesmen { get; set; }
    }
    /// <summary>
    /// One stored discussion row for a follow-up, identified by both Id and Code.
    /// </summary>
    public class M_Followup_Discussion
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string FollowupDate { get; set; }
        public string Discussion { get; set; }
    }
    /// <summary>
    /// Inherits M_BaseData's members and adds only the enquiry to look up.
    /// </summary>
    public class M_Get_Followup_Discussion_Request : M_BaseData
    {
        public int EnquiryId { get; set; }
    }
    /// <summary>
    /// The DateTime fields are non-nullable, so an unset EnquiryDate, PurchaseDate or CloseDate
    /// holds DateTime.MinValue, not null. Decision, reason and customer values come as Id plus Code
    /// pairs.
    /// </summary>
    public class EnquiryEndResult : M_BaseData
    {

        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        public DateTime EnquiryDate { get; set; }
        public int CustomerId { get; set; }
        public string CustomerCode { get; set; }
        public int DecisionId { get; set; }
        public string DecisionCode { get; set; }

        public int DecisionReasonId { get; set; }

        public string DecisionReasonCode { get; set; }
        public int IntModelId { get; set; }
        public int OthManufacturerId { get; set; }
        public int OthModelId { get; set; }
        public string SerialNo { get; set; }
        public DateTime PurchaseDate { get; set; }
        public string ChasisNo { get; set; }
        public int CommReasonId { get; set; }

        public int NonCommReason1Id { get; set; }

        public int NonCommReason2Id { get; set; }
        public string CommReasonCode { get; set; }
        public string NonCommReason1Code { get; set; }
        public string NonCommReason2Code { get; set; }
        public string Remarks { get; set; }
        public DateTime CloseDate { get; set; }
    }
    /// <summary>
    /// The field names differ from EnquiryEndResult (ModelId, ManfacturerId, ChasisNumber,
    /// ReasonId, Reason1Id, Reason2Id), so copying properties by name between the two would leave
    /// these fields unfilled.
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
    /// PushMessage is created by the initializer, so it is never null on a new instance even when
    /// no message was built; status is lower-case here.
    /// </summary>
    public class M_EndResultResponse
    {
        public int EnquiryId { get; set; }
        public int status { get; set; }
        public string Message { get; set; }
        public string Notify { get; set; }

        public M_PushMessage PushMessage { get; set; } = new M_PushMessage();
    }
    /// <summary>
    /// Links an enquiry to a notification id, with Info as free text.
    /// </summary>
    public class M_EndResult_PushMessage
    {
        public int EnquiryId { get; set; }

        public int NotificationId { get; set; }

        public string Info { get; set; }
    }
    
    /// <summary>
    /// Purpose, Result and ActionPlan are Id and Name lookup rows. Inside FollowUp and
    /// M_ProspectFollowUp_Result, the word Result refers to an int property, not to this class.
    /// </summary>
    public class Purpose
    {
        public int PurposeId { get; set; }
        public string PurposeName { get; set; }
    }

    public class Result
    {
        public int ResultId { get; set; }
        public string ResultName { get; set; }
    }

    public class ActionPlan
    {
        public int ActionPlanId { get; set; }
        public string ActionPlanName { get; set; }
    }

    /// <summary>
    /// The id is named MstEmployeeId rather than Id.
    /// </summary>
    public class Employee
    {
        public int MstEmployeeId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Unlike FollowUp, FollowUpDate here is a DateTime and the ids are non-nullable ints, so unset
    /// values read 0. IsPlanned is a char that defaults to '\0' when not set.
    /// </summary>
    public class FollowUpDetail
    {
        public int FollowUpId { get; set; }
        public int EnquiryId { get; set; }
        public DateTime FollowUpDate { get; set; }
        public int PurposeId { get; set; }
        public int ResultId { get; set; }
        public int ActionPlanId { get; set; }
        public int AssignTo { get; set; }
        public string Remarks { get; set; }
        public char IsPlanned { get; set; }
    }

    // Dropdown lists and follow-ups for the follow-up screen
    public class FollowUpDropdownResponse
    {
        /// <summary>
        /// The four lists have no initializers, so each is null until assigned and needs a null
        /// check before use.
        /// </summary>
        public IList<Purpose> Purposes { get; set; }
        public IList<Result> Results { get; set; }
        public IList<ActionPlan> ActionPlans { get; set; }

        public IList<FollowUpDetail> FollowUps { get; set; }
    }

    /// <summary>
    /// PreEnquiryIds has no initializer and is null unless set; as a List it can also hold the same
    /// id twice.
    /// </summary>
    public class BulkLeadTransferRequest
    {
        /// <summary>Numeric PreEnquiryIds selected from the UI.</summary>
        public List<int> PreEnquiryIds { get; set; }

        /// <summary>Numeric Employee ID of the current/source owner.</summary>
        public int FromEmployeeId { get; set; }

        /// <summary>Numeric Employee ID of the new owner.</summary>
        public int ToEmployeeId { get; set; }

        /// <summary>
        /// TransferType is free text. DurationMinutes and ExpiryAt are both nullable and nothing
        /// here checks that they agree, so either one, both or neither may be present.
        /// </summary>
        public string TransferType { get; set; }

        public int? DurationMinutes { get; set; }
        public DateTime? ExpiryAt { get; set; }

        /// <summary>UserId performing the transfer.</summary>
        public int UserId { get; set; }

        /// <summary>Optional free-text remark.</summary>
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Sales Quotation Details.
    /// </summary>
    public class M_SalesQuotationDetail
    {
        /// <summary>
        /// Quotation amounts such as Total_Charge, Tax_Amount, Net_Total, Round_Off and Grand_Total
        /// are stored values; setting one does not recompute any of the others.
        /// </summary>
        public string EnquiryNo { get; set; }
        public string PreferredFinancer { get; set; }
        public string EnquiryDate { get; set; }
        public string EnquiryStatus { get; set; }
        public string SalesPerson { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string MobileNo { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Tehsil { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PinCode { get; set; }
        public string Locality { get; set; }
        public string Country { get; set; }
        public string Email { get; set; }
        public string ModelCode { get; set; }
        public string ModelName { get; set; }
        public string ModelDesc { get; set; }
        public string ModelVariant { get; set; }
        public string QuotationDate { get; set; }
        public int EnquiryId { get; set; }
        public int ModelId { get; set; }
        public int VariantId { get; set; }
        public int Quantity { get; set; }
        public decimal Rate { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal FabricationCharges { get; set; }
        public decimal RtoCharges { get; set; }
        public decimal InsuranceCharges { get; set; }
        public decimal LocalBodyTaxCharges { get; set; }
        public decimal Total_Charge { get; set; }
        public decimal Tax_Amount { get; set; }
        public decimal Net_Total { get; set; }
        public decimal Round_Off { get; set; }
        public decimal Grand_Total { get; set; }
        /// <summary>
        /// AdmDealerId and AdmCompanyId exist alongside DealerId and CompanyId below as separate
        /// properties with no link between them.
        /// </summary>
        public int AdmDealerId { get; set; }
        public int AdmCompanyId { get; set; }
        public int BranchId { get; set; }
        public int YearId { get; set; }
        public int CreatedBy { get; set; }
        /// <summary>
        /// Carries both the numeric QuotationId and the display QuotationNo.
        /// </summary>
        public string QuotationNo { get; set; }
        public int QuotationId { get; set; }
        public string SaleType { get; set; }
        public string VehicleColor { get; set; }
        public decimal VehiclePrice { get; set; }
        public decimal TaxPercent { get; set; }

        public int UserId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public string BranchName { get; set; }
        public string GSTNumber { get; set; }
        public string DealerMobNo { get; set; }
    }
    /// <summary>
    /// GatePassDateTime is a DateTime and defaults to DateTime.MinValue; Kilometer is an int, so
    /// only whole values can be stored.
    /// </summary>
    public class M_GatePassDetail
    {
        public int GatePassId { get; set; }
        public string GatePassNumber { get; set; }
        public DateTime GatePassDateTime { get; set; }
        public string ChassisNumber { get; set; }
        public string RegistrationNumber { get; set; }
        public string VehicleTakenBy { get; set; }
        public int Kilometer { get; set; }
        public string Remarks { get; set; }
        public string DealershipName { get; set; }
        public string Address1 { get; set; }
        public string Locality { get; set; }
        public string Tehsil { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PinCode { get; set; }
        public string Country { get; set; }

        public int DealerId { get; set; }
        public int AdmCompanyId { get; set; }
    }
    /// <summary>
    /// Inherits M_BaseData's members; the date range is given as strings, so no parsing or ordering
    /// check happens here.
    /// </summary>
    public class M_Get_StockTransfer_Request : M_BaseData
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }

    public class M_GetStockTransferPDF : M_BaseData
    {
        /// <summary>
        /// Identifies the single transfer the PDF is requested for.
        /// </summary>
        public int TransferId { get; set; }
    }
    /// <summary>
    /// Describes one stock transfer document: a sending dealer and branch, a receiving dealer (the
    /// ST-prefixed fields), line items and footer text.
    /// </summary>
    public class M_StockTransfer_Details
    {
        public string PDFName { get; set; }
        //From Organization Details
        public string DealerName { get; set; }

        public string DealerLocation { get; set; }

        public string DealerAddress { get; set; }

        public string DealerGST { get; set; }

        public string DealerPincode { get; set; }

        public string DealerPhoneNo { get; set; }

        public string DealerEmail { get; set; }

        public string BranchName { get; set; }

        public string BranchAddress { get; set; }

        public string BranchLocation { get; set; }

        public string STNo { get; set; }

        public string STDate { get; set; }

        //To Organization Details

        public string STDealerName { get; set; }

        public string STDealerGST { get; set; }

        public string STDealerAddress { get; set; }

        public string STDealerLocation { get; set; }

        public string STDealerCity { get; set; }

        public string BroughtBy { get; set; }

        /// <summary>
        /// Both item lists start empty, so a transfer with no OE items still enumerates safely.
        /// </summary>
        public List<M_StockTransfer_Material> Materials { get; set; } = new List<M_StockTransfer_Material>();

        public List<M_StockTransfer_OEItem> OEItems { get; set; } = new List<M_StockTransfer_OEItem>();

        public string TNC { get; set; }

        public string CreatedBy { get; set; }

        public string Date { get; set; }

        public string Time { get; set; }
    }

    /// <summary>
    /// One transferred unit, carrying its code, model, serial, chassis, engine, HSN and colour
    /// values as strings.
    /// </summary>
    public class M_StockTransfer_Material
    {
        public int SrlNo { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Model { get; set; }
        public string TrSerialNo { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string HSN { get; set; }
        public string Color { get; set; }
    }
    /// <summary>
    /// One OE item row with its make, tyre type, size and serial, all as strings.
    /// </summary>
    public class M_StockTransfer_OEItem
    {
        public string OEItem { get; set; }
        public string Make { get; set; }
        public string TyreType { get; set; }
        public string Size { get; set; }
        public string SerialNo { get; set; }
    }
    /// <summary>
    /// Inherits M_BaseData's members and names both the transfer and the invoice, since an invoice
    /// PDF is tied to a transfer.
    /// </summary>
    public class M_GetStockTransferInvoicePDF : M_BaseData
    {
        public int TransferId { get; set; }

        public int InvoiceId { get; set; }
    }
    /// <summary>
    /// Repeats the header fields of M_StockTransfer_Details, then adds InvoiceNo, InvoiceDate,
    /// totals and priced material lines; it has no OE item list.
    /// </summary>
    public class M_StockTransferInvoice_Details
    {
        public string PDFName { get; set; }
        //From Organization Details
        public string DealerName { get; set; }

        public string DealerLocation { get; set; }

        public string DealerAddress { get; set; }

        public string DealerGST { get; set; }

        public string DealerPincode { get; set; }

        public string DealerPhoneNo { get; set; }

        public string DealerEmail { get; set; }

        public string BranchName { get; set; }

        public string BranchAddress { get; set; }

        public string BranchLocation { get; set; }

        public string STNo { get; set; }

        public string STDate { get; set; }

        public string InvoiceNo { get; set; }

        public string InvoiceDate { get; set; }

        //To Organization Details

        public string STDealerName { get; set; }

        public string STDealerGST { get; set; }

        public string STDealerAddress { get; set; }

        public string STDealerLocation { get; set; }

        public string STDealerCity { get; set; }

        public string BroughtBy { get; set; }
        /// <summary>
        /// These header totals are stored independently of the Materials lines; nothing in this
        /// class sums the lines into them.
        /// </summary>
        public int Qty { get; set; }
        public decimal SellPrice { get; set; }
        public decimal Discount { get; set; }
        public decimal Taxable { get; set; }
        public decimal CGST { get; set; }
        public decimal SGST { get; set; }
        public decimal IGST { get; set; }
        public decimal NetAmout { get; set; }
        public decimal GrandTotal { get; set; }
        public decimal RoundOff { get; set; }
        /// <summary>
        /// Starts empty, so an invoice built without lines enumerates as zero items.
        /// </summary>
        public List<M_StockTransferInvoice_Material> Materials { get; set; } = new List<M_StockTransferInvoice_Material>();

        //Terms and Condition
        public string TNC { get; set; }

        public string CreatedBy { get; set; }

        public string Date { get; set; }

        public string Time { get; set; }
    }

    /// <summary>
    /// One priced invoice line with a quantity, price, discount, taxable value and per-tax rate and
    /// amount.
    /// </summary>
    public class M_StockTransferInvoice_Material
    {
        public string Model { get; set; }
        public string MaterialCode { get; set; }
        public string MaterialName { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public int Qty { get; set; }
        public string HSNCode { get; set; }
        public decimal SellPrice { get; set; }
        public decimal Discount { get; set; }
        public decimal Taxable { get; set; }
        /// <summary>
        /// Each tax has a rate and an amount stored separately; the amount is not computed from the
        /// rate in this class.
        /// </summary>
        public decimal CGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal IGSTAmount { get; set; }
        /// <summary>
        /// Total is a stored value and is not derived from the other fields on the line.
        /// </summary>
        public decimal Total { get; set; }
    }
}
