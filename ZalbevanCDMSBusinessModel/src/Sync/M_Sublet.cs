namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Master list row sent to the app in the sync response.
    /// </summary>
    public class M_Sublet
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string IS_OE { get; set; }
        public string Type { get; set; }
        public string Address1 { get; set; }
        public int VillageId { get; set; }
        public string Pincode { get; set; }
        public string Phone { get; set; }
        public string IsActive { get; set; }
    }
}
