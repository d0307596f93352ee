/*
 * Scopes a follow-up request to branch, dealer, company and user, with LastSyncTime and a
 * From_Date to To_Date range held as strings.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class Follow_up_Request
    {
        public int BranchId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int UserId { get; set; }
        public string LastSyncTime { get; set; }
        public string From_Date { get; set; }
        public string To_Date { get; set; }

    }
}
