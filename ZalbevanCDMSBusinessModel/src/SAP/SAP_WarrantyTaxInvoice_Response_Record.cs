/*
 * Holds one tax invoice response row: an integer ClaimId, 0 when unset, plus ZDEACode, ZClaimNo,
 * Message, Flag, Division and DBFlag strings.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_WarrantyTaxInvoice_Response_Record
    {
        public int ClaimId { get; set; }
        public string ZDEACode { get; set; }
        public string ZClaimNo { get; set; }
        public string Message { get; set; }
        public string Flag { get; set; }
        public string Division { get; set; }
        public string DBFlag { get; set; }
    }
}
