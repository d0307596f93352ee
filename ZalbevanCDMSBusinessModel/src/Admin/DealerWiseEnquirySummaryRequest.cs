/*
 * Request filter for a dealer-wise enquiry summary, with role, company and paging fields.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class DealerWiseEnquirySummaryRequest
    {
        /// <summary>
        /// StateId and ZoneId are nullable, so an unset filter is null rather than 0.
        /// </summary>
        public int? StateId { get; set; }
        public int? ZoneId { get; set; }
        public string DealerCode { get; set; } =default!;
        public string DealerText { get; set; } = default!;
        public string SearchText { get; set; } = default!;
        public int EmpId { get; set; } = default!;
        public string Role { get; set; } = default!; 
        public int CompanyId { get; set; } = default!;
        /// <summary>
        /// PageIndex and PageSize both default to 0.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageSize { get; set; } = default!;
        public string Filter { get; set; } = default!;
    }
}
