/*
 * Describes one dispatch with its delivery, invoice, transporter and LR references and an ItemList
 * of M_Confirm_Item lines; Items and Qty are stored counts, not computed from ItemList.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Dispatch_Item
    {
        public string DeliveryNo { get; set; }
        public string DeliveryDate { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string DispatchDate { get; set; }
        public string Transporter { get; set; }
        public string LRNo { get; set; }
        public string LRDate { get; set; }
        public int Items { get; set; }
        public int Qty { get; set; }
        public List<M_Confirm_Item> ItemList { get; set; } = new List<M_Confirm_Item>();
    }
}
