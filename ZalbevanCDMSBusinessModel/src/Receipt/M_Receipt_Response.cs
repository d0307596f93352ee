/*
 * Returns one receipt with its payments; no member computes BalanceAmount or checks it against the
 * payments.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Receipt
{
    public class M_Receipt_Response
    {
        public int ReceiptId { get; set; }
        public int ReceiptTypeId { get; set; }
        public string ReceiptNo { get; set; }
        public string ReceiptDate { get; set; }
        public decimal ReceiptAmount { get; set; }
        public decimal BalanceAmount { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Starts as an empty list, so a receipt with no payments enumerates cleanly instead of
        /// throwing on null.
        /// </summary>
        public List<M_Payment_Detail> Payments { get; set; } = new List<M_Payment_Detail>();
    }
}
