/*
 * Holds one accessory line for a return email, with Qty as an int and the money fields as
 * decimals; no total is computed here.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_AccessoryDetailForEmail
    {
        public string Name { get; set; }
        public int Qty { get; set; }
        public decimal MRP { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal GrandTotal { get; set; }
    }
}
