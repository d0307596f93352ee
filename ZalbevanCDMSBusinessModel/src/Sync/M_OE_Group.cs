/*
 * Plain data record for a group with a numeric id, a name and an active flag kept as text.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_OE_Group
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string IsActive { get; set; }

    }
}
