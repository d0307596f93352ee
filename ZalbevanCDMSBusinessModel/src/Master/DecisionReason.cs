/*
 * Decision reason linked to a decision by DecisionId; otherwise plain BaseData.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class DecisionReason : BaseData
    {
        public int DecisionId { get; set; }
    }
}
