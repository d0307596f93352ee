/*
 * Adds a date range, held as two strings, to the M_BaseData members.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Get_Purchase_Return_Request : M_BaseData
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }
}
