/*
 * Carries one prospect through the sale as a single flat object: contact and location, then sale
 * order, allotment, delivery challan and invoice, payment and finance, installation, tractor and
 * machinery exchange, and consent. Stage fields are plain values, so a stage not yet reached shows
 * as 0, null or empty rather than being absent. The five file and checklist lists start empty.
 * Follow_up_Api_Response gathers these objects into its sale order, allotment and delivery lists.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class Follow_Up_Api
    {
        /// <summary>
        /// Each record has both a numeric id and a separate code string, and nothing here ties one
        /// to the other.
        /// </summary>
        public int ProspectId { get; set; }
        public string ProspectCode { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string Mobile { get; set; }
        public string Status { get; set; }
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
        /// Dates and times throughout are strings, so their format is set by whoever fills them and
        /// this class parses nothing.
        /// </summary>
        public string ProspectDate { get; set; }
        public string ExpDeliveryDate { get; set; }
        public string NextFollowUpDate { get; set; }
        public int ModelId { get; set; }
        public string ModelName { get; set; }
        public string ModelImage { get; set; }
        /// <summary>
        /// Flags such as IsAssigned, IsPerforma and IsTradePlate are strings, not bools, so their
        /// values are whatever text the producer writes.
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
        /// Sale order, allotment, delivery challan and invoice ids are ints, so each defaults to 0
        /// when never set.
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
        /// Money fields here are decimals, so they default to 0 and can be summed or compared
        /// without parsing.
        /// </summary>
        public decimal InvoiceTaxAmount { get; set; }
        public string IsPerforma { get; set; }
        public decimal Amount { get; set; }
        public decimal MarginAmount { get; set; }
        public decimal ExchangeAmount { get; set; }
        public string AadharNumber { get; set; }
        public string Info { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal InvoiceAmount { get; set; }
        public string FollowupDate { get; set; }
        /// <summary>
        /// An integer flag, distinct from the string-valued Is... flags; its values are not defined
        /// in this class.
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
        /// <summary>
        /// Reason ids are ints and default to 0 when unset.
        /// </summary>
        public int WinReasonId { get; set; }
        public int CommReasonId { get; set; }
        public int NonCommReasonId1 { get; set; }
        public int NonCommReasonId2 { get; set; }


        /// <summary>
        /// Tractor exchange details: numeric brand and model ids beside their names, with
        /// PurchaseYear as a plain int.
        /// </summary>
        public int ExchangeModelId { get; set; }
        public int ExchangeBrandId { get; set; }
        public int PurchaseYear { get; set; }
        public string ExchangeModelName { get; set; }
        public string ExchangeBrandName { get; set; }
        /// <summary>
        /// Sync ids are longs, one per record kind, kept apart from the int primary ids.
        /// </summary>
        public long SyncId { get; set; }
        public long SaleOrderSyncId { get; set; }
        public long DeliveryChallanSyncId { get; set; }
        public int NotificationId { get; set; }

        /// <summary>
        /// Each collection starts as an empty list, so callers can add or iterate without a null
        /// check unless someone assigns null.
        /// </summary>
        public List<M_SalesOrderAccessory> Accessories { get; set; } = new List<M_SalesOrderAccessory>();
        public List<Zalbevan.CDMS.BusinessModel.Presales.M_SaleOrder_File> SaleOrderFiles { get; set; } = new List<Zalbevan.CDMS.BusinessModel.Presales.M_SaleOrder_File>();
        public List<Zalbevan.CDMS.BusinessModel.Presales.M_Allotment_File> AllotmentFiles { get; set; } = new List<Zalbevan.CDMS.BusinessModel.Presales.M_Allotment_File>();
        public List<Zalbevan.CDMS.BusinessModel.Presales.M_DeliveryChallan_File> DeliveryChallanFiles { get; set; } = new List<Zalbevan.CDMS.BusinessModel.Presales.M_DeliveryChallan_File>();
        public List<Zalbevan.CDMS.BusinessModel.Presales.M_DeliveryChallan_CheckList> DeliveryChallanCheckList { get; set; } = new List<Zalbevan.CDMS.BusinessModel.Presales.M_DeliveryChallan_CheckList>();

        /// <summary>
        /// The CC fields are all strings, including the date and the additional-info flag.
        /// </summary>
        public string CCStatus { get; set; }
        public string CCDate { get; set; }
        public string CCIsAddInfoReq { get; set; }
        public string CCAddInfo { get; set; }
        public string CCRejectReason { get; set; }
        /// <summary>
        /// A second, string-typed set of exchanged-model fields sits beside the int ExchangeModelId
        /// above, with an Other field for free text. The two sets are not linked in this class.
        /// </summary>
        public string exchangedTractorModelID { get; set; }

        public string exchangedTractorModelName { get; set; }

        public string exchangedTractorModelOther { get; set; }

        public int LeadType { get; set; }
        public string LeadTypeName { get; set; }
        public string notify_mgr { get; set; }

        /// <summary>
        /// Machinery mirrors the tractor exchange, model, allotment and installation fields with
        /// its own prefixed copies, so one record can carry both.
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
        /// The consent flag and image are both strings and stay null until set.
        /// </summary>
        public string Is_Consent { get; set; }
        public string Consent_Image { get; set; }



    }



}
