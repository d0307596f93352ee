/*
 * Extends BaseData with a country and a zone, each carried both as a numeric id and as a display
 * name.
 */
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class AreaOffice : BaseData
    {
        public int CountryId { get; set; }

        public int ZoneId { get; set; }

        public string CountryName { get; set; }

        public string ZoneName { get; set; }
    }
}
