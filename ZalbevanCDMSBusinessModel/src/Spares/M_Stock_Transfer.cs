/*
 * A stock-transfer invoice header with its receiving party's details and its part lines in Parts,
 * held as plain properties.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Stock_Transfer
    {
        public int TransferId { get; set; }
        public string ToName { get; set; }
        public string ToLocation { get; set; }
        public string ToCode { get; set; }
        public string ToMobile { get; set; }
        public string ToGSTNo { get; set; }
        public int InvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string InvoiceType { get; set; }
        /// <summary>
        /// InvoiceQty and InvoiceAmount are stored, not summed from Parts.
        /// </summary>
        public int InvoiceQty { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal MarginAmount { get; set; }
        /// <summary>
        /// Parts starts as an empty list, so lines can be added without a null check.
        /// </summary>
        public List<M_Stock_Transfer_Part> Parts { get; set; } = new List<M_Stock_Transfer_Part>();
        /// <summary>
        /// Intransit is a string, so any value is accepted.
        /// </summary>
        public string Intransit { get; set; }
    }
}
