/*
 * Identifies a jobcard by integer id plus a stage string, on top of M_BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetJobcardPDF : M_BaseData
    {
        public int JobcardId { get; set; }
        public string Stage { get; set; }
    }
}
