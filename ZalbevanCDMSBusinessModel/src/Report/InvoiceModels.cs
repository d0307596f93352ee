/*
 * One line item on an invoice: a variant with its colour, the quantity, and separate product and
 * tax amounts held as decimals.
 */
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Report
{
    public class InvoiceModels : BaseData
    {
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public string Color { get; set; }
        public int Quantity { get; set; }
        public decimal ProductAmount { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
