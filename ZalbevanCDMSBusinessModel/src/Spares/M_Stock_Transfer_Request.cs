/*
 * Search filters for stock transfers, extending M_BaseData with a type, a text search and a date
 * range.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Stock_Transfer_Request : M_BaseData
    {
        public int TransferTypeId { get; set; }
        public string SearchBy { get; set; }
        public string Search { get; set; }
        /// <summary>
        /// FromDate and ToDate are strings, so neither their format nor their order is checked
        /// here.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string intransit { get; set; }
    }
}
