/*
 * One checklist entry of a financial scheme: milestone number and code, finance document id and
 * code, and an integer Sequence.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class FinanceSchemeCheckList : BaseData
    {
        public int FinancialSchemeId { get; set; }
        public int MileStoneNo { get; set; }
        public string MileStoneCode { get; set; }
        public string FinDocCode { get; set; }
        public int FinanceDocumentId { get; set; }
        public int Sequence { get; set; }
    }
}
