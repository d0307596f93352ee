/*
 * Variant colour record with a nested ColorList field, a TotalRecords count, and a bool
 * IsActiveColor beside the inherited char IsActive.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class VariantColor : BaseData
    {
        public IList<VariantColor> ColorList;
        public int TotalRecords { get; set; }

        public bool IsActiveColor { get; set; }

   
    }
}
