/*
 * Ledger line for a dealer, holding document fields, dealer location data and amounts.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class DealerLedger
    {
        public int Id { get; set; }
        public string Trans { get; set; }
        public string DocDescription { get; set; }
        public string DocNo { get; set; }
        /// <summary>
        /// DocDate is DateTime? and DocDatestring is a separate string, and nothing links the two.
        /// </summary>
        public DateTime? DocDate { get; set; }
        public string DocDatestring { get; set; }
        public string DocDetailText { get; set; } = default!;
        public string ClaimNo { get; set; }
        public string DealerCode { get; set; }
        public string dealeraddress { get; set; }
        public  string Zone { get; set; }
        public string district { get; set; }
        /// <summary>
        /// Debit is decimal while Credit and OpeningBalance are double, so C# needs an explicit
        /// cast before combining them.
        /// </summary>
        public decimal Debit { get; set; }
        public double Credit { get; set; } = default!;
        public  double OpeningBalance { get; set; }


    }
}
