/*
 * One spare-order line with its result fields. It has the same members as PartOrder, plus the int
 * keys POId and POLId and a second order number, LineSAPOrderNo. The two classes share no base
 * type, so copying between them goes member by member, and a member added to one is not present on
 * the other.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_SpareOrder_Response_Record
    {
        /// <summary>
        /// POId and POLId default to 0 when never set, which cannot be told apart from a real value
        /// of 0.
        /// </summary>
        public int POId { get; set; }
        public int POLId { get; set; }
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

        public string Qty { get; set; }

        public string Price { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MessageId { get; set; }

        public string Message { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// SAPOrderNo and LineSAPOrderNo are stored separately. Setting one leaves the other as it
        /// was.
        /// </summary>
        public string SAPOrderNo { get; set; }
        public string LineSAPOrderNo { get; set; }

        public string SAPDealerCode { get; set; }

    }
}
