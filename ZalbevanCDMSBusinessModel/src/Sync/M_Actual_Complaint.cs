/*
 * Plain data record for one actual complaint, tied to a complaint group through ComplaintGroupId
 * and carrying an active flag held as text.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Actual_Complaint
    {
        public int Id { get; set; }
        public int ComplaintGroupId { get; set; }
        public string ActualComplaint { get; set; }
        public string IsActive { get; set; }

    }
}
