using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// Filters the tractor quick stock by model, chassis number and filter type.
    /// </summary>
    public class M_Get_Tractor_Quick_Stock_Request : M_BaseData
    {
        public int ModelId { get; set; }
        public string ChasisNo { get; set; }
        public string FilterType { get; set; }
    }
}
