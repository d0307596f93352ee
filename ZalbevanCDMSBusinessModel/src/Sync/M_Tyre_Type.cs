namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Master list row sent to the app in the sync response.
    /// </summary>
    public class M_Tyre_Type
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
        public string IsActive { get; set; }
    }
}
