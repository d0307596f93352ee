/*
 * Carries the filters for fetching receipts, on top of M_BaseData; no member checks them.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Receipt
{
    public class M_Get_Receipt_Request : M_BaseData
    {
        public int ReferenceTypeId { get; set; }
        public int ReferenceId { get; set; }
        public string Module { get; set; }
        /// <summary>
        /// The date bounds are strings, so their format is whatever the caller sends.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public int JobcardId { get; set; }
    }
}
