/*
 * Hour meter part linked by PartMasterId, with part number and HourMaterialId text.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class HourMeterPart : BaseData
	{      
        public string PartNumber { get; set; }
        public int PartMasterId { get; set; }
        public string HourMaterialId { get; set; }
    }
}
