/*
 * One part line on a jobcard with supplier, part identity, quantity, prices, HSN, tax, bin place,
 * stock and invoice amount; InvoiceAmount is stored, not derived here from Qty and SellPrice.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Spare_Jobcard_Part
    {
        public int JobcardPartId { get; set; }
        public int SparePartId { get; set; }
        public string SupplierName { get; set; }
        public string PartNo { get; set; }
        public string PartDescription { get; set; }
        public int Qty { get; set; }
        public decimal MRP { get; set; }
        public decimal SellPrice { get; set; }
        public string HSNCode { get; set; }
        public decimal TaxPercent { get; set; }
        public string BinNo { get; set; }
        public string BinLocation { get; set; }
        public int Stock { get; set; }
        public decimal InvoiceAmount { get; set; }
    }
}
