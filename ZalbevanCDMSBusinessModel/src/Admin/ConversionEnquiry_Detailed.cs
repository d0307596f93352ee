/*
 * Screen model that pairs a list of detail rows with the filter values, role, page count and
 * message shown with them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class ConversionEnquiry_Detailed
    {
        /// <summary>
        /// The constructor body runs after the property initializers, so
        /// listConversionEnquiryDetails ends up as an empty list, not null, and can be enumerated
        /// at once.
        /// </summary>
        public ConversionEnquiry_Detailed()
        {
            this.listConversionEnquiryDetails = new List<ConversionEnquiryDetail>();
        }
        public List<ConversionEnquiryDetail> listConversionEnquiryDetails { get; set; } = default!;
        /// <summary>
        /// The Display attributes supply the labels that UI helpers show for the two dates.
        /// </summary>
        [Display(Name = "From Date")]
        public DateTime? StartDate { get; set; } = default!;

        [Display(Name = "To Date")]
        public DateTime? EndDate { get; set; } = default!;
        public string StatusType { get; set; } = default!;
        public int StateId { get; set; } = default!;
        public int DealerId { get; set; } = default!;
        public string SearchText { get; set; } = default!;
        public string? Role { get; set; } = null!;
        public string? SetPageCount { get; set; } = null!;
        public string? Message { get; set; } = null!;
    }
}
