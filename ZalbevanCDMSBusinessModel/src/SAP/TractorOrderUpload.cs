namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// The ERP's answer for one uploaded tractor order.
    /// </summary>
    public class TractorOrderUpload
    {
        public string MessageID { get; set; }
        public string DealerCode { get; set; }
        public string OrderNo { get; set; }
        public string SAP_Sales_Order_No { get; set; }
        public string Message { get; set; }
        public string Status { get; set; }
    }
}
