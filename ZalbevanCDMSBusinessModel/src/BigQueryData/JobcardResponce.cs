/*
 * Returns job card rows with a total count; the constructor creates an empty list, so a new
 * instance can take Add calls at once.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.BigQueryData
{
    public class JobcardResponce
    {
        public JobcardResponce()
        {
            JobcardReports = new List<JobcardReport>();
        }
        public List<JobcardReport> JobcardReports { get; set; }
        public int TotalRecords { get; set; }
    }
}
