/*
 * Request data for adding a PDI record to a job card, with labour id, file count and file data.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_AddServiceJobCardPDI : M_BaseData
    {
        public int JobCardId { get; set; }
        public int LabourId { get; set; }
        public int FilesCnt { get; set; }
        public string Files { get; set; }
    }
}
