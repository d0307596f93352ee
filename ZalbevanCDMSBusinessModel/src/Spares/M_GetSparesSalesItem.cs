/*
 * One item line of a spares sale, with price, discount and tax figures and the stock on hand.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_GetSparesSalesItem
    {
        public int PartId { get; set; }
        public string PartNo { get; set; }
        public string PartDescription { get; set; }
        public int Qty { get; set; }
        public decimal MRP { get; set; }
        public decimal SellingPrice { get; set; }
        /// <summary>
        /// IsPercent and IsLocal are strings, not bools, so checks compare their text.
        /// </summary>
        public string IsPercent { get; set; }
        public decimal DiscEntered { get; set; }
        public decimal DiscCalculated { get; set; }
        public decimal NetAmount { get; set; }
        public string IsLocal { get; set; }
        public string HSNCode { get; set; }
        public decimal TaxPercent { get; set; }
        public int Stock { get; set; }
    }
}
