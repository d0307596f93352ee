/*
 * Holds one employee's sales target against achievement for a year, with yearly figures, monthly
 * targets and achievements, quarter and half-year rollups, and the employee's dealer. The class
 * computes nothing. Gap, ProgressRatio, AchievementPercent, UnderAchievement and OverAchievement
 * are plain settable values, so they match YearTarget and Achieved only as far as the code that
 * fills them makes them match.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class EmployeeSalesTargetReport
    {
        public int EmployeeTargetId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public decimal YearTarget { get; set; }
        public decimal Achieved { get; set; }
        public decimal Gap { get; set; }
        public decimal ProgressRatio { get; set; }
        public decimal AchievementPercent { get; set; }
        public decimal UnderAchievement { get; set; }
        public decimal OverAchievement { get; set; }        
        public int DealerId { get; set; }
        public string DealerName { get; set; }
        public long RowNum { get; set; }
        /// <summary>
        /// Monthly targets are declared April through March. Each is nullable, so a month with no
        /// value stays null instead of reading as zero.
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

        /// <summary>
        /// Achievement per month, in the same April-to-March order as the targets above, so each
        /// pairs with the target of the same month.
        /// </summary>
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
        /// Quarter and half-year targets and achievements are stored alongside the months rather
        /// than summed from them here, so nothing keeps them in step with the monthly values.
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
        public int TotalRecords { get; set; }
    }
}
