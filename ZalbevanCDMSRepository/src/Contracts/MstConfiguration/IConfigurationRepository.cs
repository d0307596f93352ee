/*
 * Declares the data-access contract for company configuration, role and menu permissions, dealer
 * logos, gate passes and a DataSet report. The first two members return Tasks and must be awaited.
 * The rest run synchronously.
 */
using System.Data;
using System.Threading.Tasks;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Admin;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.MstConfiguration
{
    public interface IConfigurationRepository
    {
        /// <summary>
        /// Only IsERP and ERPName are optional and default to null. The other sixteen arguments are
        /// positional and required, so their order must match exactly.
        /// </summary>
        Task<int> AddOrUpdateConfigurationAsync(int companyId, string companyName, string backgroundImgSrc, string logoSrc, string favIconSrc, int CreatedBy, int UpdatedBy, string AppName, string LoginFrontImage, string ProductType, string moduleFlag, string UniqueIdentifier, string HelpdeskNumber, string OEMEmail, int DeactivationDays, string CompanyCode, string IsERP = null, string ERPName = null);

        Task<ConfigurationViewModel> GetConfigurationByUserIdAsync(int userId, string moduleFlag);

        IList<UserRole> GetUserRole(string curentUserRole);

        IList<SideBarPermitions> GetRolePermistions(int roleId);

        void UpdateMenuPermission(SideBarPermitions sideBarPermitions);

        IList<SideBarPermitions> GetUserMenuPermistions(int userId);

        string GetDealerLogoFileNameById(int dealerId);
        int SaveGatePass(BusinessModel.GatePassModel model);
        /// <summary>
        /// The date filters are typed DateTime, while fscInvoiceDate stays a string. The table
        /// layout of the returned DataSet is left to the implementation.
        /// </summary>
        DataSet GetFscAndPsc(string dealerCode, string fscInvoiceNo, string fscInvoiceDate, System.DateTime jobCardFromDate, System.DateTime jobCardToDate, string evType);
    }
}
