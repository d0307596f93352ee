/*
 * One employee's sales targets and achievements for a period on BaseData: twelve monthly targets
 * with matching achieved values, Q1 to Q4, H1, H2 and year figures with their achieved pairs, Gap,
 * AchievementPercent, and measuring-unit, material-type and role fields.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class EmployeeSalesTarget : BaseData
    {
        public int EmployeeTargetId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string PeriodCode { get; set; }
        public string PeriodName { get; set; }
        /// <summary>
        /// Months run April to March in declaration order, and every figure is a nullable decimal,
        /// so an unfilled month stays null instead of 0.
        /// </summary>
        public decimal? Apr { get; set; }
        public decimal? May { get; set; }
        public decimal? Jun { get; set; }
        public decimal? Jul { get; set; }
        public decimal? Aug { get; set; }
        public decimal? Sep { get; set; }
        public decimal? Oct { get; set; }
        public decimal? Nov { get; set; }
        public decimal? Dec { get; set; }
        public decimal? Jan { get; set; }
        public decimal? Feb { get; set; }
        public decimal? Mar { get; set; }

        public decimal? AprAchieved { get; set; }
        public decimal? MayAchieved { get; set; }
        public decimal? JunAchieved { get; set; }
        public decimal? JulAchieved { get; set; }
        public decimal? AugAchieved { get; set; }
        public decimal? SepAchieved { get; set; }
        public decimal? OctAchieved { get; set; }
        public decimal? NovAchieved { get; set; }
        public decimal? DecAchieved { get; set; }
        public decimal? JanAchieved { get; set; }
        public decimal? FebAchieved { get; set; }
        public decimal? MarAchieved { get; set; }
        /// <summary>
        /// These grouped figures are stored, not computed; nothing here sums the months into them,
        /// so they can disagree with the monthly values unless the filler keeps them aligned.
        /// </summary>
        public decimal? Q1 { get; set; }
        public decimal? Q2 { get; set; }
        public decimal? Q3 { get; set; }
        public decimal? Q4 { get; set; }
        public decimal? Q1Achieved { get; set; }
        public decimal? Q2Achieved { get; set; }
        public decimal? Q3Achieved { get; set; }
        public decimal? Q4Achieved { get; set; }
        public decimal? H1 { get; set; }
        public decimal? H2 { get; set; }
        public decimal? H1Achieved { get; set; }
        public decimal? H2Achieved { get; set; }
        public decimal? YearTarget { get; set; }
        public decimal? YearAchieved { get; set; }
        /// <summary>
        /// Gap and AchievementPercent are also plain stored values, with no subtraction or division
        /// done in this class.
        /// </summary>
        public decimal? Gap { get; set; }
        public decimal? AchievementPercent { get; set; }
        public int MeasuringUnitId { get; set; }
        public string MeasuringUnitName { get; set; }
        public int MaterialTypeId { get; set; }
        public string RoleName { get; set; }
    }
}
