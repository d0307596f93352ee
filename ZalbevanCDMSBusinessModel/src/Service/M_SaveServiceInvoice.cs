/*
 * Models a service invoice save. M_SaveServiceInvoice holds the header, a misc charge, a grid of
 * labour and parts amounts split into Bill and NonBill groups, and lists of job, part and sublet
 * lines. Each line type has its own tax, discount, net amount and bill-to id.
 * M_ServiceInvoiceChecklist and RootObject sit alongside it; RootObject is a status-and-message
 * shape keyed by jobcard and invoice id. No field here is computed, so TotalValue and FinalInvoice
 * match the line amounts only if the caller makes them match.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_SaveServiceInvoice : M_BaseData
    {
        public int JobcardId { get; set; }
        public int InvoiceId { get; set; }
        public DateTime InvoiceDate { get; set; }
        /// <summary>
        /// IsPerforma, MiscIsDiscount and MiscIsFixed are strings, not bools. Their values must
        /// match exactly what the other side expects, and no conversion happens here.
        /// </summary>
        public string IsPerforma { get; set; }
        public string MiscIsDiscount { get; set; }
        public string MiscDescription { get; set; }
        public string MiscIsFixed { get; set; }
        /// <summary>
        /// MiscValue and MiscAmount are stored independently, and nothing here derives one from the
        /// other.
        /// </summary>
        public decimal MiscValue { get; set; }
        public decimal MiscAmount { get; set; }
        public decimal BillRegLab { get; set; }
        public decimal BillRegParts { get; set; }
        public decimal BillSubLab { get; set; }
        public decimal BillSubParts { get; set; }
        public decimal BillTaxLab { get; set; }
        public decimal BillTaxParts { get; set; }
        public decimal BillDiscLab { get; set; }
        public decimal BillDiscParts { get; set; }
        public decimal NonBillWrtyLab { get; set; }
        public decimal NonBillWrtyParts { get; set; }
        public decimal NonBillFreeLab { get; set; }
        public decimal NonBillFreeParts { get; set; }
        public decimal NonBillRedoLab { get; set; }
        public decimal NonBillRedoParts { get; set; }
        public decimal NonBillTaxLab { get; set; }
        public decimal NonBillTaxParts { get; set; }
        public decimal NonBillDiscLab { get; set; }
        public decimal NonBillDiscParts { get; set; }
        public decimal TotalValue { get; set; }
        public decimal FinalInvoice { get; set; }
        public int ModeOfPaymentId { get; set; }
        /// <summary>
        /// The Jobs, Parts and Sublets lists have no initializers, so each is null until set.
        /// </summary>
        public List<M_ServiceInvoiceJob> Jobs { get; set; }
        public List<M_ServiceInvoicePart> Parts { get; set; }
        public List<M_ServiceInvoiceSublet> Sublets { get; set; }
    }

    public class M_ServiceInvoiceJob
    {
        public int InvoiceId { get; set; }
        public int JobcardId { get; set; }
        public int JobId { get; set; }
        /// <summary>
        /// Units and Rate are decimals, so fractional units such as 1.5 can be held. TaxAmount,
        /// Discount and NetAmount beside them are stored values, not results worked out from Units
        /// and Rate.
        /// </summary>
        public decimal Units { get; set; }
        public decimal Rate { get; set; }
        public int TaxId { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal DiscountValue { get; set; }
        public decimal Discount { get; set; }
        /// <summary>
        /// IsFixed is a string sitting next to both DiscountValue and Discount, and the class keeps
        /// no rule linking the three.
        /// </summary>
        public string IsFixed { get; set; }
        public decimal NetAmount { get; set; }
        public int BillToId { get; set; }
    }
    public class M_ServiceInvoicePart
    {
        public int JobcardPartDtlId { get; set; }
        public int JobcardId { get; set; }
        public int PartId { get; set; }
        public decimal MRP { get; set; }
        public decimal SellingPrice { get; set; }
        /// <summary>
        /// QTY is a decimal here, unlike the int Qty in M_Claim_With_Part, so fractional quantities
        /// can be carried.
        /// </summary>
        public decimal QTY { get; set; }
        public int TaxId { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal DiscountValue { get; set; }
        public decimal Discount { get; set; }
        public string IsFixed { get; set; }
        public decimal NetAmount { get; set; }
        public int BillToId { get; set; }
    }
    public class M_ServiceInvoiceSublet
    {
        public int JobcardSubletDtlId { get; set; }
        public int OperationCodeId { get; set; }
        public int JobDescriptionId { get; set; }
        public int SubletId { get; set; }
        public int JobcardId { get; set; }
        public int JobId { get; set; }
        public string BillNo { get; set; }
        /// <summary>
        /// BillDate is text while BillAmount and Charge are decimals. TotalValue is stored as
        /// given, not summed from those two.
        /// </summary>
        public string BillDate { get; set; }
        public decimal BillAmount { get; set; }
        public decimal Charge { get; set; }
        public decimal TotalValue { get; set; }
        public int BillToId { get; set; }
    }
    public class M_ServiceInvoiceChecklist
    {
        /// <summary>
        /// The snake_case names must match the incoming keys exactly for a name-matching serializer
        /// to fill them.
        /// </summary>
        public int jobcard_id { get; set; }
        public int gen_chklst_id { get; set; }
        public string checklist_name { get; set; }
    }


    /// <summary>
    /// RootObject has no base class and only four plain fields. Status is an int, and Message
    /// carries the accompanying text.
    /// </summary>
    public class RootObject
    {
        public int JobCardId { get; set; }
        public int InvoiceId { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
    }
}
