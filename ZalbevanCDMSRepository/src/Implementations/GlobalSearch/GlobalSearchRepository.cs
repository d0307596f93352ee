/*
 * Reads menu search matches and a user's saved grid column layout from two stored procedures,
 * mapping each returned row to a model. Both methods wrap the whole call in a try block that
 * discards any exception. Callers therefore always get a list, which is empty when nothing matched
 * or when the call failed before any row was added.
 */
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.CommanGrid;
using Zalbevan.CDMS.BusinessModel.GlobalSearch;


namespace Zalbevan.CDMS.Repository.Implementations.GlobalSearch
{
    public class GlobalSearchRepository : IGlobalSearchRepository
    {

        /// <summary>
        /// Matches the search text against menus visible to the role. Each result carries the
        /// menu's URL, parent, display order and the column whose value matched.
        /// </summary>
        public List<SearchModel> GetGlobelSearch(string searchText, int rolId)
        {
            List<SearchModel> data = new List<SearchModel>();
            try
            {
                DbParam[] param = {
                                new DbParam("@searchText",searchText , System.Data.SqlDbType.NVarChar),
                                new DbParam("@roleId", rolId, System.Data.SqlDbType.Int)
                            };

                // The bracketed, schema-qualified name is passed as it stands to Db.GetDataTable.
                System.Data.DataTable dt = Db.GetDataTable("[dbo].[get_globel_search]", param);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        SearchModel model = new SearchModel()
                        {
                            MenuId = Db.ToInteger(row["MenuId"]),
                            MenuName = Db.ToString(row["MenuName"]),
                            URL = Db.ToString(row["URL"]),
                            MatchedValue = Db.ToString(row["MatchedValue"]),
                            ParentMenuId = Db.ToInteger(row["ParentMenuId"]),
                            MenuDisplayOrder = Db.ToInteger(row["MenuDisplayOrder"]),
                            FilterColumnName = Db.ToString(row["FilterColumnName"])
                        };

                        data.Add(model);
                    }
                }
            }
            catch (Exception)
            {


            }

            return data;
            
        }

        /// <summary>
        /// Returns the columns a user has chosen for the grid at the given menu URL and view. Each
        /// entry gives the attribute name, display label and display order.
        /// </summary>
        public List<Attributes> GetUserColumnView(string menuUrl,int userId,int viewId)
        {
            List<Attributes> data = new List<Attributes>();
            try
            {
                DbParam[] param = {
                                new DbParam("@menu_url",menuUrl, System.Data.SqlDbType.NVarChar),
                                new DbParam("@userId", userId, System.Data.SqlDbType.Int),
                                new DbParam("@view_id", viewId, System.Data.SqlDbType.NVarChar)
                            };

                System.Data.DataTable dt = Db.GetDataTable("[dbo].[get_user_colum_view]", param);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        // Rows are added in the order the procedure returns them; DisplayOrder is
                        // copied but not used to sort here.
                        Attributes model = new Attributes()
                        {
                            AttributeName = Db.ToString(row["attribute_name"]),
                            DisplayName = Db.ToString(row["display_name"]),
                            DisplayOrder = Db.ToInteger(row["display_order"]),
                            MenuName = Db.ToString(row["menu_name"])
                            
                        };

                        // Partial results survive a failure in the same way as in GetGlobelSearch,
                        // since the catch below returns whatever was added.
                        data.Add(model);
                    }
                }
            }
            catch (Exception)
            {


            }

            return data;

        }
    }
}
