/*
 * Flattens one purchase-order cart line into a single row: variant, model, colour, quantity and
 * amounts sit beside the party, bank, payment mode, reference and address text.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class POCartDetails
    {
        public int Id { get; set; }
        public int SNo { get; set; }
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public string VariantDescription { get; set; }
        public string ModelName { get; set; }
        public string ModelShortName { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// The amounts are decimal, so sums of money keep exact base-10 digits instead of binary
        /// floating-point error.
        /// </summary>
        public decimal ProductAmount { get; set; }
        public decimal NetAmount { get; set; }
        public string Color { get; set; }
        public string PartyName { get; set; }
        public string BankName { get; set; }
        public string PaymentMode { get; set; }
        public string PartyCode { get; set; }
        public string ReferenceNo { get; set; }
        public string BillingAddress { get; set; }
        public string ShippingAddress { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
