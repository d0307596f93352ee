namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// Status of each saved dealer cart line.
    /// </summary>
    public class ECAT_CDMS_DealerCart_Response
    {
        public DealerCartResponse[] Record { get; set; }
    }

    /// <summary>
    /// Status of one dealer cart line.
    /// </summary>
    public class DealerCartResponse
    {
        public string DealerCode { get; set; }
        public string CartNo { get; set; }
        public string PartNo { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
    }
}
