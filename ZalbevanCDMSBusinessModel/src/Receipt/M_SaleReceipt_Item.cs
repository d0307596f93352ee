/*
 * Holds one printed payment row of a sale receipt as plain properties.
 */
namespace Zalbevan.CDMS.BusinessModel.Receipt
{
    public class M_SaleReceipt_Item
    {
        /// <summary>
        /// A plain int with no ordering or uniqueness enforced, so the filler must number rows
        /// itself.
        /// </summary>
        public int Line { get; set; }
        public string PaymentMode { get; set; }
        public string PaymentNo { get; set; }
        public string PaymentDate { get; set; }
        public string BankName { get; set; }
        public string BankLocation { get; set; }
        public string Remarks { get; set; }
        public decimal Amount { get; set; }
    }
}
