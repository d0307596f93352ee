/*
 * Tractor usage entry carrying the id of its usage group.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class TractorUsage : BaseData
    {
        public int TractorUsageGroupId { get; set; }
    }
}
