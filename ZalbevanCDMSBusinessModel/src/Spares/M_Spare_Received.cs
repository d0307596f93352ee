/*
 * One received GRN with invoice and supplier references and its lines; Items starts empty, so
 * callers can loop without a null check.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Spare_Received
    {
        public int GRNId { get; set; }
        public string GRNNo { get; set; }
        public string GRNDate { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string Supplier { get; set; }
        public List<M_Spare_Received_Line> Items { get; set; } = new List<M_Spare_Received_Line>();
    }
}
