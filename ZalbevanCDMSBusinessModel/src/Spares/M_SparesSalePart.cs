/*
 * One part line of a spare sale, with price, MRP, discount and quantity as plain properties.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SparesSalePart
    {
        public int SparePartId { get; set; }
        public string PartNo { get; set; }
        public decimal SellingPrice { get; set; }
        public decimal MRP { get; set; }
        public string IsLocal { get; set; }
        public string IsPercent { get; set; }
        /// <summary>
        /// DiscEntered and DiscCalculated are separate stored values; nothing here derives one from
        /// the other or from IsPercent.
        /// </summary>
        public decimal DiscEntered { get; set; }
        public decimal DiscCalculated { get; set; }
        public int QTY { get; set; }
        public decimal ExMRP { get; set; }
    }
}
