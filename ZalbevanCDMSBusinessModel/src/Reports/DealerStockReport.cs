/*
 * Bundles the rows of a dealer stock report with an EnquiryCount and the scope values of the
 * request.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Admin;

namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class DealerStockReport
    {
        /// <summary>
        /// Starts empty, so a report with no rows never hands out a null list.
        /// </summary>
        public List<DealerStock> ListDealerStock { get; set; } = new List<DealerStock>();
        public EnquiryCount EnquiryCount { get; set; }
        public int StateId { get; set; }
        public int Emp_Id { get; set; }
        public string Role { get; set; }
        public int ZoneId { get; set; }
        public string DealerName { get; set; }
        public int CompanyId { get; set; }
    }
}
