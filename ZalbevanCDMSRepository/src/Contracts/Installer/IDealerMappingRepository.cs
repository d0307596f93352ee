/*
 * Covers dealer-to-employee mapping. It offers an upload from file content that returns validation
 * rows and a paged, filtered listing. It also lists employees for each role level, looks up
 * subordinates by role and parent id, and provides single saves for the sales and service
 * mappings.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.Installer
{
    public interface IDealerMappingRepository
    {
        List<DealerMapping_Validation> SaveDealerMapping(string FileContent, int ID, int UserId);
        /// <summary>
        /// The total count comes back through the out parameter alongside the page.
        /// </summary>
        List<DealerMappingList> GetDealerMappingList(int pageIndex, int pageSize, out int recordsCount, string filter);
        List<EmployeeDto> GetAllTerritoryManagers();
        List<EmployeeDto> GetAllAreaManagers();
        List<EmployeeDto> GetAllStateHeads();
        List<EmployeeDto> GetAllZonalHeads();
        List<EmployeeDto> GetAllVPs();
        List<EmployeeDto> GetAllCEOs();
        List<SelectListItem> GetSubordinates(string role, int parentId);
        /// <summary>
        /// Has the same signature and SelectListItem result as GetSubordinates. Callers choose
        /// between them by name only.
        /// </summary>
        List<SelectListItem> GetSubordinatess(string role, int parentId);

        List<EmployeeDto> GetAllCCMs();
        List<EmployeeDto> GetAllSCCMs();
        List<EmployeeDto> GetAllZSMs();
        List<EmployeeDto> GetAllServiceHeads();
        List<EmployeeDto> GetAllCCHs();

        /// <summary>
        /// Sales and service mappings save through separate view models, and each returns an int.
        /// </summary>
        int SaveDealerMapping(DealerMappingSaveViewModel model);
         int SaveServiceDealerMapping(ServiceDealerMappingSaveViewModel model);
    }
}
