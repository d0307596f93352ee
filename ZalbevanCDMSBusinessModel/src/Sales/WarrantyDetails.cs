using System;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    /// <summary>
    /// Part of a sales document, request or search result.
    /// </summary>
    public class WarrantyDetails
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Period { get; set; }
        public string Type { get; set; }
        public string Coverage { get; set; }
        public string ServiceNetwork { get; set; }
    }
}
