/*
 * Holds one quotation row of a report, joining quotation amounts with enquiry, customer, model and
 * dealer data. All money is decimal, and no member computes or checks one amount from the others,
 * so any consistency rests on whoever fills the row.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class SalesQuotation
    {
        public int QuotationId { get; set; }
        public string QuotationNo { get; set; }
        public string QuotationDate { get; set; }
        public int EnquiryId { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// No member derives TotalAmount from Quantity, Rate and Discount; a row with quantity 2,
        /// rate 500,000 and discount 10,000 holds whatever total it was given.
        /// </summary>
        public decimal Rate { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal FabricationCharges { get; set; }
        public decimal RtoCharges { get; set; }
        public decimal InsuranceCharges { get; set; }
        public decimal LocalBodyTaxCharges { get; set; }
        /// <summary>
        /// These underscored totals are separate values; none is recomputed from the charges above,
        /// so they can disagree if filled carelessly.
        /// </summary>
        public decimal Total_Charge { get; set; }
        public decimal Tax_Amount { get; set; }
        public decimal Net_Total { get; set; }
        /// <summary>
        /// A signed decimal, so it can hold a downward adjustment as a negative value.
        /// </summary>
        public decimal Round_Off { get; set; }
        public decimal Grand_Total { get; set; }
        public string EnquiryNo { get; set; }
        public string EnquiryDate { get; set; }
        public string PreferredFinancer { get; set; }
        public string EnquiryStatus { get; set; }
        public string SalesPerson { get; set; }
        public string CustomerName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Tehsil { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PinCode { get; set; }
        public string Locality { get; set; }
        public string Country { get; set; }
        public string Email { get; set; }
        public string ModelCode { get; set; }
        public string ModelName { get; set; }
        public string ModelDescription { get; set; }
        public string ModelVariant { get; set; }
        public string DealerName { get; set; }
        public int BranchId { get; set; }
        public string FinancialYear { get; set; }
        /// <summary>
        /// A long, unlike the int ids, so numbering past the int range still fits.
        /// </summary>
        public long RowNum { get; set; }
    }
}
