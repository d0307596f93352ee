/*
 * Filter for vehicle return requests by user, company, status and optional from and to dates.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.SalesReturn
{
    public class VehicleReturnRequest
    {
        public int UserId { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string Status { get; set; }
        public int CompanyId { get; set; }
    }
}
