namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Master list row sent to the app in the sync response.
    /// </summary>
    public class M_Service_Invoice_Charge_Sub_Category
    {
        public int Id { get; set; }
        public int CatId { get; set; }
        public int SubCatId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string IsActive { get; set; }
        public string IsNegative { get; set; }
    }
}
