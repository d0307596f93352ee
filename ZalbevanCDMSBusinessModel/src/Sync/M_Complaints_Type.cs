/*
 * Plain data record for a complaint type: numeric id, name and an active flag stored as text.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Complaints_Type
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string IsActive { get; set; }

    }
}
