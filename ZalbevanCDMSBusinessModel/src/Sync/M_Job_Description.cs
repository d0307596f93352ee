/*
 * Plain data record for a job description within a complaint group: code, description text, time
 * in whole minutes, a decimal scheduled amount, and an active flag kept as text.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Job_Description
    {
        public int Id { get; set; }
        public int ComplaintGroupId { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public int Minutes { get; set; }
        public decimal ScheduleAmount { get; set; }
        public string IsActive { get; set; }

    }
}
