/*
 * A flat model of one sales order over its whole course: prospect and lead details, the order with
 * its payment, finance and exchange data, then allotment, delivery challan, invoice, installation,
 * CC-prefixed status fields and follow-up planning. The constructor gives six collections empty
 * lists. SelectedInsurance, SalesOrderAccessories and m_SalesOrderAttachment get no initializer
 * and start as null. Several members hold related values under different names, such as
 * SaleOrderId and SalesOrderId, and nothing in the class links them, so each must be set on its
 * own.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SalesOrder_List
    {
        /// <summary>
        /// Fills Purposes, Results, ActionPlans, FollowUps, FollowUpHistory and InsuranceList with
        /// empty lists. The setters stay public, so a caller can still replace any of them with
        /// null.
        /// </summary>
        public M_SalesOrder_List()
        {
            Purposes = new List<Purpose>();
            Results = new List<Result>();
            ActionPlans = new List<ActionPlan>();
            FollowUps = new List<FollowUpDetail>();
            FollowUpHistory = new List<FollowUp>();
            InsuranceList = new List<Insurance>();
        }

        public int SaleOrderId { get; set; }
        public string SaleOrderDate { get; set; }
        public int EnquiryId { get; set; }
        public int ModelId { get; set; }
        public int VariantId { get; set; }
        /// <summary>
        /// Payment mode, finance scheme and finance institution ids are nullable, so they stay null
        /// when unset. The non-nullable ints around them default to 0.
        /// </summary>
        public int? PaymentModeId { get; set; }
        /// <summary>
        /// Stored as a string, unlike the int ids beside it.
        /// </summary>
        public string FinanceInstitutionVillageId { get; set; }
        public int? FinanceSchemeId { get; set; }

        public int? FinanceInstitutionId { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// DelveryDate and ExpectedPaymentDate are DateTime, while ExpDeliveryDate and
        /// ExpPaymentDate below are strings. An unset DateTime here is DateTime.MinValue, not null.
        /// </summary>
        public DateTime DelveryDate { get; set; }
        public DateTime ExpectedPaymentDate { get; set; }
        public decimal MarginAmount { get; set; }
        public int? ExchangeModelId { get; set; }
        /// <summary>
        /// Exchange amount and year are nullable, so a missing value stays null and is distinct
        /// from 0.
        /// </summary>
        public decimal? ExchangeAmount { get; set; }
        public int? ExchangeModelYear { get; set; }
        public List<M_SalesOrderAccessory> SalesOrderAccessories { get; set; }

        public string Name { get; set; }
        public string FatherName { get; set; }
        public string Address { get; set; }

        public int? DistrictId { get; set; }
        public int? TehsilId { get; set; }
        public int? VillageId { get; set; }
        public int? BlockId { get; set; }
        public int? PostId { get; set; }
        public string AadharNumber { get; set; }
        public string Pincode { get; set; }
        public int StateId { get; set; }
        /// <summary>
        /// A 64-bit id. SaleOrderSyncId and DeliveryChallanSyncId further down are separate long
        /// values.
        /// </summary>
        public long SyncId { get; set; }
        /// <summary>
        /// The exchanged tractor model is held as three strings: an id, a name and an Other value.
        /// The machinery group below follows the same pattern.
        /// </summary>
        public string exchangedTractorModelID { get; set; }
        public string exchangedTractorModelName { get; set; }
        public string exchangedTractorModelOther { get; set; }



        public string machineryexchangedTractorModelID { get; set; }
        public string machineryexchangedTractorModelName { get; set; }
        public string machineryexchangedTractorModelOther { get; set; }

        /// <summary>
        /// MachineryModelID and MachineryAmount are not nullable and default to 0, while the
        /// exchange machinery values after them are nullable.
        /// </summary>
        public int MachineryModelID { get; set; }
        public decimal MachineryAmount { get; set; }
        public int? ExchangeMachineryBrandId { get; set; }
        public decimal? ExchangeMachineryAmount { get; set; }
        public int? ExchangeMachineryModelYear { get; set; }

        public string Mobile { get; set; }

        /// <summary>
        /// ExchangeBrandId is a plain int that defaults to 0, unlike the nullable
        /// ExchangeMachineryBrandId.
        /// </summary>
        public int ExchangeBrandId { get; set; }
        public int PurchaseYear { get; set; }

        public string Paymentmodename { get; set; }
        public string FinanceSchemename { get; set; }
        public string ExpPaymentDate { get; set; }
        public string ExpDeliveryDate { get; set; }


        /// <summary>
        /// The prospect fields from here through CurrentStage describe the lead side of the record,
        /// mostly as display strings.
        /// </summary>
        public int ProspectId { get; set; }
        public string ProspectCode { get; set; }
        public string CustomerName { get; set; }
        public string Status { get; set; }
        public string Village { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public int Noofvisit { get; set; }

        public string Tehsil { get; set; }
        public string Block { get; set; }
        public string Post { get; set; }


        public string ProspectDate { get; set; }
        public string NextfollowupDate { get; set; }

        public string Fristvisitdate { get; set; }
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


        /// <summary>
        /// SalesOrderId sits beside SaleOrderId above. Both are plain ints and nothing here keeps
        /// them equal.
        /// </summary>
        public int SalesOrderId { get; set; }
        public string SalesOrderCode { get; set; }
        public string SalesOrderTime { get; set; }

        /// <summary>
        /// The allotment fields share their chassis, engine and colour values with those sent
        /// through M_SaveAllotment, flattened here under an Allotment prefix.
        /// </summary>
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

        /// <summary>
        /// InvoiceModeofPayId, InvoiceTaxId and InvoiceTaxAmount match ModeofPaymentId, TaxId and
        /// TaxAmount on M_SaleInvoice.
        /// </summary>
        public int InvoiceId { get; set; }
        public string InvoiceCode { get; set; }
        public string InvoiceTime { get; set; }
        public int InvoiceModeofPayId { get; set; }
        public int InvoiceTaxId { get; set; }
        public decimal InvoiceTaxAmount { get; set; }
        public string IsPerforma { get; set; }
        public string Info { get; set; }
        /// <summary>
        /// PaidAmount and InvoiceAmount are stored side by side. No balance between them is worked
        /// out in this class.
        /// </summary>
        public decimal PaidAmount { get; set; }
        public decimal InvoiceAmount { get; set; }
        public string FollowupDate { get; set; }
        public int FollowupFlag { get; set; }

        public string PaymentModeName { get; set; }

        public int FinanceModeId { get; set; }
        public string FinanceModeName { get; set; }

        public string SaleOrderPaymentDate { get; set; }
        public int SaleOrderFinanaceSchemeId { get; set; }
        public string SaleOrderFinanaceSchemeName { get; set; }
        public string SaleOrderFinanaceLocation { get; set; }

        /// <summary>
        /// The installer, install date and trade plate fields use the same names and types as
        /// M_SaveDeliveryChallan.
        /// </summary>
        public int InstallerId { get; set; }
        public string InstallerName { get; set; }
        public string InstallDate { get; set; }
        public string IsTradePlate { get; set; }

        /// <summary>
        /// These reason ids match M_SaveDeliveryChallan. As plain ints they read 0 when unset.
        /// </summary>
        public int WinReasonId { get; set; }
        public int CommReasonId { get; set; }
        public int NonCommReasonId1 { get; set; }
        public int NonCommReasonId2 { get; set; }

        public string ExchangeModelName { get; set; }
        public string ExchangeBrandName { get; set; }
        public long SaleOrderSyncId { get; set; }
        public long DeliveryChallanSyncId { get; set; }

        public int NotificationId { get; set; }

        /// <summary>
        /// All CC fields, including the date and the additional-info flag, are strings.
        /// </summary>
        public string CCStatus { get; set; }
        public string CCDate { get; set; }
        public string CCIsAddInfoReq { get; set; }
        public string CCAddInfo { get; set; }
        public string CCRejectReason { get; set; }
        public int Leadsource { get; set; }
        public string notify_mgr { get; set; }
        public string Discussion { get; set; }
        /// <summary>
        /// Starts null, since the constructor does not create it.
        /// </summary>
        public M_SalesOrderAttachment m_SalesOrderAttachment { get; set; }
        public IList<Insurance> InsuranceList { get; set; }
        /// <summary>
        /// Unlike InsuranceList, SelectedInsurance is not initialized by the constructor and starts
        /// as null.
        /// </summary>
        public IList<Insurance> SelectedInsurance { get; set; }
        public IList<Purpose> Purposes { get; set; }
        public IList<Result> Results { get; set; }
        public IList<ActionPlan> ActionPlans { get; set; }
        public IList<FollowUpDetail> FollowUps { get; set; }
        /// <summary>
        /// The Current fields hold one follow-up's id, date, action plan, purpose, assignee, result
        /// and remarks. The Planned group below has the same shape but no result id.
        /// </summary>
        public int CurrentFollowUpId { get; set; }
        public string CurrentFollowupDate { get; set; }
        public int CurrentActionPlanId { get; set; }
        public int CurrentPurposeId { get; set; }
        public int CurrentAssignToId { get; set; }
        public int CurrentResultId { get; set; }
        public string CurrentRemarks { get; set; }
        public int PlannedFollowUpId { get; set; }
        public string PlannedFollowupDate { get; set; }
        public int PlannedActionPlanId { get; set; }
        public int PlannedPurposeId { get; set; }
        public int PlannedAssignToId { get; set; }
        public string PlannedRemarks { get; set; }
        /// <summary>
        /// FollowUpHistory holds FollowUp items, while FollowUps above holds FollowUpDetail items.
        /// </summary>
        public IList<FollowUp> FollowUpHistory { get; set; }
        public string ModelCode { get; set; }
        public string ModelVariantName { get; set; }
        public string FollowupFeedback { get; set; }
        public string ModelDescription { get; set; }
        public decimal VariantPrice { get; set; }
        public string ColorName { get; set; }
        /// <summary>
        /// VehicleColorId takes the place of the VariantColorId carried by M_SalesOrder.
        /// </summary>
        public int VehicleColorId { get; set; }

    }
}
