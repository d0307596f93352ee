namespace Zalbevan.CDMS.Service.Contracts.Installer
{
    using Zalbevan.CDMS.BusinessModel;
    using Zalbevan.CDMS.BusinessModel.DealerMapping;
    using System.Collections.Generic;

    /// <summary>
    /// The service contract contains methods for dealer mapping.
    /// </summary>
    public interface IDealerMappingService
    {
        /// <summary>
        /// The Save Dealer Mapping.
        /// </summary>
        /// <param name="FileContent">The FileContent.</param>
        /// <returns>The <see cref="List{DealerMapping_Validation}"/>.</returns>
        List<DealerMapping_Validation> SaveDealerMapping(string FileContent,int ID, int UserId);

        /// <summary>
        /// The Get Dealer Mapping.
        /// </summary>
        /// <param name="pageIndex">The pageIndex<see cref="int"/>.</param>
        /// <param name="pageSize">The pageSize<see cref="int"/>.</param>
        /// <param name="recordsCount">The recordsCount<see cref="int"/>.</param>
        /// <returns>The <see cref="List{DealerMappingList}"/>.</returns>
        List<DealerMappingList> GetDealerMappingList(int pageIndex, int pageSize, out int recordsCount,string filter);

        /// <summary>
        /// Get All TMs.
        /// </summary>
        /// <returns>The <see cref="List{EmployeeDto}"/>.</returns>
        List<EmployeeDto> GetAllTerritoryManagers();

        /// <summary>
        /// Get All AMs.
        /// </summary>
        /// <returns>The <see cref="List{EmployeeDto}"/>.</returns>
        List<EmployeeDto> GetAllAreaManagers();

        /// <summary>
        /// These lookups each return one level of the staff hierarchy as EmployeeDto lists, for
        /// dealer mapping screens.
        /// </summary>
        List<EmployeeDto> GetAllStateHeads();

        List<EmployeeDto> GetAllZonalHeads();

        List<EmployeeDto> GetAllVPs();

        List<EmployeeDto> GetAllCEOs();

        List<EmployeeDto> GetAllCCMs();
        List<EmployeeDto> GetAllSCCMs();
        List<EmployeeDto> GetAllZSMs();

        List<EmployeeDto> GetAllServiceHeads();

        List<EmployeeDto> GetAllCCHs();

        /// <summary>
        /// Get Subordinates.
        /// </summary>
        /// <returns>The <see cref="List{SelectListItem}"/>.</returns>
        List<SelectListItem> GetSubordinates(string role, int parentId);

        /// <summary>
        /// A second subordinates lookup with the same signature as GetSubordinates, kept as a
        /// separate member.
        /// </summary>
        List<SelectListItem> GetSubordinatess(string role, int parentId);

        /// <summary>
        /// The SaveDealerMapping.
        /// </summary>
        /// <param name="model">The Model<see cref="DealerMappingSaveViewModel"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int SaveDealerMapping(DealerMappingSaveViewModel model);

        /// <summary>
        /// The Save Service Dealer Mapping.
        /// </summary>
        /// <param name="model">The model<see cref="ServiceDealerMappingSaveViewModel"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int SaveServiceDealerMapping(ServiceDealerMappingSaveViewModel model);
    }
}
