/*
 * One spare invoice as listed back, with customer, jobcard and chassis references, stored totals
 * and its lines.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Spare_Invoiced
    {
        public int InvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerVillage { get; set; }
        public string JobcardNo { get; set; }
        public string JobcardDate { get; set; }
        public string ChasisNo { get; set; }
        public int TotalItems { get; set; }
        public int TotalQty { get; set; }
        public decimal GrandTotal { get; set; }
        /// <summary>
        /// Starts empty rather than null; TotalItems and TotalQty are not computed from it here.
        /// </summary>
        public List<M_Spare_Invoiced_Line> Items { get; set; } = new List<M_Spare_Invoiced_Line>();
    }
}
