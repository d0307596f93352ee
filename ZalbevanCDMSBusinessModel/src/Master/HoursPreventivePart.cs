/*
 * Part entry under a HoursPreventiveId, given by part number text and part id.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class HoursPreventivePart : BaseData
    {
        public int HoursPreventiveId { get; set; }
        public string PartNo { get; set; }
        public int PartId { get; set; }
    }
}
