/*
 * Holds one demo request: the requester's first name and mobile number, the location and model
 * asked about, and a nullable request date.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// One demo request row.
    /// </summary>
    public class DemoRequest
    {
        public string first_name { get; set; }
        public string mob_number { get; set; }
        public DateTime? request_date { get; set; }
        public string location { get; set; }
        public string model_name { get; set; }
    }
}
