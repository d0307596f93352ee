/*
 * One row of an invoice tax summary by HSN/SAC code, holding CGST and SGST only, with no IGST
 * pair, and a stored TaxAmount.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_Sales_invoice_HsnSac
    {
        public int SrlNo { get; set; }
        public string HsnSac { get; set; }
        public decimal Taxable { get; set; }
        public decimal CGSTRate { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
