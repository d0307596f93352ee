/*
 * Mirrors one delivery line as text fields with no logic.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class DeliveryDetail
    {
        /// <summary>
        /// Qty is text, so it must be parsed before summing deliveries.
        /// </summary>
        public string Qty { get; set; }
        public string LastUpdatedDate { get; set; }
        public string OdrDate { get; set; }
        public string DeliveryDate { get; set; }
        public string DBFlag { get; set; }
        public string OdrNo { get; set; }
        /// <summary>
        /// Delivery_Status and Status are distinct fields; this class does not relate them.
        /// </summary>
        public string Delivery_Status { get; set; }
        public string PartNo { get; set; }
        public string DeliveryNo { get; set; }
        public string ItemNo { get; set; }
        public string AddField1 { get; set; }
        public string AddField2 { get; set; }
        public string AddField3 { get; set; }
        public string MessageId { get; set; }
        public string Status { get; set; }
    }
}
