using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// Filters the received (or, with IsPending, not yet received) tractors by GRN category and dates.
    /// </summary>
    public class M_Get_Tractor_Received_Request : M_BaseData
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string GRNCategory { get; set; }
        public bool IsPending { get; set; }
    }
}
