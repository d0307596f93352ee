/*
 * Builds a tree of search results, each node holding one SearchModel, its matches and child nodes.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.GlobalSearch
{
    public class GlobalSearchModel
    {
        public SearchModel GlobalSearch { get; set; }

        public IList<GlobalSearchModel> ChildSearches { get; set; }

        public IList<SearchModel> SearchModels { get; set; }
    }
}
