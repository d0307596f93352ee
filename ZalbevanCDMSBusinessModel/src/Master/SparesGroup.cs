/*
 * Extends BaseData with a supply line and financial year, twelve monthly targets and twelve
 * monthly achieved amounts. It also holds retail and tax invoice tax codes.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class SparesGroup : BaseData
    {
        /// <summary>
        /// A reference to SupplyLine  
        /// </summary>
        public int SupplyLineId { get; set; }
        public int FinancialYearId { get; set; }

        /// <summary>
        /// Months are separate numbered properties rather than an array, so code reading a given
        /// month must choose the property by name.
        /// </summary>
        public double Month1Target { get; set; }
        public double Month2Target { get; set; }
        public double Month3Target { get; set; }
        public double Month4Target { get; set; }
        public double Month5Target { get; set; }
        public double Month6Target { get; set; }
        public double Month7Target { get; set; }
        public double Month8Target { get; set; }
        public double Month9Target { get; set; }
        public double Month10Target { get; set; }
        public double Month11Target { get; set; }
        public double Month12Target { get; set; }

        /// <summary>
        /// Each MonthNAchieved matches the MonthNTarget with the same number. For example,
        /// Month3Target 500 and Month3Achieved 400 give 80 percent when divided.
        /// </summary>
        public double Month1Achieved { get; set; }
        public double Month2Achieved { get; set; }
        public double Month3Achieved { get; set; }
        public double Month4Achieved { get; set; }
        public double Month5Achieved { get; set; }
        public double Month6Achieved { get; set; }
        public double Month7Achieved { get; set; }
        public double Month8Achieved { get; set; }
        public double Month9Achieved { get; set; }
        public double Month10Achieved { get; set; }
        public double Month11Achieved { get; set; }
        public double Month12Achieved { get; set; }

        public string RetailInvoiceTaxCode { get; set; }
        public string TaxInvoiceTaxCode { get; set; }
    }
}
