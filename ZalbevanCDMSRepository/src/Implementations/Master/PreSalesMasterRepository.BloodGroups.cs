/*
 * Reads the blood groups for a dealer and company from a stored procedure and maps each returned
 * row to a BaseData item, returning an empty list rather than null when no table or no rows come
 * back.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Master;
using System.Data;
 
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository : IPreSalesMasterRepository
    {
        /// <summary>
        /// This method fetches the Blood group
        /// </summary>
        /// <param name="dealerId">The Dealer Identifier.</param>
        /// <param name="companyId">The Company id.</param>
        public IList<BaseData> GetBloodGroups(int dealerId, int companyId)
        {
            IList<BaseData> objList = new List<BaseData>();
            DbParam[] dbParams = new DbParam[2];
            // Both parameter names must match those the stored procedure declares, and both are
            // passed as SQL int.
            dbParams[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            DataTable dt = Db.GetDataTable("[dbo].[usp_mst_blood_group_list]", dbParams);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Code is filled from the description column and Name from blood_group, so
                    // callers reading Code get the description text.
                    BaseData data = new BaseData
                    {
                        Id = Db.ToInteger(dr["blood_group_id"]),
                        Code = Db.ToString(dr["description"]),
                        Name = Db.ToString(dr["blood_group"])
                    };
                    // Items keep the row order the procedure returns.
                    objList.Add(data);
                }
            }

            return objList;
        }
    }
}
