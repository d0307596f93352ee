/*
 * Insurance product record on BaseData: policy, insurer and coverage text, term, rates, fees, tax,
 * deductible, commission, dates and price fields.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Insurance : BaseData
    {
        public string PolicyCode { get; set; }
        public string InsurerName { get; set; }
        public string ProductName { get; set; }
        public string CoverageType { get; set; }
        public int PolicyTermMonths { get; set; }
        /// <summary>
        /// Rates, fees and tax values are only stored; no premium or tax amount is calculated here.
        /// </summary>
        public decimal PremiumRatePercent { get; set; }
        public decimal PremiumFlatFee { get; set; }
        public decimal ServiceTaxPercent { get; set; }
        public decimal DeductibleAmount { get; set; }
        public decimal CommissionPercent { get; set; }
        public string EffectiveDate { get; set; }
        public string ExpiryDate { get; set; }
        public bool RenewalAllowed { get; set; }
        public int totalRecords { get; set; }
        public int CoverageTypeId { get; set; }
        public int TotalPrice { get; set; }
        /// <summary>
        /// IsExternal is a char, so an unset value is the null character rather than a letter.
        /// </summary>
        public char IsExternal { get; set; }
        public int Line { get; set; }
        public string ExternalInsuranceCode { get; set; }
        public decimal PriceWithTax { get; set; }
        public decimal ServiceTaxAmount { get; set; }
    }
}
