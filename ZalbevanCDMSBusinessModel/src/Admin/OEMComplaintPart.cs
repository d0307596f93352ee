/*
 * Master record for a complaint part: an int id, a name, and an IsActive flag kept as a string.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class OEMComplaintPart
    {
        public int ComplaintPartId { get; set; } = default!;

        public string ComplaintPartName { get; set; } = default!;

        public string IsActive { get; set; } = default!;
    }
}
