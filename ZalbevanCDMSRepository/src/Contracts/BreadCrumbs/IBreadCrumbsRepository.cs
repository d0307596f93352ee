/*
 * Offers an asynchronous breadcrumb lookup by menu id and a synchronous statistics read keyed by
 * company, dealer and year.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using System.Threading.Tasks;

namespace Zalbevan.CDMS.Repository.Contracts.BreadCrumbs
{
    public interface IBreadCrumbsRepository
    {
        Task<string> GetBreadcrumbAsync(int menuId);

        TargetVM GetAccessoriesSalesStatistics(int compnayId, int dealerId, int yearId);
    }
}
