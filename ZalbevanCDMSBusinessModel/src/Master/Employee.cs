/*
 * Holds an employee record on top of BaseData and a separate sales-manager contact shape. Employee
 * gathers personal details, a C-prefixed and a P-prefixed address block each with a village id and
 * display names, login and role data, branch and dealer links, and a target flag.
 * SalesManagerEmployee stands alone with only string fields, and no member of either class runs
 * logic.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Employee : BaseData
    {
       
       
        public string FatherName { get; set; }
        public int DesignationId { get; set; }
        /// <summary>
        /// Nullable so a missing manager is null, whereas ParentEmployeeId further down is a plain
        /// int that reads 0 when unset.
        /// </summary>
        public int? SalesManagerId { get; set; }
        public string DesignationName { get; set; }
        /// <summary>
        /// JoinDate, BirthDate and MarriageDate are strings, so their format depends on whoever
        /// fills them.
        /// </summary>
        public string JoinDate { get; set; }
        public string BirthDate { get; set; }
        public string BloodGroup { get; set; }
        public string ImageName { get; set; }
        /// <summary>
        /// Image bytes sit beside ImageName; the array is null until assigned.
        /// </summary>
        public byte[] EmployeeImage { get; set; }
        public string Gender { get; set; }
        public string MarriageDate { get; set; }
        public int UserId { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }

        public int BranchId { get; set; }
        public string roleid { get; set; }
        public string usertype { get; set; }

        public string CAddress1 { get; set; }
        public string CAddress2 { get; set; }
        public string CAddress3 { get; set; }
        public int CVillageId { get; set; }
        public string CCity { get; set; }
        public string CPin { get; set; }
        public string CPhone { get; set; }
        public string PAddress1 { get; set; }
        public string PAddress2 { get; set; }
        public string PAddress3 { get; set; }
        public int PVillageId { get; set; }
        public string PCity { get; set; }
        public string PPin { get; set; }
        public string PPhone { get; set; }
        /// <summary>
        /// Only a flag; nothing in this class copies one address block into the other.
        /// </summary>
        public bool IsCopyPermAddress { get; set; }
        public string ComVillageName { get; set; }
        public string PermVillageName { get; set; }
        public string DealerCode { get; set; }
        public string BranchName { get; set; }
        public string IsActiveNew { get; set; }
        /// <summary>
        /// Both role lists start empty rather than null, so callers can add or enumerate at once;
        /// roleid stays a single string beside them.
        /// </summary>
        public List<string> ListroleID { get; set; } = new List<string>();
        public List<string> ListUserroleID { get; set; } = new List<string>();
        public string State { get; set; }
        public int LanguageId { get; set; }
        public string RoleName { get; set; }
        public string username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Nullable long, so an employee with no code holds null rather than 0.
        /// </summary>
        public long? employeecode { get; set; }

        public int ParentEmployeeId { get; set; }

        public string AadharNumber { get; set; }

        public string CStateName { get; set; }
        public string CDistrictName { get; set; }
        public string CTehsilName { get; set; }
        public string CVillageName { get; set; }
        public string PStateName { get; set; }
        public string PDistrictName { get; set; }
        public string PTehsilName { get; set; }
        public string PVillageName { get; set; }
        public string HasTarget { get; set; }
    }

    /// <summary>
    /// salesmen is one string, not a list, so several entries must share a single value.
    /// </summary>
    public class SalesManagerEmployee
    {
        public string salesmgr_name { get; set; }
        public string salesmgr_phone { get; set; }
        public string salesmgr_email { get; set; }
        public string salesmgr_devicetoken { get; set; }
        public string salesmen { get; set; }
    }
}
