/*
 * Serves company configuration, roles, menu permissions and some dealer records by passing calls
 * to the injected configuration repository. Only three places add logic: add/update is rejected
 * when the name, background image and favicon are all empty; a flat permission list is built into
 * a parent-child tree; and a chosen menu plus its ancestors can be flagged active. The tree and
 * active-menu steps change the SideBarPermitions objects they are given rather than copies.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.Repository.Contracts.MstConfiguration;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Zalbevan.CDMS.Service.Configuration
{
    public class ConfigurationService : IConfigurationService
    {
        private readonly IConfigurationRepository _configurationRepository;

        public ConfigurationService(IConfigurationRepository configurationRepository)
        {
            _configurationRepository = configurationRepository;
        }

        /// <summary>
        /// Throws ArgumentException only when companyName, backgroundImgSrc and favIconSrc are all
        /// null or empty. Any one of them set lets the call through, and logoSrc and the other
        /// fields are not checked here.
        /// </summary>
        public async Task<int> AddOrUpdateConfigurationAsync(int companyId, string companyName, string backgroundImgSrc, string logoSrc, string favIconSrc, int CreatedBy, int UpdatedBy, string AppName, string LoginFrontImage, string ProductType, string moduleFlag, string UniqueIdentifier, string HelpdeskNumber, string OEMEmail, int DeactivationDays, string CompanyCode, string IsERP = null, string ERPName = null)
        {
            if (string.IsNullOrEmpty(companyName) && string.IsNullOrEmpty(backgroundImgSrc) && string.IsNullOrEmpty(favIconSrc))
                throw new System.ArgumentException("At least one field must be provided for update.");

            return await _configurationRepository.AddOrUpdateConfigurationAsync(companyId, companyName, backgroundImgSrc, logoSrc, favIconSrc, CreatedBy, UpdatedBy, AppName, LoginFrontImage, ProductType, moduleFlag, UniqueIdentifier, HelpdeskNumber, OEMEmail, DeactivationDays, CompanyCode, IsERP, ERPName);
        }

        public async Task<ConfigurationViewModel> GetConfigurationByUserIdAsync(int userId, string moduleFlag)
        {
            return await _configurationRepository.GetConfigurationByUserIdAsync(userId, moduleFlag);
        }
        public IList<UserRole> GetUserRole(string curentUserRole)
        {
            return _configurationRepository.GetUserRole(curentUserRole);
        }

        public IList<SideBarPermitions> GetRolePermistions(int roleId)
        {
            return _configurationRepository.GetRolePermistions(roleId);
        }

        /// <summary>
        /// Entries whose ParentMenuId equals parentMenuId form this level, and each one gets its
        /// children and ChildCount by recursing on its own MenuId. Example: A (MenuId 1, parent 0)
        /// and B (MenuId 2, parent 1), called with 0, give [A], with A.ChildPermissions = [B],
        /// A.ChildCount = 1 and B.ChildCount = 0.
        /// </summary>
        public IList<SideBarPermitions> GetSidebarMenusWithParentChild(IList<SideBarPermitions> sideBarPermitions, int parentMenuId)
        {
            return sideBarPermitions.Where(x => x.ParentMenuId == parentMenuId).Select(x =>
            {
                x.ChildPermissions = GetSidebarMenusWithParentChild(sideBarPermitions, x.MenuId);
                x.ChildCount = x.ChildPermissions.Count;
                return x;
            }).ToList();
        }

        public void UpdateMenuPermission(SideBarPermitions sideBarPermitions)
        {
            _configurationRepository.UpdateMenuPermission(sideBarPermitions);
        }
        public IList<SideBarPermitions> GetUserMenuPermistions(int userId, int menuId = 0)
        {
            var menus = _configurationRepository.GetUserMenuPermistions(userId);
             
            // A menuId of zero or less returns the repository list untouched. Otherwise the list
            // is copied to a List so that FindIndex can be used.
            if(menuId > 0)
                menus = SetActiveMenus(menus.ToList(), menuId);

            return menus;
        }

        /// <summary>
        /// Flags the first entry with this MenuId, then recurses on its ParentMenuId so the whole
        /// ancestor chain ends up active. Example: menu 7 (parent 3) and menu 3 (parent 0) both end
        /// up active. An unknown id changes nothing, and an exception is swallowed, keeping the
        /// flags already set.
        /// </summary>
        private List<SideBarPermitions> SetActiveMenus(List<SideBarPermitions> menuArray, int menuId)
        {
            try
            {
                int ind = menuArray.FindIndex(x => x.MenuId == menuId);

                if (ind != -1)
                {
                    menuArray[ind].IsActive = true;

                    if (menuArray[ind].ParentMenuId > 0)
                    {
                        menuArray = SetActiveMenus(menuArray, menuArray[ind].ParentMenuId);
                    }
                }
            }
            catch (System.Exception) { }

            return menuArray;
        }


        public string GetDealerLogoFileNameById(int dealerId)
        {
            return _configurationRepository.GetDealerLogoFileNameById(dealerId);
        }

        public int SaveGatePass(GatePassModel model)
        {
            return _configurationRepository.SaveGatePass(model);
        }

        public System.Data.DataSet GetFscAndPsc(string dealerCode, string fscInvoiceNo, string fscInvoiceDate, System.DateTime jobCardFromDate, System.DateTime jobCardToDate, string evType)
        {
            return _configurationRepository.GetFscAndPsc(dealerCode, fscInvoiceNo, fscInvoiceDate, jobCardFromDate, jobCardToDate, evType);
        }
    }
}
