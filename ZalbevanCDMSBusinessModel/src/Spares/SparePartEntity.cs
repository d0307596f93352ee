/*
 * One dealer part-order row combining order header fields, approval status, bill-to and ship-to
 * values, and a single ordered part with quantity, price and tax.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SparePartEntity
    {
        public string approvied_rejected_by { get; set; }
        public string area_office { get; set; }
        public int dealer_id { get; set; }
        public string dealer_code { get; set; }
        public string dealer_name { get; set; }
        public string dealer_location { get; set; }
        /// <summary>
        /// error_flag, status and status_code are strings, so no fixed set of values is enforced
        /// here.
        /// </summary>
        public string error_flag { get; set; }
        public decimal order_amount { get; set; }
        /// <summary>
        /// All the date fields are strings with no format check.
        /// </summary>
        public string order_entry_date { get; set; }
        public string order_number { get; set; }
        public string part_order_entry_date { get; set; }
        public string sale_order_date { get; set; }
        public string sale_order_no { get; set; }
        public long sr_no { get; set; }
        public string status { get; set; }
        public string status_code { get; set; }
        public int trn_purchase_order_id { get; set; }
        public int trn_purchase_order_spd_id { get; set; }
        public string order_type { get; set; }
        public string bill_to { get; set; }
        public string ship_to { get; set; }
        public string PartName { get; set; }
        public string PartNumber { get; set; }
        public int QtyOrdered { get; set; }
        /// <summary>
        /// PriceCost and TaxPercent are stored values; no tax or line amount is computed here, and
        /// order_amount is held separately from them.
        /// </summary>
        public decimal PriceCost { get; set; }
        public decimal TaxPercent { get; set; }
    }
}
