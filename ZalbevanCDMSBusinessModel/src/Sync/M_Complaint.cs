/*
 * Plain data record for a complaint, linked to its group by ComplaintGroupId, with a name and a
 * text active flag.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Complaint
    {
        public int Id { get; set; }
        public int ComplaintGroupId { get; set; }
        public string Name { get; set; }
        public string IsActive { get; set; }

    }
}
