/*
 * Holds one ledger line from the SAP interface as strings: dealer and account codes, the document
 * type, number and dates, an Amount, a Narration and a line item number. Amount is text, so its
 * sign and decimal format are whatever the sender wrote, and it must be parsed before summing.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class Ledger
    {
        public string LastUpdatedDate { get; set; }
        public string DealerCode { get; set; }
        public string AccountCode { get; set; }
        public string DocTypeCode { get; set; }
        public string DocNo { get; set; }
        public string DocDate { get; set; }
        public string PostingDate { get; set; }
        public string Amount { get; set; }
        public string BussTypeCode { get; set; }
        public string Narration { get; set; }
        public string LineItemNo { get; set; }
        public string CrdtCtrlArea { get; set; }
        public string Assignment { get; set; }
        public string AddField1 { get; set; }
        public string AddField2 { get; set; }
        public string AddField3 { get; set; }
        public string MessageId { get; set; }
        public string Status { get; set; }
    }
}
