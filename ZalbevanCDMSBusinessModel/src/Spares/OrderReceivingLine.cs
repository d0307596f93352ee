/*
 * One received part line with invoice, accepted, defect, shortage and excess quantities, plus
 * price, tax, discount and line amounts.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class OrderReceivingLine
    {
        public int InwardLineId { get; set; }
        public int MaterialTypeId { get; set; }
        public int MaterialId { get; set; }
        public string PartCode { get; set; }
        public string PartDescription { get; set; }
        public string HSNCode { get; set; }
        public decimal InvoiceQty { get; set; }
        public decimal PurchasePrice { get; set; }
        public decimal TaxPercentage { get; set; }
        /// <summary>
        /// DefectQty and ExcessQty are int while InvoiceQty, AcceptedQty and ShortageQty are
        /// decimal; nothing here checks that the quantities add up.
        /// </summary>
        public int DefectQty { get; set; }
        public decimal AcceptedQty { get; set; }
        public decimal ShortageQty { get; set; }
        public int ExcessQty { get; set; }
        public decimal DiscountPer { get; set; }
        public decimal ChargeAmount { get; set; }
        /// <summary>
        /// LineNetAmt is stored, not derived from the price, quantity, discount or tax fields.
        /// </summary>
        public decimal LineNetAmt { get; set; }
        public int foc { get; set; }
    }
}
