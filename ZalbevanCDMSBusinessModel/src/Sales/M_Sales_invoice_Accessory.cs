/*
 * One accessory line on a sales invoice, carrying its own Taxable value and CGST, SGST and IGST
 * rates and amounts side by side; nothing here derives one from another.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_Sales_invoice_Accessory
    {
        public string MaterialName { get; set; }
        public string HSNCode { get; set; }
        public int Qty { get; set; }
        public decimal SellPrice { get; set; }
        public decimal Total { get; set; }
        public decimal Discount { get; set; }
        public decimal Taxable { get; set; }
        public decimal CGSTRate { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTAmount { get; set; }
    }
}
