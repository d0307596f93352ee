/*
 * Groups the mail envelopes, credit lines and debit rejection lines of one batch into three lists.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class CreditDebitMain
    {
        /// <summary>
        /// Each list starts empty rather than null, so callers can Add or iterate without a null
        /// check unless a list is later set to null.
        /// </summary>
        public List<CreditDebitEmail> lstCreditDebitEmail { get; set; } = new List<CreditDebitEmail>();
        public List<CreditDebitDetails> lstCreditDebitDetails { get; set; } = new List<CreditDebitDetails>();
        public List<DebitRejectionDetails> lstDebitRejectionDetails { get; set; } = new List<DebitRejectionDetails>();
    }
}
