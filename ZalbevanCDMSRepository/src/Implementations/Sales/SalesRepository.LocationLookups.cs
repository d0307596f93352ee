/*
 * Five lookup methods that each run one stored procedure through the shared Db helper and turn the
 * rows of its first result table into a list of Id and Name pairs. Every method sends the dealer
 * id; tehsils are narrowed by a district id, villages by a tehsil id, and variants by a model id
 * and a material id, while posts and blocks take only the dealer. The methods share no state and
 * may be called in any order. Each builds a fresh list, so a caller always gets a list, which is
 * empty when the procedure returns nothing.
 */
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Sends the dealer id and district id to usp_dealer_tehsil and maps each returned row's
        /// tehsil_id and name into an M_Tehsil.
        /// </summary>
        public List<M_Tehsil> GetTehsil(int DealerId, int district_id)
        {
            List<M_Tehsil> TehsilModels = new List<M_Tehsil>();
            DbParam[] parameters = new DbParam[2];
            parameters[0] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@district_id", district_id, SqlDbType.Int);
            DataSet objDataSet = Db.GetDataSet("usp_dealer_tehsil", parameters);
            // Checking Tables.Count first keeps Tables[0] from throwing when the procedure returns
            // no result set; in that case the empty list is returned.
            if (objDataSet.Tables.Count > 0 && objDataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow objDataRow in objDataSet.Tables[0].Rows)
                {
                    M_Tehsil TehsilModel = new M_Tehsil();
                    // The column names must match the procedure's output, because the DataRow
                    // string indexer throws ArgumentException for a column that is not in the
                    // table.
                    TehsilModel.Id = Db.ToInteger(objDataRow["tehsil_id"]);
                    TehsilModel.Name = Db.ToString(objDataRow["name"]);
                    TehsilModels.Add(TehsilModel);
                }
            }
            return TehsilModels;
        }

        /// <summary>
        /// Works like GetTehsil, but filters by tehsil id through usp_dealer_village and reads
        /// village_id for each row's Id.
        /// </summary>
        public List<M_Village> GetVillage(int DealerId, int tehsil_id)
        {
            List<M_Village> VillageModels = new List<M_Village>();
            DbParam[] parameters = new DbParam[2];
            parameters[0] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@tehsil_id", tehsil_id, SqlDbType.Int);
            DataSet objDataSet = Db.GetDataSet("usp_dealer_village", parameters);
            if (objDataSet.Tables.Count > 0 && objDataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow objDataRow in objDataSet.Tables[0].Rows)
                {
                    M_Village VillageModel = new M_Village();
                    VillageModel.Id = Db.ToInteger(objDataRow["village_id"]);
                    VillageModel.Name = Db.ToString(objDataRow["name"]);
                    VillageModels.Add(VillageModel);
                }
            }
            return VillageModels;
        }

        /// <summary>
        /// Returns M_Model items built from usp_model_variants, filtered by dealer, model id and
        /// material id, so a variant is carried in the same Id and Name shape as a model.
        /// </summary>
        public List<M_Model> GetVariants(int DealerId, int model_id, int materialId)
        {
            List<M_Model> ModelModels = new List<M_Model>();
            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@model_id", model_id, SqlDbType.Int);
            parameters[2] = new DbParam("@material_id", materialId, SqlDbType.Int);
            DataSet objDataSet = Db.GetDataSet("usp_model_variants", parameters);
            if (objDataSet.Tables.Count > 0 && objDataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow objDataRow in objDataSet.Tables[0].Rows)
                {
                    M_Model ModelModel = new M_Model();
                    // The Id is taken from mst_material_id, not from a model column, so callers
                    // get material ids in M_Model.Id.
                    ModelModel.Id = Db.ToInteger(objDataRow["mst_material_id"]);
                    ModelModel.Name = Db.ToString(objDataRow["name"]);
                    ModelModels.Add(ModelModel);
                }
            }
            return ModelModels;
        }

        /// <summary>
        /// Takes only the dealer id; each mst_post_id and name row from usp_dealer_post becomes one
        /// M_Post.
        /// </summary>
        public List<M_Post> GetPost(int DealerId)
        {
            List<M_Post> PostModels = new List<M_Post>();
            DbParam[] parameters = new DbParam[1];
            parameters[0] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            DataSet objDataSet = Db.GetDataSet("usp_dealer_post", parameters);
            if (objDataSet.Tables.Count > 0 && objDataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow objDataRow in objDataSet.Tables[0].Rows)
                {
                    M_Post PostModel = new M_Post();
                    PostModel.Id = Db.ToInteger(objDataRow["mst_post_id"]);
                    PostModel.Name = Db.ToString(objDataRow["name"]);
                    PostModels.Add(PostModel);
                }
            }
            return PostModels;
        }

        /// <summary>
        /// Follows the same dealer-only pattern as GetPost, reading mst_block_id from
        /// usp_dealer_block for each M_Block's Id.
        /// </summary>
        public List<M_Block> GetBlock(int DealerId)
        {
            List<M_Block> BlockModels = new List<M_Block>();
            DbParam[] parameters = new DbParam[1];
            parameters[0] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            DataSet objDataSet = Db.GetDataSet("usp_dealer_block", parameters);
            if (objDataSet.Tables.Count > 0 && objDataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow objDataRow in objDataSet.Tables[0].Rows)
                {
                    M_Block BlockModel = new M_Block();
                    BlockModel.Id = Db.ToInteger(objDataRow["mst_block_id"]);
                    BlockModel.Name = Db.ToString(objDataRow["name"]);
                    BlockModels.Add(BlockModel);
                }
            }
            return BlockModels;
        }
    }
}
