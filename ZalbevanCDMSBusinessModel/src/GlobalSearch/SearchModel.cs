/*
 * Describes one search hit as a menu entry, with its id, name, icon, URL and display order, its
 * parent menu, the matched value and the column that matched.
 */
namespace Zalbevan.CDMS.BusinessModel.GlobalSearch
{
    public class SearchModel
    {
        public int MenuId { get; set; }

        public string MenuName { get; set; }

        public string MatchedValue { get; set; }

        public string URL { get; set; }

        public string MenuIcon { get; set; }

        public int ParentMenuId { get; set; }

        public string ParentMenuName { get; set; }

        public int MenuDisplayOrder { get; set; }

        public string FilterColumnName { get; set; }
    }
}
