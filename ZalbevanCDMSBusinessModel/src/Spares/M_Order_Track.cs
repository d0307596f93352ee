/*
 * Request and response shapes for tracking one spare order. M_Order_Track_Request sends an
 * OrderId; M_Order_Track_Response returns order identity and status plus item and quantity counts
 * for the confirmed, not confirmed, invoiced and dispatched stages, each with a matching list.
 * Invoice entries nest their own lists of M_Confirm_Item rows.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Order_Track_Request : M_BaseData
    {
        public int OrderId { get; set; }
    }

    public class M_Order_Track_Response
    {
        public int OrderId { get; set; }
        public string OrderNo { get; set; }
        public string SAPOrderNo { get; set; }
        public string OrderDate { get; set; }
        public string OrderStatus { get; set; }

        /// <summary>
        /// Each stage has an item count and a quantity count as separate stored ints, none computed
        /// from its list, so TotalItems need not equal ConfirmItems plus NotConfirmItems unless the
        /// filler makes it so.
        /// </summary>
        public int TotalItems { get; set; }
        public int TotalQty { get; set; }

        public int ConfirmItems { get; set; }
        public int ConfirmQty { get; set; }

        public int NotConfirmItems { get; set; }
        public int NotConfirmQty { get; set; }

        public int InvoiceItems { get; set; }
        public int InvoiceQty { get; set; }

        public int DispatchItems { get; set; }
        public int DispatchQty { get; set; }


        /// <summary>
        /// All four lists start empty, so a response with no rows in a stage still has a list to
        /// iterate.
        /// </summary>
        public List<M_Confirm_Item> ConfirmList { get; set; } = new List<M_Confirm_Item>();
        public List<M_Not_Confirm_Item> NotConfirmList { get; set; } = new List<M_Not_Confirm_Item>();
        public List<M_Invoice_Item> InvoiceList { get; set; } = new List<M_Invoice_Item>();
        public List<M_Dispatch_Item> DispatchList { get; set; } = new List<M_Dispatch_Item>();
    }

    public class M_Confirm_Item
    {
        public string PartNo { get; set; }
        public string PartDescription { get; set; }
        public int Qty { get; set; }
    }
    public class M_Not_Confirm_Item
    {
        public string PartNo { get; set; }
        public string PartDescription { get; set; }
        public int Qty { get; set; }
        public string Reason { get; set; }
    }

    public class M_Invoice_Item
    {
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public int Items { get; set; }
        public int Qty { get; set; }
        public List<M_Confirm_Item> ItemList { get; set; } = new List<M_Confirm_Item>();
    }
}
