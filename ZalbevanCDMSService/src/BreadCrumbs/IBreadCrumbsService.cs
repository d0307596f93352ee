namespace Zalbevan.CDMS.Service.BreadCrumbs
{
    using System.Threading.Tasks;
    using Zalbevan.CDMS.BusinessModel.Admin;
    using Zalbevan.CDMS.BusinessModel.Master;

    /// <summary>
    /// Defines the <see cref="IBreadCrumbsService" />.
    /// </summary>
    public interface IBreadCrumbsService
    {
        /// <summary>
        /// The Get Bread Crumbs.
        /// </summary>
        /// <param name="menuId">The menuId<see cref="int"/>.</param>
        /// <returns>The <see cref="Task{string}"/>.</returns>
        Task<string> GetBreadcrumbAsync(int menuId);

        /// <summary>
        /// The Accessories Sales Statistics.
        /// </summary>
        /// <param name="compnayId">The Compnay Id<see cref="int"/>.</param>
        /// <param name="dealerId">The dealerId<see cref="int"/>.</param>
        /// <param name="yearId">The yearId<see cref="int"/>.</param>
        /// <returns>The <see cref="TargetVM"/>.</returns>
        TargetVM GetAccessoriesSalesStatistics(int compnayId, int dealerId,int yearId);
    }
}
