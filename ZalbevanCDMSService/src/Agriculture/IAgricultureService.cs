namespace Zalbevan.CDMS.Service.Agriculture
{
    using System.Collections.Generic;
    using Zalbevan.CDMS.BusinessModel.Admin;
    using Zalbevan.CDMS.BusinessModel.Master;
    using Zalbevan.CDMS.BusinessModel.Agriculture;
    using Zalbevan.CDMS.UI.Areas.Admin.Models;

    /// <summary>
    /// Defines the <see cref="IAgricultureService" />.
    /// </summary>
    public interface IAgricultureService
    {
        /// <summary>
        /// The GetLanguages.
        /// </summary>
        /// <returns>The <see cref="List{Language}"/>.</returns>
        List<Language> GetLanguages();

        /// <summary>
        /// The Delete.
        /// </summary>
        /// <param name="Id">The Id<see cref="int"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int Delete(int Id);

        /// <summary>
        /// The ActivateDeactivate.
        /// </summary>
        /// <param name="Id">The Id<see cref="string"/>.</param>
        /// <param name="isactive">The isactive<see cref="string"/>.</param>
        /// <param name="dealerId">The dealerId<see cref="int"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int ActivateDeactivate(string Id, string isactive,int dealerId);

        /// <summary>
        /// The Edit.
        /// </summary>
        /// <param name="Id">The Id<see cref="int"/>.</param>
        /// <returns>The <see cref="M_Agriculture"/>.</returns>
        M_Agriculture Edit(int Id);
        /// <summary>
        /// Returns one page of agriculture news filtered by date range, search text and language.
        /// The total match count comes back through recordsCount so the caller can page. columnName
        /// is optional and defaults to an empty string.
        /// </summary>
        IList<M_Agriculture> GetAgricultureNews(int page, int pageSize, string fromdate, string todate, string search, int languageId, out int recordsCount, string columnName = "");

        /// <summary>
        /// The Save.
        /// </summary>
        /// <param name="agriculture">The agriculture<see cref="M_Agriculture"/>.</param>
        /// <param name="dealerId">The dealerId<see cref="int"/>.</param>
        /// <returns>The <see cref="ResponceResult"/>.</returns>
        ResponceResult Save(M_Agriculture agriculture,int dealerId);

        /// <summary>
        /// The AgriculturePushNotification.
        /// </summary>
        /// <param name="Id">The Id<see cref="int"/>.</param>
        /// <returns>The <see cref="M_AgriculturePushNotification"/>.</returns>
        M_AgriculturePushNotification AgriculturePushNotification(int Id);

        /// <summary>
        /// Returns the stored customer device keys that agriculture push notifications are sent to.
        /// </summary>
        List<CustomerDeviceKey> GetAgricultureCustomerToken();

    }
}
