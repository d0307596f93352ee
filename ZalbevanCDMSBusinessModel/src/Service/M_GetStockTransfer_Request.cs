/*
 * Request extending M_BaseData with a single GRN category code string.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetStockTransfer_Request : M_BaseData
    {
        public string GRNCategoryCode { get; set; }
    }
}
