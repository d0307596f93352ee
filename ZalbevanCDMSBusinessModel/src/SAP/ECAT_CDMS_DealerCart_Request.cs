namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// Dealer cart lines sent from the parts catalogue.
    /// </summary>
    public class ECAT_CDMS_DealerCart_Request
    {
        public DealerCartRequest[] Record { get; set; }
    }

    /// <summary>
    /// One dealer cart line.
    /// </summary>
    public class DealerCartRequest
    {
        public string DealerCode { get; set; }
        public string CartNo { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public string Quantity { get; set; }
        public string CartDate { get; set; }
    }
}
