/*
 * Carries a dealer id and a VIN, both as strings.
 */
namespace Zalbevan.CDMS.BusinessModel.Map
{
    public class MapAPIReqiuest
    {
        public string DealerId { get; set; }
        public string Vin { get; set; }
    }
}
