/*
 * Plain data record for a tyre size with its position text and an active flag kept as text.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Tyre_Size
    {
        public int Id { get; set; }
        public string Size { get; set; }
        public string Position { get; set; }
        public string IsActive { get; set; }

    }
}
