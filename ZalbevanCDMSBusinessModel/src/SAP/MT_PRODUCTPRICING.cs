namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// SAP interface record.
    /// </summary>
    public class MT_PRODUCTPRICING
    {
        public string Material { get; set; }
        public string Customer_region { get; set; }
    }
}
