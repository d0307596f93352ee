/*
 * Search form with a required date range, free text, a dealer id and the returned request rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class DemoRequestModel
    {
        /// <summary>
        /// Required on a nullable DateTime makes validation fail whenever the value is null.
        /// </summary>
        [Required]
        public DateTime? StartDate { get; set; } = default!;

        [Required]
        public DateTime? EndDate { get; set; } = default!;
        
        public string SearchText { get; set; } = default!;

        public int Session_DealerId { get; set; } = default!;
       
        public List<DemoRequest> RequestDetail { get; set; } = default!;

    }
}
