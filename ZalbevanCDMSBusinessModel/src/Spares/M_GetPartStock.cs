/*
 * Request naming a single part, by PartId, whose stock is wanted.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_GetPartStock : M_BaseData
    {
        public int PartId { get; set; }
    }
}
