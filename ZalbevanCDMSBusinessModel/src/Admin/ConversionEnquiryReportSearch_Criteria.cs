/*
 * Search filter for a report query, combining integer ids that default to 0 with nullable text and
 * date fields.
 */
using System;


namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class ConversionEnquiryReportSearch_Criteria
    {
        public int UserId { get; set; } = default!;
        public string? Role { get; set; }
        public int Emp_Id { get; set; } = default!;
        public int CompanyId { get; set; } = default!;
        public int DealerId { get; set; } = default!;
        public int StateId { get; set; } = default!;
        public int ZoneId { get; set; } = default!;
        public int CodeOrLocation { get; set; } = default!;
        public string? NameOrMob { get; set; }
        public string? StatusType { get; set; }
        /// <summary>
        /// Dates come both as DateTime? values and as the strings S_Date and E_Date; these are
        /// separate properties, and nothing here keeps them in step.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string? S_Date { get; set; }
        public string? E_Date { get; set; }
        public int TractorModelID { get; set; } = default!;
    }
}
