/*
 * Loads the material types for one dealer and company from a stored procedure. Each returned row
 * becomes an Id and Name pair, kept in the procedure's row order.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Grid;
using log4net;
using System.Reflection;

namespace Zalbevan.CDMS.Repository.Implementations.Grid
{
    public class GridRepository : IGridRepository
    {

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public List<MaterialType> GetMaterialTypes(int dealerId, int companyId )
        {
            List<MaterialType> modelTypes = new List<MaterialType>();

            DbParam[] param = {
                               new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int),
                               new DbParam("@company_id",companyId , System.Data.SqlDbType.Int)
                        };

            var dtMaterials = Db.GetDataTable("usp_gd_material_types", param);

            // With var, the loop variable is typed object, which is why each column read casts it
            // back to DataRow. A null table from Db.GetDataTable would throw here, because there
            // is no check before the loop.
            foreach (var row in dtMaterials.Rows)
            {
                modelTypes.Add(new MaterialType()
                {
                    Id = Db.ToInteger(((System.Data.DataRow)row)["mst_materialtype_id"]),
                    Name = Db.ToString(((System.Data.DataRow)row)["name"]),
                });
            }
            return modelTypes;
        }


    }
}
