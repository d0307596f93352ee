/*
 * Declares global search by text, limited by a role id, and retrieval of column attributes for a
 * given menu URL, user and view.
 */
using Zalbevan.CDMS.BusinessModel.CommanGrid;
using Zalbevan.CDMS.BusinessModel.GlobalSearch;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Implementations.GlobalSearch
{
    public interface IGlobalSearchRepository
    {
        List<SearchModel> GetGlobelSearch(string searchText, int rolId);
        List<Attributes> GetUserColumnView(string menuUrl, int userId, int viewId);
    }
}
