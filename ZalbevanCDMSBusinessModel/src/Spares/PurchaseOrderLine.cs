/*
 * One purchase-order line extending BaseData, holding the ordered part, quantities, prices, stock
 * levels and tax as plain properties.
 */
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class PurchaseOrderLine : BaseData
    {
        public int PurchaseOrderId { get; set; }
        public int Line { get; set; }
        public int SupplyLineId { get; set; }
        public string SupplyLineName { get; set; }
        public int MaterialId { get; set; }
        public string PartNumber { get; set; }
        /// <summary>
        /// QtyOrdered is an int while Quantity is a decimal; they are separate fields, and nothing
        /// here keeps them equal.
        /// </summary>
        public int QtyOrdered { get; set; }
        public decimal PriceCost { get; set; }
        /// <summary>
        /// LineNetAmount, NetAmnt and TaxAmount are stored as assigned, not computed from price,
        /// quantity or TaxPer.
        /// </summary>
        public decimal LineNetAmount { get; set; }
        public string Remarks { get; set; }
        public string HSNCode { get; set; }
        public decimal MOQ { get; set; }
        public string PartDesc { get; set; }
        public int LapseId { get; set; }
        /// <summary>
        /// IsAuto is a string flag, so any text is accepted.
        /// </summary>
        public string IsAuto { get; set; }
        public decimal Quantity { get; set; }
        public decimal GNDP { get; set; }
        public int CurrStock { get; set; }
        public int MaxOrdQty { get; set; }
        public decimal ROL { get; set; }
        public decimal ActualPrice { get; set; }
        public decimal NetAmnt { get; set; }
        public decimal TaxPer { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
