/*
 * One part line of an order, with no XML attributes. Header values such as OdrNo, DealerCode and
 * OdrTypeCode sit on every instance, so several parts of one order take several instances that
 * repeat the same header values.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class PartOrder
    {
        public string OdrNo { get; set; }

        public string OdrTypeCode { get; set; }

        public string ChannelCode { get; set; }

        public string DealerCode { get; set; }

        public string OdrDate { get; set; }

        public string ConsigneeCode { get; set; }

        public string SalesOrg { get; set; }

        public string PlantCode { get; set; }

        public string AreaOfficeCode { get; set; }

        public string ProductTypeCode { get; set; }

        public string TractorSrNo { get; set; }

        public string PartNo { get; set; }

        /// <summary>
        /// Qty and Price are strings, so they keep whatever formatting the filler used. Converting
        /// them to numbers needs a culture that matches that formatting.
        /// </summary>
        public string Qty { get; set; }

        public string Price { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MessageId { get; set; }

        public string Message { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// SAPOrderNo, SAPDealerCode, Message and Status sit beside the outgoing values on the same
        /// object, so one instance can carry both.
        /// </summary>
        public string SAPOrderNo { get; set; }

        public string SAPDealerCode { get; set; }

    }
}
