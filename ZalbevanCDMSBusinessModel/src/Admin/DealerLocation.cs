/*
 * Holds a location as four plain strings (state, district, tehsil and address), none of them
 * validated.
 */
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class DealerLocation
    {
        public string State { get; set; }
        public string District { get; set; }
        public string Tehsil { get; set; }
        public string Address { get; set; }
    }
}
