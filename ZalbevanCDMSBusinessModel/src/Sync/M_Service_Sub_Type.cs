namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Master list row sent to the app in the sync response.
    /// </summary>
    public class M_Service_Sub_Type
    {
        public int Id { get; set; }
        public int ServiceTypeId { get; set; }
        public int ModelId { get; set; }
        public int FromHours { get; set; }
        public int ToHours { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string IsActive { get; set; }
        public string WarrantyType { get; set; }
    }
}
