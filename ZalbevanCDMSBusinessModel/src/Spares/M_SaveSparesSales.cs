/*
 * Wraps a batch of M_SparesSale entries, starting empty, together with the M_BaseData members.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SaveSparesSales : M_BaseData
    {
        public List<M_SparesSale> SparesSales { get; set; } = new List<M_SparesSale>();
    }
}
