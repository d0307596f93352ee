/*
 * Part line record on BaseData combining catalogue, stock, pricing, tax, discount, order limits
 * and invoice return quantities.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class PartList : BaseData
    {
        public int PartId { get; set; }
        public string PDescription { get; set; }
        public string SupName { get; set; }
        public string HSNCode { get; set; }
        public int CrntStock { get; set; }
        public decimal MRP { get; set; }
        public string BInCardNo { get; set; }
        public string BInLocation { get; set; }
        public decimal GNDP { get; set; }
        public decimal SellingPrice { get; set; }
        public string TaxValue { get; set; }
        /// <summary>
        /// MinOrdQty and MaxOrdQty are ints while ROLQty and MaxOrdQtyTof are decimals; no limit is
        /// enforced here.
        /// </summary>
        public int MinOrdQty { get; set; }
        public int MaxOrdQty { get; set; }
        public decimal Tax { get; set; }
        public int Qnty { get; set; }
        public int PreRetQnty { get; set; }
        /// <summary>
        /// DiscType, DiscVal, DiscAmnt and NetMrp are stored independently; no discount or net
        /// price is worked out in this class.
        /// </summary>
        public string DiscType { get; set; }
        public decimal DiscVal { get; set; }
        public decimal DiscAmnt { get; set; }
        public decimal NetMrp { get; set; }
        public int TaxId { get; set; }
        public string TaxName { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal ROLQty { get; set; }
        public int ReturnQnty { get; set; }
        public int InvoiceLineId { get; set; }
        public decimal MaxOrdQtyTof { get; set; }
    }
}
