/*
 * Describes one payment of a receipt as plain properties with no logic of its own.
 */
namespace Zalbevan.CDMS.BusinessModel.Receipt
{
    public class M_Payment_Detail
    {
        public int PaymentId { get; set; }
        public int PaymentTypeId { get; set; }
        public string PaymentNo { get; set; }
        public string PaymentDate { get; set; }
        public string BankName { get; set; }
        public string BankLocation { get; set; }
        /// <summary>
        /// A decimal, so money sums stay exact in base ten.
        /// </summary>
        public decimal Amount { get; set; }
        public string Remarks { get; set; }
    }
}
