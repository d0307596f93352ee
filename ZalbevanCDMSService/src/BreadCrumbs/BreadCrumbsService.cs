/*
 * Service over IBreadCrumbsRepository that returns a breadcrumb string for a menu id
 * asynchronously and accessory sales statistics as a TargetVM, forwarding arguments unchanged.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.BreadCrumbs;
using System.Threading.Tasks;

namespace Zalbevan.CDMS.Service.BreadCrumbs
{
    public class BreadCrumbsService : IBreadCrumbsService
    {
        private readonly IBreadCrumbsRepository _breadcrumbsRepository;
        public BreadCrumbsService(IBreadCrumbsRepository breadCrumbsRepository)
        {
            _breadcrumbsRepository = breadCrumbsRepository;
        }
        /// <summary>
        /// Awaits the repository task, so a failure there surfaces to the caller when this task is
        /// awaited.
        /// </summary>
        public async Task<string> GetBreadcrumbAsync(int menuId)
        {
            return await _breadcrumbsRepository.GetBreadcrumbAsync(menuId);
        }

        public TargetVM GetAccessoriesSalesStatistics(int compnayId, int dealerId, int yearId)
        {
            return _breadcrumbsRepository.GetAccessoriesSalesStatistics(compnayId, dealerId, yearId);
        }
    }
}
