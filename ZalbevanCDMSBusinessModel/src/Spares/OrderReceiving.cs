/*
 * A goods-receiving document header that holds its part lines and charges in two lists, plus
 * supplier, location, invoice and total fields.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class OrderReceiving
    {
        /// <summary>
        /// Both lists start empty, so a new object can take lines and charges without a null check.
        /// </summary>
        public List<OrderReceivingLine> OrderReceivingLineList { get; set; } = new List<OrderReceivingLine>();
        public List<OrderReceivingCharge> OrderReceivingChargeList { get; set; } = new List<OrderReceivingCharge>();
        public string OrderType { get; set; }
        public int DocId { get; set; }
        public string DocNo { get; set; }
        public string SupplierName { get; set; }
        public string Address { get; set; }
        public string ReceivingLocation { get; set; }
        public string ReceivingAddress { get; set; }
        public string CityName { get; set; }
        /// <summary>
        /// TotalLines, GrandTotal, TotalQty and the invoice, tax and misc amounts are stored
        /// values, not computed from the lists.
        /// </summary>
        public decimal TotalLines { get; set; }
        public decimal GrandTotal { get; set; }
        public string OrderInvoiceReference { get; set; }
        /// <summary>
        /// CreatedTime, OrderInvoiceDate and GRNDate are strings with no parsing.
        /// </summary>
        public string CreatedTime { get; set; }
        public int InvoiceType { get; set; }
        public string OrderInvoiceDate { get; set; }
        public decimal InvoiceAmt { get; set; }
        public decimal TaxAmt { get; set; }
        public decimal MiscAmt { get; set; }
        public int TotalQty { get; set; }
        public string GRNDate { get; set; }
    }
}
