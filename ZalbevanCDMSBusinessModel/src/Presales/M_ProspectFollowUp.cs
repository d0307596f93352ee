/*
 * Request pairing an employee id and a prospect id with a follow-up DateTime.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;
using System.Web;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    public class M_ProspectFollowUp: M_BaseData
    {
        public int EmployeeId { get; set; }
        public int PropId { get; set; }
        public DateTime FollowUpDate { get; set; }
    }
}
