/*
 * Flattened record for one prospect that carries its whole sales path in one object: customer and
 * address, enquiry model, assignment and salesman, then sale order, allotment, delivery challan
 * and invoice fields, payment, finance and installation, exchange details, CC fields and a
 * parallel set of machinery fields. Nested data sits in five lists of accessories, sale order
 * files, allotment files, challan files and challan checklist rows, each starting empty. No member
 * computes or validates another, and dates, times and most flags are plain strings.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Prospect
    {
        public int ProspectId { get; set; }
        public string ProspectCode { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string Mobile { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Location is held twice, as ids here and as names below; nothing ties VillageId to
        /// Village, so both must be set for consumers that read either.
        /// </summary>
        public int VillageId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int BlockId { get; set; }
        public int PostId { get; set; }
        public string Village { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string RoleName { get; set; }
        public string Pincode { get; set; }
        public string Tehsil { get; set; }
        public string Block { get; set; }
        public string Post { get; set; }
        /// <summary>
        /// ProspectDate, ExpDeliveryDate and NextFollowUpDate are unparsed strings, so their format
        /// is whatever the producer writes.
        /// </summary>
        public string ProspectDate { get; set; }
        public string ExpDeliveryDate { get; set; }
        public string NextFollowUpDate { get; set; }
        public int ModelId { get; set; }
        public int VariantId { get; set; }
        public string ModelName { get; set; }
        public string ModelImage { get; set; }
        /// <summary>
        /// IsAssigned is a string flag with no default, null until set, so any test must match the
        /// producer's exact text.
        /// </summary>
        public string IsAssigned { get; set; }
        public string AssignedBy { get; set; }
        public string AssignedByUser { get; set; }
        public int SalesmanId { get; set; }
        public string SalesmanName { get; set; }
        public string WhatsappNumber { get; set; }
        public int LanguageId { get; set; }
        public string AudioFile { get; set; }
        public string CurrentStage { get; set; }
        /// <summary>
        /// Sale order, allotment, challan and invoice stages each use an int id that reads 0 when
        /// unset, which this class does not tell apart from a real 0.
        /// </summary>
        public int SalesOrderId { get; set; }
        public string SalesOrderCode { get; set; }
        public string SalesOrderTime { get; set; }
        /// <summary>
        /// Accessories and the file lists start empty, not null, so a prospect with no sale order
        /// still yields lists to iterate.
        /// </summary>
        public List<M_SalesOrderAccessory> Accessories { get; set; } = new List<M_SalesOrderAccessory>();
        public List<M_SaleOrder_File> SaleOrderFiles { get; set; } = new List<M_SaleOrder_File>();
        //enquiry Allotment file
        public int AllotmentId { get; set; }
        public string AllotmentCode { get; set; }
        public string AllotmentTime { get; set; }
        public string AllotmentTractorChasisNo { get; set; }
        public string AllotmentTractorEngineNo { get; set; }
        public string AllotmentTractorColour { get; set; }
        public string AllotmentTractorModel { get; set; }
        public List<M_Allotment_File> AllotmentFiles { get; set; } = new List<M_Allotment_File>();

        public int DeliveryChallanId { get; set; }
        public string DeliveryChallanCode { get; set; }
        public string DeliveryChallanTime { get; set; }
        public List<M_DeliveryChallan_File> DeliveryChallanFiles { get; set; } = new List<M_DeliveryChallan_File>();
        public List<M_DeliveryChallan_CheckList> DeliveryChallanCheckList { get; set; } = new List<M_DeliveryChallan_CheckList>();



        //enquiry invoice
        public int InvoiceId { get; set; }
        public string InvoiceCode { get; set; }
        public string InvoiceTime { get; set; }
        public int InvoiceModeofPayId { get; set; }
        public int InvoiceTaxId { get; set; }
        public decimal InvoiceTaxAmount { get; set; }
        /// <summary>
        /// IsPerforma is another string flag; the invoice amounts beside it are independent
        /// decimals.
        /// </summary>
        public string IsPerforma { get; set; }

        /// <summary>
        /// Amount, MarginAmount, ExchangeAmount, PaidAmount and InvoiceAmount are all stored; no
        /// balance is computed, so PaidAmount 400 against InvoiceAmount 1000 leaves no 600 anywhere
        /// here.
        /// </summary>
        public decimal Amount { get;set; }
        public decimal MarginAmount { get; set; }
        public decimal ExchangeAmount { get; set; }
        public string AadharNumber { get; set; }
        public string Info { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal InvoiceAmount { get; set; }
        public string FollowupDate { get; set; }
        /// <summary>
        /// FollowupFlag is an int while FollowupDate is a string; the class gives no meaning to
        /// particular flag values.
        /// </summary>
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
        public int WinReasonId { get; set; }
        public int CommReasonId { get; set; }
        public int NonCommReasonId1 { get; set; }
        public int NonCommReasonId2 { get; set; }
        /// <summary>
        /// Exchange data appears in three forms: int ids with names here, the string
        /// exchangedTractorModel fields, and the ExchangeVehicle fields; nothing keeps them
        /// consistent.
        /// </summary>
        public int ExchangeModelId { get; set; }
        public int ExchangeBrandId { get; set; }
        public int PurchaseYear { get; set; }
        public string ExchangeModelName { get; set; }
        public string ExchangeBrandName { get; set; }

        /// <summary>
        /// These three sync ids are long while the other ids are int.
        /// </summary>
        public long SyncId { get; set; }
        public long SaleOrderSyncId { get; set; }
        public long DeliveryChallanSyncId { get; set; }
        public int NotificationId { get; set; }
        /// <summary>
        /// The CC fields are all strings, including the Is-named CCIsAddInfoReq.
        /// </summary>
        public string CCStatus { get; set; }
        public string CCDate { get; set; }

        public string CCIsAddInfoReq { get; set; }
        public string CCAddInfo { get; set; }
        public string CCRejectReason { get; set; }
        /// <summary>
        /// These model ids are strings, unlike the int ExchangeModelId, so moving a value between
        /// them needs parsing.
        /// </summary>
        public string exchangedTractorModelID { get; set; }
        public string exchangedTractorModelName { get; set; }
        public string exchangedTractorModelOther { get; set; }
        public int LeadType { get; set; }
        public string LeadTypeName { get; set; }
        public string notify_mgr { get; set; }
        /// <summary>
        /// The Machinery-prefixed block mirrors the tractor exchange, model, allotment and install
        /// fields as a separate set; setting one set leaves the other untouched.
        /// </summary>
        public string machineryexchangedTractorModelID { get; set; }
        public string machineryexchangedTractorModelName { get; set; }
        public string machineryexchangedTractorModelOther { get; set; }
        public string MachineryExchangeBrandName { get; set; }
        public string MachineryExchangeModelName { get; set; }
        public int MachineryExchangeBrandId { get; set; }
        public int MachineryExchangeModelId { get; set; }
        public int MachineryPurchaseYear { get; set; }
        public decimal MachineryExchangeAmount { get; set; }
        public decimal MachineryAmount { get; set; }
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
        /// <summary>
        /// Is_Consent and Consent_Image are both strings, and the class does not require the image
        /// when consent is set.
        /// </summary>
        public string Is_Consent { get; set; }
        public string Consent_Image { get; set; }
        public string LastInteractionDate { get; set; }


        public string ExchangeVehicleBrand {get;set;}
        public string ExchangeVehicleModel {get;set;}
        public int ExchangeVehicleYearOfPurchase {get;set;}
        /// <summary>
        /// FollowUpCallsMade is a stored count, not incremented by anything in this class.
        /// </summary>
        public int FollowUpCallsMade { get; set; }
        public string DecisionTimeline { get; set; }
        public string StateName { get; set; }
        public string LeadPriority { get; set; }
    }
}
