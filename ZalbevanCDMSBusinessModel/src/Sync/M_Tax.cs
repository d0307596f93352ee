/*
 * Plain data record for a tax entry: id, name, a text type, a decimal value, and an active flag
 * kept as text.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Tax
    {
        public int Id { get; set; }
        public string pa_type { get; set; }
        public decimal pa_value { get; set; }
        public string Name { get; set; }
        public string IsActive { get; set; }

    }
}
