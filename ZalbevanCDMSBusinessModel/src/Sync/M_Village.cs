namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Master list row sent to the app in the sync response.
    /// </summary>
    public class M_Village
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int BlockId { get; set; }
        public int PostId { get; set; }
        public string DistrictName { get; set; }
        public string TehsilName { get; set; }
        public string BlockName { get; set; }
        public string PostName { get; set; }
        public string IsActive { get; set; }
    }
}
