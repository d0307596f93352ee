using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// Identifies the tractor receipt (GRN) to render as a PDF.
    /// </summary>
    public class M_Get_Tractor_Receive_PDF : M_BaseData
    {
        public int GRNId { get; set; }
    }
}
