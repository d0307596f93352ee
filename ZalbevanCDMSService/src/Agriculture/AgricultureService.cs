/*
 * Thin service layer for agriculture content: each method forwards its arguments unchanged to the
 * injected IAgricultureRepository and returns that repository's result, so paging, saving,
 * activation, push-notification data and device-token lookup all happen in the repository.
 */
using Zalbevan.CDMS.BusinessModel.Agriculture;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Implementations.Agriculture;
using Zalbevan.CDMS.UI.Areas.Admin.Models;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Agriculture
{
    public class AgricultureService : IAgricultureService
    {
        /// <summary>
        /// Assigned only in the constructor, and every method below dereferences it.
        /// </summary>
        private IAgricultureRepository _agricultureRepository;

        public AgricultureService(IAgricultureRepository quatationrepository)
        {
            _agricultureRepository = quatationrepository;
        }
        /// <summary>
        /// recordsCount comes back from the repository call; fromdate and todate stay strings here
        /// and are not parsed or checked by this layer.
        /// </summary>
        public IList<M_Agriculture> GetAgricultureNews(int pageIndex, int pageSize, string fromdate, string todate, string search, int languageId, out int recordsCount, string columnName = "")
        {
            return _agricultureRepository.GetAgricultureNews(pageIndex, pageSize, fromdate, todate, search, languageId, out recordsCount, columnName);
        }
        public ResponceResult Save(M_Agriculture agriculture, int dealerId)
        {
            return _agricultureRepository.Save(agriculture,dealerId);
        }
        public int Delete(int Id)
        {
            return _agricultureRepository.Delete(Id);
        }
        /// <summary>
        /// Id and IsActive arrive as strings and are passed on unparsed, so any conversion or
        /// validation happens in the repository.
        /// </summary>
        public int ActivateDeactivate(string Id, string IsActive, int dealerId)
        {
            return _agricultureRepository.ActivateDeactivate(Id, IsActive, dealerId);
        }
        public M_Agriculture Edit(int Id)
        {
            return _agricultureRepository.Edit(Id);
        }
        public List<Language> GetLanguages()
        {
            return _agricultureRepository.GetLanguages();
        }
        public M_AgriculturePushNotification AgriculturePushNotification(int Id)
        {
            return _agricultureRepository.AgriculturePushNotification(Id);

        }
        public List<CustomerDeviceKey> GetAgricultureCustomerToken()
        {
            return _agricultureRepository.GetAgricultureCustomerToken();
        }
    }
}
