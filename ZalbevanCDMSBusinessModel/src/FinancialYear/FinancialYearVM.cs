/*
 * Carries one financial year's id and name, with an IsSelected flag.
 */
namespace Zalbevan.CDMS.BusinessModel.FinancialYear
{
    public class FinancialYearVM
    {
        public int FinancialYearId { get; set; }
        public string FinancialYearName { get; set; }
        public bool IsSelected { get; set; }
    }
}
