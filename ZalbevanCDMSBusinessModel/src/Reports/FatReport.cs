/*
 * Flat invoice row for a report, carrying the customer, model and variant, amounts and tax,
 * payment and finance details, line rate, discount and totals, plus paging fields.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class FatReport
    {
        public int InvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string ChassisNo { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string MobileNo { get; set; }
        public string Address1 { get; set; }
        public string Pincode { get; set; }
        public string AadhaarNo { get; set; }
        public string City { get; set; }
        public string Village { get; set; }
        public string SalesmanName { get; set; }
        public string ModelName { get; set; }
        public string VariantName { get; set; }
        public string ModelImage { get; set; }
        /// <summary>
        /// All money fields are non-nullable decimals, so an unset amount reads as 0 rather than
        /// null. Nothing here derives NetAmount, TotalAmount or RoundOff from the other amounts.
        /// </summary>
        public decimal InvoiceAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal NetAmount { get; set; }
        /// <summary>
        /// Kept as text, like InvoiceDate, so the class does no date parsing or validation.
        /// </summary>
        public string ExpectedPaymentDate { get; set; }
        public string PaymentMode { get; set; }
        public string SchemeName { get; set; }
        public string FinanceInstitution { get; set; }
        public string FinanceInstitutionLocation { get; set; }
        public decimal MarginAmount { get; set; }
        public string TaxType { get; set; }
        public decimal Rate { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal TotalTaxAmount { get; set; }
        public decimal RoundOff { get; set; }       
        public long RowNum { get; set; }
        public int TotalRecords { get; set; }
    }
}
