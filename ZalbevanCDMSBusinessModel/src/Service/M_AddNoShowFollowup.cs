/*
 * Request for recording a no-show follow-up; its six fields match M_AddFollowup one for one, but
 * the two types are separate classes with no shared base beyond M_BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Base;
using System.Security.Policy;
using System.Web;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_AddNoShowFollowup : M_BaseData
    {
        public int TractorId { get; set; }
        public string ChasisNo { get; set; }
        public string ServiceDueDate { get; set; }
        public int ServiceType { get; set; }
        public int NextDueHours { get; set; }
        public string Comments { get; set; }
    }
}
