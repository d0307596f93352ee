/*
 * Request that identifies a single PDI record by its integer id.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetPDIPDF : M_BaseData
    {
        public int PDIId { get; set; }
    }
}
