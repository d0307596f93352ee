/*
 * Plain data record for one observation, linked to an actual complaint by ActualComplaintId, with
 * a text active flag.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Observation
    {
        public int Id { get; set; }
        public int ActualComplaintId { get; set; }
        public string Observation { get; set; }
        public string IsActive { get; set; }

    }
}
