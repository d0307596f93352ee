/*
 * Plain data record for a dealer: id, code and name, village and district, contact number, TIN and
 * GST numbers, and an active flag held as text.
 */
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_DealerMst
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string VillageName { get; set; }
        public string DistrictName { get; set; }
        public string ContactNumber { get; set; }
        public string TINNumber { get; set; }
        public string GSTNumber { get; set; }
        public string IsActive { get; set; }
    }
}
