/*
 * Declares agriculture news management: paged, date-filtered listing by language, save, edit,
 * delete and activation, plus push notification data and customer device keys.
 */
using System.Collections.Generic;

using Zalbevan.CDMS.BusinessModel.Agriculture;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.UI.Areas.Admin.Models;

namespace Zalbevan.CDMS.Repository.Implementations.Agriculture
{
    public interface IAgricultureRepository
    {
        List<Language> GetLanguages();
        int Delete(int Id);
        int ActivateDeactivate(string Id, string IsActive, int dealerId);

        M_Agriculture Edit(int Id);

        /// <summary>
        /// columnName is optional, fromdate and todate are strings, and recordsCount must be
        /// assigned by the implementation.
        /// </summary>
        IList<M_Agriculture> GetAgricultureNews(int pageIndex, int pageSize, string fromdate, string todate, string search, int languageId, out int recordsCount, string columnName = "");

        ResponceResult Save(M_Agriculture agriculture, int dealerId);
        M_AgriculturePushNotification AgriculturePushNotification(int Id);

        List<CustomerDeviceKey> GetAgricultureCustomerToken();

    }
}
