/*
 * Search request for sales returns by text, type, return type and a date range; the dates are
 * nullable, so either end may be left unset.
 */
using System;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.SalesReturn
{
    public class SalesReturnRequest : M_BaseData
    {
        public string Search_string { get; set; }
        public int Type { get; set; }
        public string ReturnType { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
