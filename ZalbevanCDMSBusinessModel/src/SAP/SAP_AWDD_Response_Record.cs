/*
 * Holds one response row: an integer VId, MsgId, claim and item keys under their upper-case names,
 * Message, Flag, spare fields, Division and DBFlag.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_AWDD_Response_Record
    {
        /// <summary>
        /// VId is 0 when the row carries none.
        /// </summary>
        public int VId { get; set; }
        public string MsgId { get; set; }
        public string CLAIMNO { get; set; }
        public string SERNR { get; set; }
        public string KUNNR { get; set; }
        public string MATNR { get; set; }
        public string QMART { get; set; }
        public string Message { get; set; }
        public string Flag { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Division { get; set; }
        public string DBFlag { get; set; }
    }
}
