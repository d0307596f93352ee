/*
 * Holds a spare-parts sale header and its part lines in Spares, as plain properties with no
 * calculation or validation.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SparesSale
    {
        public int SpareInvoiceId { get; set; }
        public int InvoiceCategoryId { get; set; }
        public int InvoicePayTypeId { get; set; }
        /// <summary>
        /// Flags such as IsInvoicePerforma, MiscIsDiscount, MiscIsPercent and IsFOC are strings, so
        /// any text is accepted.
        /// </summary>
        public string IsInvoicePerforma { get; set; }
        /// <summary>
        /// InvoiceDate is kept as a string with no parsing or format check.
        /// </summary>
        public string InvoiceDate { get; set; }
        public string ChasisNo { get; set; }
        public string Remarks { get; set; }
        public int CustomerId { get; set; }
        public string MiscIsDiscount { get; set; }
        public string MiscDesc { get; set; }
        public string MiscIsPercent { get; set; }
        public decimal MiscEntered { get; set; }
        public decimal MiscCalculated { get; set; }
        /// <summary>
        /// TotalItems, TotalQty and GrandTotal are stored values, not summed from Spares, so they
        /// keep their values when the list changes.
        /// </summary>
        public int TotalItems { get; set; }
        public int TotalQty { get; set; }
        public decimal GrandTotal { get; set; }
        public int JobcardId { get; set; }
        public int ToDealerId { get; set; }
        public int ToBranchId { get; set; }
        public decimal MarginPercent { get; set; }
        public decimal MarginAmount { get; set; }
        public string IsFOC { get; set; }
        /// <summary>
        /// Spares starts as an empty list, so lines can be added at once; it is null only if a
        /// caller assigns null.
        /// </summary>
        public List<M_SparesSalePart> Spares { get; set; } = new List<M_SparesSalePart>();
    }
}
