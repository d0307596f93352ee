/*
 * Filter on M_BaseData with a numeric ReturnType and a FromDate and ToDate range held as strings.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Get_Sale_Return_Request : M_BaseData
    {
        public int ReturnType { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }
}
