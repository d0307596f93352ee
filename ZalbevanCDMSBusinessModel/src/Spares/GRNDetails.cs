/*
 * Models one GRN header with its line list, extending BaseData so it also carries that class's
 * members. It only holds values: totals, counts and amounts are set by whoever fills it, not
 * summed from GRNLineList.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class GRNDetails : BaseData
    {
        public string OrderType { get; set; }
        public int DocId { get; set; }
        public string DocNo { get; set; }
        public decimal TotalLines { get; set; }
        public decimal GrandTotal { get; set; }
        public string OrderInvoiceReference { get; set; }
        public string CreatedTime { get; set; }
        public int InvoiceType { get; set; }
        public string OrderInvoiceDate { get; set; }
        public decimal InvoiceAmt { get; set; }
        public decimal TaxAmt { get; set; }
        public decimal MiscAmt { get; set; }
        public int TotalQty { get; set; }
        public string GRNDate { get; set; }
        /// <summary>
        /// Starts as an empty list, so adding lines needs no null check.
        /// </summary>
        public List<GRNLineDetails> GRNLineList { get; set; } = new List<GRNLineDetails>();
        public string DocDate { get; set; }
        public string GRNNo { get; set; }
        public int VendorId { get; set; }
        public int PurchaseReturnId { get; set; }
        public int GRNId { get; set; }
        public int Status { get; set; }
    }
}
