namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Master list row sent to the app in the sync response.
    /// </summary>
    public class M_Labour
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int Hours { get; set; }
        public string SACCode { get; set; }
        public decimal TaxPercent { get; set; }
        public string IsLocal { get; set; }
        public string IsActive { get; set; }
        public string IsFixed { get; set; }
    }
}
