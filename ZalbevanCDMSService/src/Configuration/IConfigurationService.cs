namespace Zalbevan.CDMS.Service.Configuration
{
    using System.Collections.Generic;
    using System.Data;
    using System.Threading.Tasks;
    using Zalbevan.CDMS.BusinessModel;
    using Zalbevan.CDMS.BusinessModel.Admin;

    /// <summary>
    /// Defines the <see cref="IConfigurationService" />.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Adds or updates a configuration asynchronously.
        /// </summary>
        /// <param name="companyId">The company ID.</param>
        /// <param name="companyName">The company Name.</param>
        /// <param name="backgroundImgSrc">The background image source.</param>
        /// <param name="logoSrc">The Logo image source.</param>
        /// <param name="favIconSrc">The favoritesiccon source.</param>
        /// <param name="CreatedBy">The CreatedBy.</param>
        /// <param name="UpdatedBy">The UpdatedBy.</param>
        /// <param name="AppName">The AppName.</param>
        /// <param name="LoginFrontImage">The LoginFrontImage.</param>
        /// <param name="ProductType">The ProductType.</param>
        /// <param name="UniqueIdentifier">The UniqueIdentifier.</param>
        /// <param name="moduleFlag">The moduleFlag.</param>
        /// <param name="HelpdeskNumber">The Helpdesk Mobile Number.</param>
        /// <param name="OEMEmail">The OEM Email.</param>
        /// <param name="DeactivationDays">The Deactivation Days.</param>
        /// <param name="CompanyCode">The CompanyCode.</param>
        /// <param name="IsERP">The IsERP.</param>
        /// <param name="ERPName">The ERPName.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the configuration ID.</returns>
        Task<int> AddOrUpdateConfigurationAsync(int companyId, string companyName, string backgroundImgSrc, string logoSrc, string favIconSrc, int CreatedBy, int UpdatedBy, string AppName, string LoginFrontImage, string ProductType, string moduleFlag, string UniqueIdentifier, string HelpdeskNumber, string OEMEmail, int DeactivationDays,string CompanyCode,string IsERP=null, string ERPName=null);
        /// <summary>
        /// Reads the configuration for the given user and module flag, the same flag that
        /// AddOrUpdateConfigurationAsync stores.
        /// </summary>
        Task<ConfigurationViewModel> GetConfigurationByUserIdAsync(int userId,string moduleFlag);

        /// <summary>
        /// The GetUserRole.
        /// </summary>
        /// <param name="curentUserRole">The curentUserRole<see cref="string"/>.</param>
        /// <returns>The <see cref="IList{UserRole}"/>.</returns>
        IList<UserRole> GetUserRole(string curentUserRole);

        /// <summary>
        /// The GetRolePermistions.
        /// </summary>
        /// <param name="roleId">The roleId<see cref="int"/>.</param>
        /// <returns>The <see cref="IList{SideBarPermitions}"/>.</returns>
        IList<SideBarPermitions> GetRolePermistions(int roleId);

        /// <summary>
        /// The UpdateMenuPermission.
        /// </summary>
        /// <param name="sideBarPermitions">The sideBarPermitions<see cref="SideBarPermitions"/>.</param>
        void UpdateMenuPermission(SideBarPermitions sideBarPermitions);

        /// <summary>
        /// The GetMenusWithParentChild.
        /// </summary>
        /// <param name="sideBarPermitions">The sideBarPermitions<see cref="IList{SideBarPermitions}"/>.</param>
        /// <param name="parentMenuId">The parentMenuId<see cref="int"/>.</param>
        /// <returns>The <see cref="IList{SideBarPermitions}"/>.</returns>
        IList<SideBarPermitions> GetSidebarMenusWithParentChild(IList<SideBarPermitions> sideBarPermitions, int parentMenuId);

        /// <summary>
        /// The GetUserMenuPermistions.
        /// </summary>
        /// <param name="userId">The userId<see cref="int"/>.</param>
        /// <param name="menuId">The menuId<see cref="int"/>.</param>
        /// <returns>The <see cref="IList{SideBarPermitions}"/>.</returns>
        IList<SideBarPermitions> GetUserMenuPermistions(int userId, int menuId = 0);

        /// <summary>
        /// The GetDealerLogoFileNameById.
        /// </summary>
        /// <param name="dealerId">The dealerId<see cref="int"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        string GetDealerLogoFileNameById(int dealerId);

        /// <summary>
        /// The SaveGatePass.
        /// </summary>
        /// <param name="model">The model<see cref="GatePassModel"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int SaveGatePass(GatePassModel model);

        /// <summary>
        /// The GetFscAndPsc.
        /// </summary>
        /// <param name="dealerCode">The dealerCode<see cref="string"/>.</param>
        /// <returns>The <see cref="DataSet"/>.</returns>
        DataSet GetFscAndPsc(string dealerCode, string fscInvoiceNo, string fscInvoiceDate, System.DateTime jobCardFromDate, System.DateTime jobCardToDate, string evType);
    }
}
