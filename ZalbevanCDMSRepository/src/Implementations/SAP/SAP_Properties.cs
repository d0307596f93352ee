/*
 * Holds string constants naming the columns of tables passed to a procedure. There are seven
 * static classes: deliveries, invoices, AWADD reports, spare orders, back and lapse orders, credit
 * figures and ledger entries. Each constant's value is the same text as its identifier, so code
 * that builds or reads these tables by constant and code that uses the literal name refer to the
 * same column. Because they are const, their values are compiled into every consuming assembly,
 * and changing a value needs a rebuild of those assemblies to take effect there.
 */
namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    /// <summary>
    /// Column names of the table sent to the procedure.
    /// </summary>
    public static class SAP_Delivery_Master_Properties
    {
        /// <summary>
        /// Renaming an identifier alone leaves the column name unchanged. Only editing the string
        /// changes the column the table carries.
        /// </summary>
        public const string odr_no = "odr_no";
        public const string odr_date = "odr_date";
        public const string delivery_status = "delivery_status";
        public const string part_no = "part_no";
        public const string qty = "qty";
        public const string delivery_no = "delivery_no";
        public const string delivery_date = "delivery_date";
        public const string item_no = "item_no";
        /// <summary>
        /// field_1 to field_3 are generic extra columns, and nothing in this file fixes what they
        /// hold.
        /// </summary>
        public const string field_1 = "field_1";
        public const string field_2 = "field_2";
        public const string field_3 = "field_3";
        /// <summary>
        /// message_id, status and last_updated_date end six of the seven classes. Only the spare
        /// order class uses sap_-prefixed status columns and omits last_updated_date.
        /// </summary>
        public const string message_id = "message_id";
        public const string status = "status";
        public const string last_updated_date = "last_updated_date";
    }

    /// <summary>
    /// Column names of the table sent to the procedure.
    /// </summary>
    public static class SAP_Invoice_Master_Properties
    {
        /// <summary>
        /// Unlike the delivery class, this layout has no field_1 to field_3 columns.
        /// </summary>
        public const string invoice_no = "invoice_no";
        public const string invoice_date = "invoice_date";
        public const string lr_no = "lr_no";
        public const string dealer_code = "dealer_code";
        public const string billed_value = "billed_value";
        public const string net_invoice_value = "net_invoice_value";
        public const string pan_no = "pan_no";
        public const string bill_type = "bill_type";
        public const string division = "division";
        public const string item_no = "item_no";
        public const string material = "material";
        public const string quanitiy = "quanitiy";
        /// <summary>
        /// dwsp_odr_no and sap_odr_no are separate columns, so an invoice row can carry both order
        /// numbers side by side.
        /// </summary>
        public const string dwsp_odr_no = "dwsp_odr_no";
        public const string purchase_date = "purchase_date";
        public const string sap_odr_no = "sap_odr_no";
        public const string sales_date = "sales_date";
        /// <summary>
        /// delivery_no, delivery_item and delivery_date tie an invoice row to a delivery line.
        /// delivery_no and delivery_date use the same text as the delivery class's columns.
        /// </summary>
        public const string delivery_no = "delivery_no";
        public const string delivery_item = "delivery_item";
        public const string delivery_date = "delivery_date";
        public const string net_value = "net_value";
        public const string gross_price = "gross_price";
        public const string gross_value = "gross_value";
        /// <summary>
        /// sub_total_1, sub_total_2 and sub_total_6 are separate columns. Nothing here derives one
        /// from another.
        /// </summary>
        public const string sub_total_1 = "sub_total_1";
        public const string sub_total_2 = "sub_total_2";
        public const string sub_total_6 = "sub_total_6";
        public const string gst_tax_inv_no = "gst_tax_inv_no";
        /// <summary>
        /// The tax columns come in percent and value pairs for sgst, cgst and igst. The pairs sit
        /// together, and nothing here computes a value from its percent.
        /// </summary>
        public const string sgst_tax_percent = "sgst_tax_percent";
        public const string sgst_tax_value = "sgst_tax_value";
        public const string cgst_tax_percent = "cgst_tax_percent";
        public const string cgst_tax_value = "cgst_tax_value";
        public const string igst_tax_percent = "igst_tax_percent";
        public const string igst_tax_value = "igst_tax_value";
        public const string message_id = "message_id";
        public const string status = "status";
        public const string last_updated_date = "last_updated_date";
    }

    /// <summary>
    /// Column names of the table sent to the procedure.
    /// </summary>
    public static class SAP_AWADD_Report_Master_Properties
    {
        /// <summary>
        /// This AWADD layout pairs the delivery and receiving dates with hours and the seller
        /// dealer code. The purchaser's address follows as separate columns.
        /// </summary>
        public const string awaddr_no = "awaddr_no";
        public const string tractor_sr_no = "tractor_sr_no";
        public const string delivery_date = "delivery_date";
        public const string receiving_date = "receiving_date";
        public const string hours = "hours";
        public const string seller_dlr_code = "seller_dlr_code";
        public const string purchase_name = "purchase_name";
        public const string village = "village";
        public const string post_office = "post_office";
        public const string state = "state";
        public const string district = "district";
        public const string pincode = "pincode";
        /// <summary>
        /// total_farm, own and lease are three independent columns. No sum or relation between them
        /// is enforced here.
        /// </summary>
        public const string total_farm = "total_farm";
        public const string own = "own";
        public const string lease = "lease";
        public const string previous_tractor = "previous_tractor";
        public const string model = "model";
        public const string field_1 = "field_1";
        public const string field_2 = "field_2";
        public const string field_3 = "field_3";
        public const string message_id = "message_id";
        public const string status = "status";
        public const string last_updated_date = "last_updated_date";
    }

    /// <summary>
    /// Column names of the table sent to the procedure.
    /// </summary>
    public static class SAP_Spare_Order_Master_Properties
    {
        /// <summary>
        /// Spare order rows repeat header columns such as odr_no, dealer_code and plant_code next
        /// to line columns such as part_no, qty and price. Each row therefore carries its order
        /// header.
        /// </summary>
        public const string odr_no = "odr_no";
        public const string odr_type_code = "odr_type_code";
        public const string channel_code = "channel_code";
        public const string dealer_code = "dealer_code";
        public const string odr_date = "odr_date";
        public const string consignee_code = "consignee_code";
        public const string sales_org = "sales_org";
        public const string plant_code = "plant_code";
        public const string area_office_code = "area_office_code";
        public const string product_type_code = "product_type_code";
        public const string tractor_sr_no = "tractor_sr_no";
        public const string part_no = "part_no";
        public const string qty = "qty";
        public const string price = "price";
        /// <summary>
        /// Uses sap_field_1 to sap_field_3 and sap_message_id in place of the unprefixed names in
        /// the other classes. A table built from another class's constants will not have these
        /// columns.
        /// </summary>
        public const string sap_field_1 = "sap_field_1";
        public const string sap_field_2 = "sap_field_2";
        public const string sap_field_3 = "sap_field_3";
        public const string sap_message_id = "sap_message_id";
        public const string sap_message = "sap_message";
        public const string sap_status = "sap_status";
        /// <summary>
        /// line_sap_odr_no and sap_odr_no are kept as two columns, so a row can hold an order
        /// number at line level and at order level.
        /// </summary>
        public const string line_sap_odr_no = "line_sap_odr_no";
        public const string sap_odr_no = "sap_odr_no";
    }

    /// <summary>
    /// Column names of the table sent to the procedure.
    /// </summary>
    public static class SAP_Back_And_Lapse_Order_Properties
    {
        /// <summary>
        /// One layout serves both back and lapse orders, with order_indicator as one of its
        /// columns.
        /// </summary>
        public const string back_lapse_order_no = "back_lapse_order_no";
        public const string back_lapse_order_date = "back_lapse_order_date";
        public const string order_indicator = "order_indicator";
        public const string dealer_code = "dealer_code";
        public const string distributor_channel = "distributor_channel";
        public const string part_order_no = "part_order_no";
        public const string part_order_date = "part_order_date";
        public const string part_no = "part_no";
        public const string part_desc = "part_desc";
        /// <summary>
        /// order_qty, allocated_qty, confirm_qty, billing_qty and back_lapse_order_qty are all
        /// separate columns. None is computed from the others here.
        /// </summary>
        public const string order_qty = "order_qty";
        public const string allocated_qty = "allocated_qty";
        public const string confirm_qty = "confirm_qty";
        public const string billing_qty = "billing_qty";
        public const string back_lapse_order_qty = "back_lapse_order_qty";
        public const string back_lapse_order_value = "back_lapse_order_value";
        public const string order_type = "order_type";
        public const string area_office = "area_office";
        public const string plant_code = "plant_code";
        public const string field_1 = "field_1";
        public const string field_2 = "field_2";
        public const string field_3 = "field_3";
        public const string message_id = "message_id";
        public const string status = "status";
        public const string last_updated_date = "last_updated_date";
    }

    /// <summary>
    /// Column names of the table sent to the procedure.
    /// </summary>
    public static class SAP_Credit_Debit_Properties
    {
        /// <summary>
        /// dealer_limit, avail_credit_limit and avail_percentage are separate columns. Nothing in
        /// this file derives the percentage from the limits.
        /// </summary>
        public const string dealer_code = "dealer_code";
        public const string dealer_limit = "dealer_limit";
        public const string avail_credit_limit = "avail_credit_limit";
        public const string avail_percentage = "avail_percentage";
        /// <summary>
        /// crdt_ctrl_area also appears in the ledger class with the same text, so both tables share
        /// that column name.
        /// </summary>
        public const string crdt_ctrl_area = "crdt_ctrl_area";
        public const string field_1 = "field_1";
        public const string field_2 = "field_2";
        public const string field_3 = "field_3";
        public const string message_id = "message_id";
        public const string status = "status";
        public const string last_updated_date = "last_updated_date";
    }

    /// <summary>
    /// Column names of the table sent to the procedure.
    /// </summary>
    public static class SAP_Ledger_Data_Master_Properties
    {
        /// <summary>
        /// A ledger row is identified here by dealer_code, account_code, doc_type_code, doc_no and
        /// line_item_no. Dates and amount follow as separate columns.
        /// </summary>
        public const string dealer_code = "dealer_code";
        public const string account_code = "account_code";
        public const string doc_type_code = "doc_type_code";
        public const string doc_no = "doc_no";
        public const string doc_date = "doc_date";
        public const string posting_date = "posting_date";
        public const string amount = "amount";
        public const string buss_type_code = "buss_type_code";
        public const string narration = "narration";
        /// <summary>
        /// line_item_no and assignment sit beside the document number, so one document can span
        /// several rows.
        /// </summary>
        public const string line_item_no = "line_item_no";
        public const string crdt_ctrl_area = "crdt_ctrl_area";
        public const string assignment = "assignment";
        public const string field_1 = "field_1";
        public const string field_2 = "field_2";
        public const string field_3 = "field_3";
        public const string message_id = "message_id";
        public const string status = "status";
        public const string last_updated_date = "last_updated_date";
    }
}
