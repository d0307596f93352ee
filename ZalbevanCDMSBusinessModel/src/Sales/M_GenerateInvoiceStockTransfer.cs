/*
 * Carries the inputs for invoicing a stock transfer, on top of the members of M_BaseData.
 * IsPerforma and IsFixed are strings rather than bools, so callers must agree on their text
 * values.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_GenerateInvoiceStockTransfer : M_BaseData
    {
        public int StockTransferId { get; set; }
        public string InvoiceDate { get; set; }
        public string IsPerforma { get; set; }
        public int TaxId { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal DiscountValue { get; set; }
        public decimal Discount { get; set; }
        public string IsFixed { get; set; }
        public decimal NetAmount { get; set; }
        public string aadhar_number { get; set; }
        public int InvoiceId { get; set; }
    }
}
