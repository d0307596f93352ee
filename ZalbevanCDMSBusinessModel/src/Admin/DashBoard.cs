/*
 * Shapes for the pre-sale dashboard. One response carries dropdown options and financial years. A
 * filter object carries the search choices back in. The result holds two lists of name-and-count
 * pairs. Each filter option records its own dropdown type and name, so options for several
 * dropdowns can travel in one list and be split by DDType.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.FinancialYear;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class PreSaleDashboardCount_Reponse
    {
        public List<PreSaleDashboardFilterDD> ModelDD { get; set; }

        public List<FinancialYearVM> FinancialYears { get; set; }
    }

    public class PreSaleDashboardFilterDD
    {
        public string Name { get; set; }
        public int Id { get; set; }
        public string DDType { get; set; }
        public string DDName { get; set; }
    }

    public class PreSaleDashboardFilterResponse
    {
        public string Name { get; set; }
        public int Counts { get; set; }
    }

    public class PreSalesDasboardFilter
    {
        public string SearchBy { get; set; }
        public int YearId { get; set; }
        /// <summary>
        /// The user, dealer, branch, area office and zone ids are nullable, so a caller can omit a
        /// filter (null) as distinct from sending 0. YearId is a plain int and reads as 0 when not
        /// supplied.
        /// </summary>
        public int? UserId { get; set; }
        public string PageName { get; set; }
        public int? DealerId { get; set; }
        public int? BranchId { get; set; }
        public int? AreaOfficeId { get; set; }
        public int? ZoneId { get; set; }
    }

    /// <summary>
    /// Pre-sale and sale figures share one row type, a name with a count, so both lists can be
    /// rendered by the same code.
    /// </summary>
    public class DashboardResult
    {
        public List<PreSaleDashboardFilterResponse> PreSaleData { get; set; }
        public List<PreSaleDashboardFilterResponse> SaleData { get; set; }
    }
}
