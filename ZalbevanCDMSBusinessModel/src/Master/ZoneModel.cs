/*
 * Three id-and-name pairs for zones, tehsils and area offices, each an integer id with a string
 * name.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class ZoneModel
    {
        public int MstZoneId { get; set; }
        public string Name { get; set; }
    }
    public class TehsilModel
    {
        public int TehsilId { get; set; }
        public string TehsilName { get; set; }
    }
    public class AreaOfficeModel
    {
        public int MstAreaOfficeId { get; set; }
        public string Name { get; set; }
    }
}
