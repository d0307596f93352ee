/*
 * Pairs a Process LR claim search request, which adds only an as-on date string to M_BaseData,
 * with a row holding one claim's id, number, date and type.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_ProcessLR_Claim_Search_Request : M_BaseData
    {

        public string AsOnDate { get; set; }
    }

    public class M_ProcessLR_Claim
    {
        public int ClaimId { get; set; }
        public string ClaimNo { get; set; }
        public string ClaimDate { get; set; }

        public string ClaimType { get; set; }
    }
}
