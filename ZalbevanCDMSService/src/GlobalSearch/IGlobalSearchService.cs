/*
 * Global search by text scoped to a role id, and a lookup of grid column attributes per menu URL,
 * user and view id.
 */
using Zalbevan.CDMS.BusinessModel.CommanGrid;
using Zalbevan.CDMS.BusinessModel.GlobalSearch;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.GlobalSearch
{
    public interface IGlobalSearchService
    {
        List<GlobalSearchModel> GetGlobelSearch(string searchText, int rolId);
        List<Attributes> GetUserColumnView(string menuUrl, int userId, int viewId);
    }
}
