/*
 * Holds one invoice row from the SAP interface. Invoice-level fields such as InvoiceNo and
 * BilledValue sit next to item-level fields such as ItemNo, Material and Quantity in the same flat
 * record. Every property is a string, so quantities, values and dates need parsing before
 * arithmetic.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class Invoice
    {
        public string LastUpdatedDate { get; set; }
        public string Division { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string LRNo { get; set; }
        public string DealerCode { get; set; }
        public string BilledValue { get; set; }
        public string NetInvoiceValue { get; set; }
        public string PanNo { get; set; }
        public string BillType { get; set; }
        public string ItemNo { get; set; }
        public string Material { get; set; }
        public string Quantity { get; set; }
        public string DWSPOdrNo { get; set; }
        public string PurchDate { get; set; }
        public string SAPOdrNo { get; set; }
        public string SalesDate { get; set; }
        public string DeliveryNo { get; set; }
        public string DeliveryItem { get; set; }
        public string DeliveryDate { get; set; }
        public string NetValue { get; set; }
        public string GrossPrice { get; set; }
        public string GrossValue { get; set; }
        /// <summary>
        /// Subtotal1, Subtotal2 and Subtotal6 are the only numbered subtotals the record carries,
        /// and nothing here derives them.
        /// </summary>
        public string Subtotal1 { get; set; }
        public string Subtotal2 { get; set; }
        public string Subtotal6 { get; set; }
        public string GSTTaxInvNo { get; set; }
        /// <summary>
        /// Each tax comes as a percentage string and a value string, for SGST, CGST and IGST. This
        /// class does not check that the value equals the base times the percentage.
        /// </summary>
        public string TaxPercentage_SGST { get; set; }
        public string TaxValue_SGST { get; set; }
        public string TaxPercentage_CGST { get; set; }
        public string TaxValue_CGST { get; set; }
        public string TaxPercentage_IGST { get; set; }
        public string TaxValue_IGST { get; set; }
        public string MessageId { get; set; }
        public string Status { get; set; }
    }
}
