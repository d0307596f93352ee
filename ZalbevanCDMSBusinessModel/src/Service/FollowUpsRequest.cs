/*
 * Request for recording a service follow-up against a tractor, identified by id and chassis
 * number, and a response that carries only an integer Result.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using System.Security.Policy;
using System.Web;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_AddFollowup : M_BaseData
    {
        public int TractorId { get; set; }
        public string ChasisNo { get; set; }
        /// <summary>
        /// The due date is held as a string, not a DateTime.
        /// </summary>
        public string ServiceDueDate { get; set; }
        public int ServiceType { get; set; }
        public int NextDueHours { get; set; }
        public string Comments { get; set; }
    }

    public class M_AddFollowupResponse
    {
        public int Result { get; set; }
    }

    
}
