/*
 * Filter for sales returns by area manager, status and an optional from and to date.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.SalesReturn
{
    public class SalesReturnRequestFilter
    {
        public int AreaManagerId { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string Status { get; set; }
    }
}
