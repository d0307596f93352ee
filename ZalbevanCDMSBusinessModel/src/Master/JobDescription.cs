/*
 * Job description under a complaint group, with whole Minutes, a double ScheduleAmount and the
 * group's name as text.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class JobDescription : BaseData
    {
        public int ComplaintGroupId { get; set; }
        public int Minutes { get; set; } 
        public double ScheduleAmount { get; set; }
        public string ComplaintGroup { get; set; }
    }
}
