/*
 * Adds one Search text to the members inherited from M_BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Search_Spare_Customer : M_BaseData
    {
        public string Search { get; set; }
    }
}
