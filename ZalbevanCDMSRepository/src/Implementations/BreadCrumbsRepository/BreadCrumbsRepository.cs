using System;
using System.Linq;
using System.Threading.Tasks;

using System.Data.SqlClient;
using System.Data;
using Zalbevan.CDMS.Repository.Contracts.BreadCrumbs;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.Repository.Implementations.BreadCrumbsRepository
{
    /// <summary>
    /// Class to manage Bread Crumbs
    /// </summary>
    public class BreadCrumbsRepository : IBreadCrumbsRepository
    {
        #region Public Methods
        /// <summary>
        ///  Method to get Breadcrumb by menu id
        /// </summary>
        /// <param name="menuId"></param>
        /// <returns></returns>
        public async Task<string> GetBreadcrumbAsync(int menuId)
        {
            // The empty string is the result both when no menu row is found and when the lookup
            // throws. Callers cannot tell those two cases apart.
            string breadcrumb = string.Empty;

            // Any exception, including a database or connection failure, is swallowed here, so the
            // breadcrumb simply comes back empty.
            try
            {
                DbParam[] param = new DbParam[]
                {
                    new DbParam("@MenuId", menuId, SqlDbType.Int)
                };

                // Run the database query asynchronously on a background thread
                DataRow dr = await Task.Run(() =>
                    Db.GetDataRow("sp_GetMenuItems", param)
                );

                if (dr != null)
                {
                    breadcrumb = Db.ToString(dr["Breadcrumb"]);
                }
            }
            catch (Exception)
            {

            }

            // Return breadcrumb
            return breadcrumb;
        }

        /// <summary>
        /// Fetches monthly accessory sales per material for a company, dealer and year, plus target
        /// progress values. When there are no rows it returns an empty object; errors are passed on
        /// to the caller.
        /// </summary>
        public TargetVM GetAccessoriesSalesStatistics(int compnayId,int dealerId, int yearId)
        {
            TargetVM objTargetDetails = new TargetVM();

            try
            {
                //Set up filter parameters
                DbParam[] sqlParams = new DbParam[]
                {
                    new DbParam("@company_id", compnayId, SqlDbType.Int),
                    new DbParam("@DealerID", dealerId, SqlDbType.Int),
                    new DbParam("@year_id", yearId, SqlDbType.Int)
                };

                //Get targets from DMS


                var result_target = Db.GetDataSet("[dbo].[mst_get_accessories_sales_statistics]", sqlParams);

                // The first result set holds one row per material, with month columns Jan to Dec
                // kept as strings.
                if (result_target != null && result_target.Tables.Count > 0 && result_target.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow item in result_target.Tables[0].Rows)
                    {
                        // This assumes TargetVM creates its ActualTargets and TargetProgress
                        // lists. If not, the exception is passed on to the caller.
                        objTargetDetails.ActualTargets.Add(new ActualTargets
                        {
                            MaterialName = Db.ToString(item["mt_name"]),                           
                            Jan = Db.ToString(item["Jan"]),
                            Feb = Db.ToString(item["Feb"]),
                            Mar = Db.ToString(item["Mar"]),
                            Apr = Db.ToString(item["Apr"]),
                            May = Db.ToString(item["May"]),
                            Jun = Db.ToString(item["Jun"]),
                            Jul = Db.ToString(item["Jul"]),
                            Aug = Db.ToString(item["Aug"]),
                            Sep = Db.ToString(item["Sep"]),
                            Oct = Db.ToString(item["Oct"]),
                            Nov = Db.ToString(item["Nov"]),
                            Dec = Db.ToString(item["Dec"]),
                        });
                    }
                }

                // The second result set is optional. It is read only when the procedure returns at
                // least two tables, so a single table still yields the monthly figures.
                if (result_target != null && result_target.Tables.Count > 1 && result_target.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow item in result_target.Tables[1].Rows)
                    {
                        objTargetDetails.TargetProgress.Add(new TargetProgress
                        {
                            ColumnName = Db.ToString(item["column_name"]),
                            Value = Db.ToDecimal(item["value"]),
                            TargetType = Db.ToString(item["target_type"]),
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            // Return accessories sales statistics
            return objTargetDetails;
        }

        #endregion
    }

}
