/*
 * Mirrors one back or lapse order record as plain properties, every field as text, so quantities,
 * values and dates arrive unparsed and nothing here checks them.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class BackAndLapseOrder
    {
        public string LastUpdatedDate { get; set; }
        public string DBFlag { get; set; }
        public string BackLapseOrderNo { get; set; }
        public string BackLapseOrderDate { get; set; }
        public string OrderIndicator { get; set; }
        public string DealerCode { get; set; }
        public string DistributorChannel { get; set; }
        public string PartOrderNo { get; set; }
        public string PartOrderDate { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        /// <summary>
        /// All quantities are strings; OrderQty "10" and BillingQty "4" must both be parsed before
        /// a difference of 6 can be computed.
        /// </summary>
        public string OrderQty { get; set; }
        public string AllocatedQty { get; set; }
        public string ConfirmQty { get; set; }
        public string BillingQty { get; set; }
        public string BackLapseOrderQty { get; set; }
        public string BackLapseOrderValue { get; set; }
        public string OrderType { get; set; }
        public string AreaOffice { get; set; }
        public string PlantCode { get; set; }
        /// <summary>
        /// Three spare text fields whose contents are not set or read here.
        /// </summary>
        public string AddField1 { get; set; }
        public string AddField2 { get; set; }
        public string AddField3 { get; set; }
        /// <summary>
        /// MessageId and Status close the record; this class checks neither.
        /// </summary>
        public string MessageId { get; set; }
        public string Status { get; set; }
    }
}
