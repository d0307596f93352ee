/*
 * One delivery and invoice row for a part order, with quantities, transport details, bill-to and
 * ship-to values, and status and message fields.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SparePartOrderDetail
    {
        /// <summary>
        /// delieverd_qty and invoice_qty are strings while part_qty is an int, so those two are not
        /// checked as numbers and must be parsed before any arithmetic.
        /// </summary>
        public string delieverd_qty { get; set; }
        /// <summary>
        /// delivery_date and lr_date are strings with no format check.
        /// </summary>
        public string delivery_date { get; set; }
        public string delivery_no { get; set; }
        public string invoice_no { get; set; }
        public string invoice_qty { get; set; }
        public string lr_date { get; set; }
        public string lr_no { get; set; }
        public string order_number { get; set; }
        public string part_desc { get; set; }
        public string part_no { get; set; }
        public int part_qty { get; set; }
        public string plant_code { get; set; }
        public string sales_odr_no { get; set; }
        public int sap_part_order_mst_id { get; set; }
        /// <summary>
        /// sr_no is a long, wider than the int ids.
        /// </summary>
        public long sr_no { get; set; }
        public string transporter_name { get; set; }
        public string sales_odr_part_no { get; set; }
        public string sap_message { get; set; }
        public string sap_status { get; set; }
        public string bill_to { get; set; }
        public string ship_to { get; set; }
    }
}
