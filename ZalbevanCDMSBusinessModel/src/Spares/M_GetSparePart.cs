/*
 * Spare part lookup request: a part code plus InStock and is_machinery filters, both kept as
 * strings.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_GetSparePart : M_BaseData
    {
        public string SparePartCode { get; set; }
        public string InStock { get; set; }
        public string is_machinery { get; set; }
    }
}
