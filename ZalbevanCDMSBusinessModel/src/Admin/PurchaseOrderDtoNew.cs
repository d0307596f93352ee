/*
 * A flattened purchase order row for listing and display, with dealer, party, payment, address,
 * status and dispatch fields; dates are strings and amounts are ints.
 */
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class PurchaseOrderDtoNew
    {
        public int Id { get; set; }
        public string PONo { get; set; }
        public string OrderDate { get; set; }
        public string DealerCode { get; set; }
        public string DealerName { get; set; }
        public string PartyName { get; set; }
        public string PartyCode { get; set; }
        public string PaymentMode { get; set; }
        public string BankName { get; set; }
        /// <summary>
        /// Amounts here are int, unlike the decimal totals in PurchaseOrderDto, so a fractional
        /// value cannot be held.
        /// </summary>
        public int Amount { get; set; }
        public int TaxAmount { get; set; }
        public int TotalAmount { get; set; }
        public string BillingAddress { get; set; }
        public string ShippingAddress { get; set; }
        public string Status { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// DispatchedQty and OrderedQty are separate counts; DispatchStatus is a string and is not
        /// derived from them here.
        /// </summary>
        public int DispatchedQty { get; set; }
        public int OrderedQty { get; set; }
        public string DispatchStatus { get; set; }
        public string DispatchDate { get; set; }
        public int Quantity { get; set; } 
    }
}
