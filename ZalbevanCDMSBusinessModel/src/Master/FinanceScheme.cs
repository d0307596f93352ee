/*
 * Describes one finance scheme of an institution, on top of the fields it inherits from BaseData.
 * It carries the payment and loan percentages, the tenure range and interest rate, the branch
 * contact and address with village, city, district and state ids, and two child lists: a checklist
 * and the villages it covers.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// A finance scheme of an institution, with its checklist and villages.
    /// </summary>
    public class FinanceScheme : BaseData
    {
        /// <summary>
        /// Both child lists start empty, so items can be added without a null check.
        /// </summary>
        public List<FinanceSchemeCheckList> FinanceSchemeCheckList { get; set; } = new List<FinanceSchemeCheckList>();
        public List<FinanceSchemeVillage> FinanceSchemeVillageList { get; set; } = new List<FinanceSchemeVillage>();
        public int FinanceInstitutionId { get; set; }
        /// <summary>
        /// Both percentages are doubles stored as given. Nothing here requires them to add up to
        /// 100.
        /// </summary>
        public double InitialPaymentPercent { get; set; }
        public double LoanAmountPercent { get; set; }
        /// <summary>
        /// Minimum and maximum tenure, in months. Nothing here checks that the minimum is at most
        /// the maximum.
        /// </summary>
        public int MinTenureMonths { get; set; }
        public int MaxTenureMonths { get; set; }
        public double InterestPercent { get; set; }
        public string ManagerName { get; set; }
        public string BranchName { get; set; }
        public string Location { get; set; }
        public string Phone { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public int VillageId { get; set; }
        public int CityId { get; set; }
        public int DistrictId { get; set; }
        public int StateId { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// VillageName is carried beside VillageId, so a listing can show it without a separate
        /// lookup.
        /// </summary>
        public string VillageName { get; set; }
        public string FinInstCode { get; set; }
    }
}
