/*
 * Two packing-slip claim shapes. M_PackingSlip_Claim_Search_Request adds string filters for the
 * as-on date, claim number and claim range to M_BaseData. M_Claim_With_Part is a flat row with one
 * claim and one of its parts, so a claim with three parts needs three instances.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_PackingSlip_Claim_Search_Request : M_BaseData
    {
        public string AsOnDate { get; set; }
        public string ClaimNo { get; set; }
        public string ClaimFrom { get; set; }
        public string ClaimTo { get; set; }
    }
    public class M_Claim_With_Part
    {
        public int ClaimId { get; set; }
        public string ClaimNo { get; set; }
        public string ClaimDate { get; set; }
        public int ClaimPartId { get; set; }
        public int PartId { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public int Qty { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Total is stored as given and is not computed from Qty and UnitPrice; for example, Qty 2
        /// at 150.00 shows 300.00 only if the sender sets it.
        /// </summary>
        public decimal Total { get; set; }
    }
}
