namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Master list row sent to the app in the sync response.
    /// </summary>
    public class M_Branch
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int TypeId { get; set; }
        public string TypeName { get; set; }
        public string District { get; set; }
        public string City { get; set; }
        public string IsActive { get; set; }
    }
}
