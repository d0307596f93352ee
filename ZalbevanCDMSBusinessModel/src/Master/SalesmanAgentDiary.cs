/*
 * Salesman agent diary entry carrying the id of its diary group.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class SalesmanAgentDiary : BaseData
    {
        public int SalesmanAgentDiaryGroupId { get; set; }
    }
}
