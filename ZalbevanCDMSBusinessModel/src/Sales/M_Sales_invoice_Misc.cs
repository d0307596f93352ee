/*
 * One miscellaneous charge on a sales invoice; unlike the material and accessory lines, it has no
 * quantity or HSN code, only a price, discount and the tax fields.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_Sales_invoice_Misc
    {
        public string MiscName { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public decimal Taxable { get; set; }
        public decimal CGSTRate { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTAmount { get; set; }
        public decimal Total { get; set; }
    }
}
