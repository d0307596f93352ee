/*
 * Vehicle color record; unlike most records here, its Id is a string.
 */
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_VehicleColor
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
