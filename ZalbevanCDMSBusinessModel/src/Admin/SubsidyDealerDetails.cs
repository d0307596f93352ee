/*
 * Describes a dealer by id, name, code and location, with two boolean flags, isSubsidy and
 * isGramPanchayat. It also carries the employee, branch and context ids the row is tied to.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// Admin lookup or report row.
    /// </summary>
    public class SubsidyDealerDetails
    {
        public int DealerId { get; set; }
        public string DealerName { get; set; }
        public string DealerCode { get; set; }
        public string Location { get; set; }
        public bool isSubsidy { get; set; }
        public int EmployeeId { get; set; }
        public int BranchId { get; set; }
        public int ContextID { get; set; }
        public bool isGramPanchayat { get; set; }
    }
}
