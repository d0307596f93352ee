/*
 * A from/to date range request held as strings, and a row carrying a jobcard's id, number and
 * chassis number.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_Get_Non_PDI_Request : M_BaseData
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }

    public class M_JobcardPDIResponse
    {
        public int JobcardId { get; set; }
        public string JobcardNumber { get; set; }
        public string ChassisNumber { get; set; }
    }
}
