/*
 * Holds one warranty claim response row: an integer ClaimId plus MsgId, ZDEACode, ZClaimNo,
 * Message, Flag, spare fields, Division and DBFlag as strings.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_WarrantyClaim_Response_Record
    {
        /// <summary>
        /// ClaimId defaults to 0 when unset.
        /// </summary>
        public int ClaimId { get; set; }

        public string MsgId { get; set; }
        public string ZDEACode { get; set; }
        public string ZClaimNo { get; set; }
        public string Message { get; set; }
        public string Flag { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Division { get; set; }
        public string DBFlag { get; set; }
    }
}
