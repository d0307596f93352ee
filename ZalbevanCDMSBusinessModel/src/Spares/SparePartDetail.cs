/*
 * One dealer part-order summary row with area office, order number, amount and dates; property
 * names are snake_case, so any name-based mapping must use these exact spellings.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SparePartDetail
    {
        public string area_office { get; set; }
        public string comment { get; set; }
        public string dealer_code { get; set; }
        public string dealer_name { get; set; }
        public decimal order_amount { get; set; }
        /// <summary>
        /// The date fields are strings with no parsing.
        /// </summary>
        public string order_date { get; set; }
        public string order_number { get; set; }
        public string part_order_entry_date { get; set; }
        public int trn_purchase_order_id { get; set; }
        public int trn_purchase_order_spd_id { get; set; }
    }
}
