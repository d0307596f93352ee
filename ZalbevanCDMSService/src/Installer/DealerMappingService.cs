/*
 * Handles dealer mapping through the injected repository: bulk upload from file content, a paged
 * list with an out record count, lists of employees by role, subordinate lookups, and saving
 * mappings from view models. Each method hands its arguments to the same-named repository method.
 * The two view-model saves first reject a null model so that the repository is never called with
 * null.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.Repository.Contracts.Installer;
using Zalbevan.CDMS.Service.Contracts.Installer;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Installer
{
    public class DealerMappingService : IDealerMappingService
    {
        private IDealerMappingRepository _DealerMappingRepository;
        public DealerMappingService(IDealerMappingRepository DealerMappingRepository)
        {
            _DealerMappingRepository = DealerMappingRepository;
        }
        /// <summary>
        /// File content goes in as a string, and the repository's validation rows come back for the
        /// caller to show.
        /// </summary>
        public List<DealerMapping_Validation> SaveDealerMapping(string FileContent, int ID, int UserId)
        {
            return _DealerMappingRepository.SaveDealerMapping(FileContent, ID, UserId);
        }
        /// <summary>
        /// The repository sets recordsCount, and this method passes it back unchanged.
        /// </summary>
        public List<DealerMappingList> GetDealerMappingList(int pageIndex, int pageSize, out int recordsCount, string filter)
        {
            return _DealerMappingRepository.GetDealerMappingList(pageIndex, pageSize, out recordsCount, filter);
        }

        /// <summary>
        /// Each of the role-list methods from here down calls its own repository method and returns
        /// the EmployeeDto list as given.
        /// </summary>
        public List<EmployeeDto> GetAllTerritoryManagers()
        {
            return _DealerMappingRepository.GetAllTerritoryManagers();
        }

        public List<EmployeeDto> GetAllAreaManagers()
        {
            return _DealerMappingRepository.GetAllAreaManagers();
        }

        public List<EmployeeDto> GetAllStateHeads()
        {
            return _DealerMappingRepository.GetAllStateHeads();
        }

        public List<EmployeeDto> GetAllZonalHeads()
        {
            return _DealerMappingRepository.GetAllZonalHeads();
        }

        public List<EmployeeDto> GetAllVPs()
        {
            return _DealerMappingRepository.GetAllVPs();
        }
        public List<EmployeeDto> GetAllCEOs()
        {
            return _DealerMappingRepository.GetAllCEOs();
        }
        public List<EmployeeDto> GetAllCCMs()
        {
            return _DealerMappingRepository.GetAllCCMs();
        }
        public List<EmployeeDto> GetAllSCCMs()
        {
            return _DealerMappingRepository.GetAllSCCMs();
        }
        public List<EmployeeDto> GetAllZSMs()
        {
            return _DealerMappingRepository.GetAllZSMs();
        }
        public List<EmployeeDto> GetAllServiceHeads()
        {
            return _DealerMappingRepository.GetAllServiceHeads();
        }
        public List<EmployeeDto> GetAllCCHs()
        {
            return _DealerMappingRepository.GetAllCCHs();
        }

        /// <summary>
        /// Returns the repository's SelectListItem list of entries under parentId for the named
        /// role.
        /// </summary>
        public List<SelectListItem> GetSubordinates(string role, int parentId)
        {
            return _DealerMappingRepository.GetSubordinates(role, parentId);
        }
        /// <summary>
        /// Goes to a separate repository method from GetSubordinates, so the two can return
        /// different lists for the same arguments.
        /// </summary>
        public List<SelectListItem> GetSubordinatess(string role, int parentId)
        {
            return _DealerMappingRepository.GetSubordinatess(role, parentId);
        }
         
        /// <summary>
        /// A null model throws ArgumentNullException naming model, so the repository is never
        /// reached with null.
        /// </summary>
        public int SaveDealerMapping(DealerMappingSaveViewModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model), "Dealer mapping data cannot be null.");

            return _DealerMappingRepository.SaveDealerMapping(model);
        }

        /// <summary>
        /// Same null guard and message as the dealer mapping save, applied to the service mapping
        /// model.
        /// </summary>
        public int SaveServiceDealerMapping(ServiceDealerMappingSaveViewModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model), "Dealer mapping data cannot be null.");

            return _DealerMappingRepository.SaveServiceDealerMapping(model);
        }
    }
}
