/*
 * Collects a prospect's whole sales trail in one flat record, alongside the small types that
 * record nests. M_Prospect_lead holds contact and location data, the chosen model and salesman,
 * the id, code and time of its sale order, allotment, delivery challan and invoice, payment and
 * finance choices, exchange and machinery details, and lists of files and checklist rows. The file
 * also declares those file and checklist row types, M_ProspectFollowUp_Result for a follow-up
 * response with a push message, and CCDashBoard, a BaseData-derived set of counts.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    /// <summary>
    /// Each stage is flattened into prefixed fields rather than nested objects, so a stage not yet
    /// reached shows as 0 ids and null strings.
    /// </summary>
    public class M_Prospect_lead
    {
        public string PaymentReferenceNumber { get; set; }
        public string OrderId { get; set; }
        public string BookingStatus { get; set; }
        public int ProspectId { get; set; }
        public string ProspectCode { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string Mobile { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Location is held twice, as integer ids here and as the Village, Tehsil, Block and Post
        /// strings below; nothing keeps the two in step.
        /// </summary>
        public int VillageId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int BlockId { get; set; }
        public int PostId { get; set; }
        public string Village { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string Pincode { get; set; }
        public string Tehsil { get; set; }
        public string Block { get; set; }
        public string Post { get; set; }
        /// <summary>
        /// Dates and times throughout are strings, including ProspectDate, every field ending in
        /// Time, and FollowupDate, so their format is set by whoever fills them.
        /// </summary>
        public string ProspectDate { get; set; }
        public string ExpDeliveryDate { get; set; }
        public int ModelId { get; set; }
        public string ModelName { get; set; }
        public string ModelImage { get; set; }
        public string IsAssigned { get; set; }
        public string AssignedBy { get; set; }
        public int SalesmanId { get; set; }
        public string SalesmanName { get; set; }
        public string WhatsappNumber { get; set; }
        public int LanguageId { get; set; }
        public string AudioFile { get; set; }
        public string CurrentStage { get; set; }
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
        public decimal InvoiceTaxAmount { get; set; }
        public string IsPerforma { get; set; }
        /// <summary>
        /// Amount, MarginAmount, ExchangeAmount, PaidAmount and InvoiceAmount are separate stored
        /// values; no balance or total is derived from them here.
        /// </summary>
        public decimal Amount { get; set; }
        public decimal MarginAmount { get; set; }
        public decimal ExchangeAmount { get; set; }
        public string AadharNumber { get; set; }
        public string Info { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal InvoiceAmount { get; set; }
        public string FollowupDate { get; set; }
        public int FollowupFlag { get; set; }
        public int PaymentModeId { get; set; }
        public string PaymentModeName { get; set; }
        public int FinanceModeId { get; set; }
        public string FinanceModeName { get; set; }
        public string SaleOrderPaymentDate { get; set; }
        public int SaleOrderFinanaceSchemeId { get; set; }
        public string SaleOrderFinanaceSchemeName { get; set; }
        public string SaleOrderFinanaceLocation { get; set; }
        public int InstallerId { get; set; }
        public string InstallerName { get; set; }
        public string InstallDate { get; set; }
        public string IsTradePlate { get; set; }

        //Drop Reason
        public int WinReasonId { get; set; }
        /// <summary>
        /// These reason ids, like WinReasonId, are plain ints, so a missing reason reads 0.
        /// </summary>
        public int CommReasonId { get; set; }
        public int NonCommReasonId1 { get; set; }
        public int NonCommReasonId2 { get; set; }

        //Exchange 
        public int ExchangeModelId { get; set; }
        /// <summary>
        /// The exchanged tractor appears as integer ids here and as names below, and again through
        /// the string exchangedTractorModelID fields further down.
        /// </summary>
        public int ExchangeBrandId { get; set; }
        public int PurchaseYear { get; set; }
        public string ExchangeModelName { get; set; }
        public string ExchangeBrandName { get; set; }
        /// <summary>
        /// Each stage carries its own long sync id, so the prospect, sale order and delivery
        /// challan are tracked separately.
        /// </summary>
        public long SyncId { get; set; }
        public long SaleOrderSyncId { get; set; }
        public long DeliveryChallanSyncId { get; set; }
        public int NotificationId { get; set; }

        //Customer convinience
        public string CCStatus { get; set; }
        /// <summary>
        /// All CC fields are strings, CCDate and CCIsAddInfoReq included.
        /// </summary>
        public string CCDate { get; set; }
        public string CCIsAddInfoReq { get; set; }
        public string CCAddInfo { get; set; }
        public string CCRejectReason { get; set; }
        /// <summary>
        /// Starts as an empty list, so accessories can be added without a null check.
        /// </summary>
        public List<Zalbevan.CDMS.BusinessModel.Sales.M_SalesOrderAccessory> Accessories { get; set; } = new List<Zalbevan.CDMS.BusinessModel.Sales.M_SalesOrderAccessory>();

        public string exchangedTractorModelID { get; set; }

        public string exchangedTractorModelName { get; set; }

        public string exchangedTractorModelOther { get; set; }

        public string notify_mgr { get; set; }
        /// <summary>
        /// These machineryexchangedTractorModel fields mirror the exchangedTractorModel ones, again
        /// with the model id held as a string.
        /// </summary>
        public string machineryexchangedTractorModelID { get; set; }

        public string machineryexchangedTractorModelName { get; set; }

        public string machineryexchangedTractorModelOther { get; set; }

        public string MachineryExchangeBrandName { get; set; }
        public string MachineryExchangeModelName { get; set; }
        public int MachineryExchangeBrandId { get; set; }
        public int MachineryExchangeModelId { get; set; }
        public int MachineryPurchaseYear { get; set; }
        //Eic
        public List<M_SaleOrder_File> SaleOrderFiles { get; set; } = new List<M_SaleOrder_File>();
        /// <summary>
        /// These lists, like SaleOrderFiles above, start empty rather than null.
        /// </summary>
        public List<M_Allotment_File> AllotmentFiles { get; set; } = new List<M_Allotment_File>();
        public List<M_DeliveryChallan_File> DeliveryChallanFiles { get; set; } = new List<M_DeliveryChallan_File>();
        public List<M_DeliveryChallan_CheckList> DeliveryChallanCheckList { get; set; } = new List<M_DeliveryChallan_CheckList>();
        public decimal MachineryExchangeAmount { get; set; }
        //Eic Machinery
        public decimal MachineryAmount { get; set; }
        /// <summary>
        /// The Machinery fields from here on mirror the tractor model, allotment and installer
        /// fields, with MachineryAmount above them.
        /// </summary>
        public int MachineryModelId { get; set; }
        public string MachineryModelName { get; set; }
        public string MachineryModelImage { get; set; }
        public string MachineryAllotmentChasisNo { get; set; }
        public string MachineryAllotmentEngineNo { get; set; }
        public string MachineryAllotmentColour { get; set; }
        public string MachineryAllotmentModel { get; set; }
        public int MachineryInstallerId { get; set; }
        public string MachineryInstallerName { get; set; }
        public string MachineryInstallDate { get; set; }
       
    }
    /// <summary>
    /// The three file row types share IdType, IdTypeName, Url and FilePath and differ only in the
    /// name of their own id.
    /// </summary>
    public class M_SaleOrder_File
    {
        public int SOFileId { get; set; }
        public int IdType { get; set; }
        public string IdTypeName { get; set; }
        public string Url { get; set; }
        public string FilePath { get; set; }
    }
    public class M_DeliveryChallan_File
    {
        public int DCFileId { get; set; }
        public int IdType { get; set; }
        public string IdTypeName { get; set; }
        public string Url { get; set; }
        public string FilePath { get; set; }
    }
    /// <summary>
    /// Pairs this row's own id with a CheckListId.
    /// </summary>
    public class M_DeliveryChallan_CheckList
    {
        public int DCCheckListId { get; set; }
        public int CheckListId { get; set; }
    }
    public class M_Allotment_File
    {
        public int AllotFileId { get; set; }
        public int IdType { get; set; }
        public string IdTypeName { get; set; }
        public string Url { get; set; }
        public string FilePath { get; set; }
    }
    /// <summary>
    /// Result and Status are separate ints alongside Message, SyncId and DeviceKey; PushMessage is
    /// null until assigned.
    /// </summary>
    public class M_ProspectFollowUp_Result
    {
        //Common Response Properties
        public int Result { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
        public long SyncId { get; set; }
        public string DeviceKey { get; set; }

        public string CustomerName { get; set; }
        public string ModelName { get; set; }
        public string FollowupDate { get; set; }

        //Push Message
        public M_PushMessage PushMessage { get; set; }

    }
    /// <summary>
    /// Dashboard counts per SAId and Year on BaseData; Generated, Rejected, Validated, Pending and
    /// Skipped are stored separately, with no total derived here.
    /// </summary>
    public class CCDashBoard : Zalbevan.CDMS.BusinessModel.Master.BaseData
    {
        public int SAId { get; set; }
        public string Year { get; set; }
        public string SAName { get; set; }
        public int Generated { get; set; }
        public int Rejected { get; set; }
        public int Validated { get; set; }
        public int Pending { get; set; }
        public int Skipped { get; set; }
    }
    
}
