/*
 * Runs a menu search for a text and role and groups the flat rows into a menu tree, starting from
 * parent id 0. Column-view attributes for a menu URL, user and view are fetched straight from the
 * repository.
 */
using Zalbevan.CDMS.BusinessModel.CommanGrid;
using Zalbevan.CDMS.BusinessModel.GlobalSearch;
using Zalbevan.CDMS.Repository.Implementations.GlobalSearch;
using System.Collections.Generic;
using System.Linq;

namespace Zalbevan.CDMS.Service.GlobalSearch
{
    public class GlobalSearchService : IGlobalSearchService
    {
        private IGlobalSearchRepository globalSearchRepository;
        public GlobalSearchService(IGlobalSearchRepository _globalSearchRepository)
        {
            globalSearchRepository = _globalSearchRepository;
        }
        public List<GlobalSearchModel> GetGlobelSearch(string searchText, int rolId)
        {
            var menuList = globalSearchRepository.GetGlobelSearch(searchText, rolId);
            return GetGlobelSearchParentChild(menuList, 0);
        }
        /// <summary>
        /// Rows with the given parent are grouped by MenuId. Each group becomes one node: its first
        /// row is GlobalSearch, all of its rows are SearchModels, and its children come from
        /// recursing on the group's MenuId. Example: two rows for MenuId 5 (parent 0) and one row
        /// for MenuId 9 (parent 5) give one root node with 2 SearchModels and one child node for 9.
        /// </summary>
        private List<GlobalSearchModel> GetGlobelSearchParentChild(List<SearchModel> globalSearchModels, int parentId)
        {
            return globalSearchModels.Where(x => x.ParentMenuId == parentId).GroupBy(s => s.MenuId).Select(x =>
            new GlobalSearchModel
            {
                GlobalSearch = x.ToList().FirstOrDefault(),
                ChildSearches = GetGlobelSearchParentChild(globalSearchModels, x.ToList().Select(s => s.MenuId).FirstOrDefault()).ToList(),
                SearchModels = x.ToList()
            }).ToList();
        }

        public List<Attributes> GetUserColumnView(string menuUrl, int userId, int viewId)
        {
            return globalSearchRepository.GetUserColumnView(menuUrl, userId, viewId);
        }
    }
}
