/*
 * Request models for leads: one asks for a paged, filtered, sorted list, and one asks for a single
 * lead's details by EnquiryId.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_Lead_Request
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public int BranchId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// The date range bounds are plain strings, so this model checks no format.
        /// </summary>
        public string from_date { get; set; }
        public string to_date { get; set; }
        /// <summary>
        /// Sort defaults to "Desc" when unset. The other fields default to 0 or null.
        /// </summary>
        public string Sort { get; set; } = "Desc";
        public string Search { get; set; }
        public string Status { get; set; }
        
    }
    public class M_Lead_Detail_Request
    {
        public int BranchId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int UserId { get; set; }
        public int EnquiryId { get; set; }
    }
}
