/*
 * One sales invoice row for reporting. It carries the invoice, the customer with contact and
 * address, the salesman, model and variant, amounts and tax, the dealer with its zone and state,
 * the invoice type, and paging fields.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class InvoiceReport
    {
        public int InvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string ChassisNo { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string MobileNo { get; set; }
        public string WhatsappNumber { get; set; }
        public string Address1 { get; set; }
        public string Pincode { get; set; }
        public string AadhaarNo { get; set; }
        public string City { get; set; }
        public string Village { get; set; }
        public int SalesmanId { get; set; }
        public string SalesmanName { get; set; }
        /// <summary>
        /// Ids sit beside names for customer, salesman, model, dealer and zone. Each is set
        /// independently, so nothing here keeps an id and its name in step.
        /// </summary>
        public int ModelId { get; set; }
        public string ModelName { get; set; }
        public string ModelImage { get; set; }
        /// <summary>
        /// Plain decimals, with no relation enforced between InvoiceAmount, TaxAmount, TaxPercent
        /// and NetAmount.
        /// </summary>
        public decimal InvoiceAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal NetAmount { get; set; }
        public int DealerID { get; set; }
        public string DealerName { get; set; }
        public int ZoneId { get; set; }
        public string ZoneName { get; set; }
        public string StateName { get; set; }
        public string InvoiceType { get; set; }
        public long RowNum { get; set; }
        public int TotalRecords { get; set; }
        public string VariantName { get; set; }
    }
}
