namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// A GST rate of an HSN code over a period.
    /// </summary>
    public class GstMaster : BaseData
    {
        public string HsnCode { get; set; }
        public decimal GstRate { get; set; }
        public decimal CgstRate { get; set; }
        public decimal SgstRate { get; set; }
        public decimal IgstRate { get; set; }
        public string EffectiveFrom { get; set; }
        public string EffectiveTo { get; set; }
    }
}
