/*
 * Holds one warranty credit or debit line for XML exchange: note and claim numbers and dates,
 * tractor serial, account, amount and type, plus one item's code, quantity or hours, amount, flag
 * and rejection code. XmlType names it Record for XmlSerializer.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public  class WarrantyCreditDebit
    {
        public string DealerCode { get; set; }

        public string CrdtNoteNo { get; set; }

        public string ClaimNo { get; set; }

        public string CrdtDate { get; set; }

        public string ClaimDate { get; set; }

        public string TractorSrNo { get; set; }

        public string AccCode { get; set; }

        /// <summary>
        /// Amount and ItemAmount are both strings, so item amounts are neither summed into nor
        /// checked against the note amount here.
        /// </summary>
        public string Amount { get; set; }

        public string CreditType { get; set; }

        public string ItemCode { get; set; }

        public string ItemQtyHrs { get; set; }

        public string ItemAmount { get; set; }

        public string ItemFlag { get; set; }

        public string RejCode { get; set; }

        public string TAXINVNO { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }
        public string DBFlag { get; set; }
    }
}
