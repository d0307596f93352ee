/*
 * One sale return as listed back, with invoice, customer, jobcard and chassis references and its
 * lines; ReturnType is a string here but an int in M_Sale_Return_Request.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Sale_Return_Tran
    {
        public int ReturnId { get; set; }
        public string ReturnType { get; set; }
        public string ReturnNo { get; set; }
        public string ReturnDate { get; set; }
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
        /// Items starts empty, and the totals above are stored, not summed from it.
        /// </summary>
        public List<M_Sale_Return_Tran_Line> Items { get; set; } = new List<M_Sale_Return_Tran_Line>();
    }
}
