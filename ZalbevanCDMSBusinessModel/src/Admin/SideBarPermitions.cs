/*
 * One node of a role-based sidebar menu. Each node carries display data (name, URL, icon, order),
 * its parent's id and name, and a nested list of child nodes, so a whole menu is a tree of these
 * objects. CanView and IsOtherMenu are strings rather than booleans.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;
using System.Collections;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class SideBarPermitions
    {
        public int MenuId { get; set; }
        public string MenuName { get; set; }
        public string CanView { get; set; }
        public int  RoleId { get; set; }
        public string URL { get; set; }
        public string MenuIcon { get; set; }
        public int ParentMenuId { get; set; }
        public string ParentMenuName { get; set; }
        public int DisplayOrder { get; set; }
        public int ChildCount { get; set; }
        public bool IsActive { get; set; }
        public string IsOtherMenu { get; set; }
        public int  DealerTypeId { get; set; }
        /// <summary>
        /// Holds the child nodes. ChildCount is a separate stored number, and nothing keeps it
        /// equal to this list's Count. The list is null until assigned.
        /// </summary>
        public IList<SideBarPermitions> ChildPermissions { get; set; }
    }
}
