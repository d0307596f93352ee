using System;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// VehiclePODetails as its callers read it: the filter of the vehicle purchase order list.
    /// </summary>
    public class VehiclePODetails
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public string Filter { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string Status { get; set; }
    }
}
