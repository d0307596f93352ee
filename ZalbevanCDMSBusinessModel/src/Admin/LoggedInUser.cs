/*
 * Session data for a signed-in user: identity, role, context, branch and dealer, login, lock and
 * OTP fields, allowed menus, roles and permissions, deactivation state, and a result code with
 * text.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Admin;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class LoggedInUser
    {
        public int UserId { get; set; } = default!;

        public string? UserName { get; set; } = default!;

        public string? Email { get; set; } = default!;

        public int RoleId { get; set; } = default!;

        public string? RoleCode { get; set; } = default!;

        public string? RoleName { get; set; } = default!;

        /// <summary>
        /// isTempPwd is a string flag, not a bool.
        /// </summary>
        public string? isTempPwd { get; set; } = default!;

        public int ContextId { get; set; } = default!;

        public int BranchId { get; set; } = default!;

        /// <summary>
        /// Dealer, Roles and UserPermissions start as new empty objects, so they can be read
        /// without a null check before login data fills them.
        /// </summary>
        public Dealer Dealer { get; set; } = new Dealer();

        public string Mobile { get; set; } = default!;

        public int LockUserCount { get; set; } = default!;

        public int LoginCount { get; set; } = default!;

        public int OTPID { get; set; } = default!;

        public string? OTP { get; set; } = default!;

        public string? AllowedMenus { get; set; } = default!;

        public IList<UserRole> Roles { get; set; } = new List<UserRole>();

        public IList<UserPermission> UserPermissions { get; set; } = new List<UserPermission>();

        public bool IsDeactivated { get; set; }
        public string DeactivationDate { get; set; } = default!;

        public string? DealerType { get; set; } = default!;
        public string? first_name { get; set; }
        public string? last_name { get; set; }
        public DateTime? last_login { get; set; }

        /// <summary>
        /// result_id and result_desc carry an outcome code and text alongside the user fields.
        /// </summary>
        public int result_id { get; set; } = default!;
        public string? result_desc { get; set; } = default!;
    }
}
