/*
 * Reads and saves district, tehsil, block and state master records through stored procedures and
 * turns the returned DataRows into business objects. Each method builds a DbParam array, passes it
 * with a procedure name to Db, and maps the rows through one of the private Fill helpers or an
 * inline initializer. The paged list methods expect two result tables, the page of rows first and
 * a single row holding a total count second. The save methods send the entity's fields plus its
 * dealer and company ids and return whatever Db.Insert returns. GetStateList and one
 * GetDistrictList overload call the same procedure and differ only in the state id they send.
 */
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Master;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository : IPreSalesMasterRepository
    {

        /// <summary>
        /// Builds a ten-parameter set from any BaseData and sends it to the procedure named by
        /// spName, returning Db.Insert's result. It reads request.Dealer.Company.CompanyId, so a
        /// null request, Dealer or Company throws NullReferenceException before any database call.
        /// </summary>
        private int Save(BaseData request, string spName)
        {
            DbParam[] parameters = new DbParam[10];
            parameters[0] = new DbParam("@Id", request.Id, SqlDbType.Int);
            parameters[1] = new DbParam("@Code", request.Code, SqlDbType.VarChar);
            parameters[2] = new DbParam("@Description", request.Description, SqlDbType.VarChar);
            parameters[3] = new DbParam("@Name", request.Name, SqlDbType.VarChar);
            parameters[4] = new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar);
            parameters[5] = new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar);
            parameters[6] = new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int);
            parameters[7] = new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int);
            parameters[8] = new DbParam("@CreatedBy", request.CBy, SqlDbType.Int);
            parameters[9] = new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar);
            return Db.Insert(spName, parameters, true);
        }


        /// <summary>
        /// Returns one page of districts matching filter. recordsCount is the total number of
        /// matches, not the page length: with pageSize 10 and 37 matches, the list holds up to 10
        /// districts and recordsCount is 37.
        /// </summary>
        public IList<District> GetDistrictList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            DataRow row;
            IList<District> list = new List<District>();
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            parameters[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            parameters[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            parameters[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            parameters[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_mst_district_list_paging", parameters);
            // recordsCount is an out parameter, so it must be set on every path. Starting at 0
            // means a null DataSet or a one-table result returns an empty list with a count of 0.
            recordsCount = 0;
            // Two tables are required. If only one table comes back, even the rows in table 0 are
            // ignored.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Maps inline rather than through FillDistrict. This result is read for
                    // state_name into StateName, while FillDistrict reads mst_state_id into
                    // StateId. The Dealer = { ... } form assigns into the Dealer and nested
                    // Company objects the District already holds rather than creating new ones, so
                    // the constructor must leave both non-null.
                    District District = new District
                    {
                        Id = Db.ToInteger(dr["mst_District_id"]),
                        Code = Db.ToString(dr["code"]),
                        Description = Db.ToString(dr["description"]),
                        Name = Db.ToString(dr["name"]),
                        ShortName = Db.ToString(dr["short_name"]),
                        RefCode = Db.ToString(dr["ref_code"]),
                        Dealer = { DealerId = Db.ToInteger(dr["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(dr["adm_company_id"]) } },
                        CBy = Db.ToInteger(dr["c_by"]),
                        CTime = Db.ToDateTime(dr["c_time"]),
                        IsActive = Db.ToChar(dr["is_active"]),
                        UBy = Db.ToInteger(dr["u_by"]),
                        UTime = Db.ToDateTime(dr["u_time"]),
                        StateName = Db.ToString(dr["state_name"])

                    };
                    list.Add(District);
                }
                // Only the first row of table 1 is read, and its count column becomes
                // recordsCount.
                row = ds.Tables[1].Rows[0];
                if (row != null)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }
            return list;
        }


        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through an
        /// IPreSalesMasterRepository reference. It returns an unpaged list narrowed by stateId,
        /// with flag sent as a Bit whose meaning lies in the procedure. The list it returns is
        /// never null, only empty when nothing comes back.
        /// </summary>
        IList<District> IPreSalesMasterRepository.GetDistrictList(int dealerId, int companyId, int stateId, bool flag)
        {
            IList<District> list = new List<District>();
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
                new DbParam("@state_id",stateId,SqlDbType.Int)

            };
            {
                DataTable dt = Db.GetDataTable("usp_mst_district_list", parameters);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Every row goes through FillDistrict, so this result must carry
                        // mst_state_id and all the audit columns. A missing column makes the
                        // DataRow indexer throw ArgumentException.
                        list.Add(FillDistrict(row));
                    }
                }
                return list;
            }


        }

        /// <summary>
        /// Returns null when the procedure yields no row, so callers must check the result before
        /// using it. The user id is sent alongside the dealer and company ids.
        /// </summary>
        District IPreSalesMasterRepository.GetDistrictById(int DistrictId, int dealerId, int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[]
           {
               new DbParam("@mst_district_id",DistrictId,SqlDbType.Int),
               new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
               new DbParam("@adm_company_id",companyId,SqlDbType.Int),
               new DbParam("@adm_user_id",userId,SqlDbType.Int),

           };

            District District = null;
            DataRow dr = Db.GetDataRow("usp_mst_district_get", parameters);
            if (dr != null)
            {
                District = FillDistrict(dr);
            }
            return District;


        }

          int IPreSalesMasterRepository.SaveDistrict(District District)
        {
            DbParam[] parameters = new DbParam[11];
            parameters[0] = new DbParam("@mst_district_id", District.Id, SqlDbType.Int);
            parameters[1] = new DbParam("@code", District.Code, SqlDbType.VarChar);
            parameters[2] = new DbParam("@description", District.Description, SqlDbType.VarChar);
            parameters[3] = new DbParam("@name", District.Name, SqlDbType.VarChar);
            parameters[4] = new DbParam("@short_name", District.ShortName, SqlDbType.VarChar);
            parameters[5] = new DbParam("@ref_code", District.RefCode, SqlDbType.VarChar);
            parameters[6] = new DbParam("@adm_dealer_id", District.Dealer.DealerId, SqlDbType.Int);
            parameters[7] = new DbParam("@adm_company_id", District.Dealer.Company.CompanyId, SqlDbType.Int);
            parameters[8] = new DbParam("@c_by", District.CBy, SqlDbType.Int);
            parameters[9] = new DbParam("@is_active", District.IsActive, SqlDbType.VarChar);
            // StateId is the only location link sent for a district. A District built by
            // FillDistirct or by the paged list has StateId left at its default.
            parameters[10] = new DbParam("@state_id", District.StateId, SqlDbType.Int);

            return Db.Insert("usp_mst_district_ins_upd", parameters, true);

        }

        /// <summary>
        /// Shared mapper for the unpaged list and the by-id lookup. It sets StateId from
        /// mst_state_id but not StateName, so screens needing the state name rely on the paged list
        /// instead.
        /// </summary>
        private District FillDistrict(DataRow row)
        {
            District District = new District
            {
                Id = Db.ToInteger(row["mst_District_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                StateId = Db.ToInteger(row["mst_state_id"])
            };

            return District;


        }


        public IList<Zalbevan.CDMS.BusinessModel.Master.State> GetStateList(int dealerId, int companyId, int userId, string context = "ST")
        {
            IList<State> list = new List<State>();
            DbParam[] parameters = new DbParam[]
            {
        new DbParam("@context", context, SqlDbType.VarChar),
        new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
        new DbParam("@adm_company_id", companyId, SqlDbType.Int),
        new DbParam("@user_id", userId, SqlDbType.Int),
                 new DbParam("@state_id", 0, SqlDbType.Int)
            };

            DataSet ds = Db.GetDataSet("usp_mst_state_district_by_dealer", parameters);
            // Only table 0 is read. A null DataSet or one with no tables yields an empty list.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                    list.Add(FillState(row));
            }
            return list;
        }

        // District இப்போ State-wise fetch பண்ணும்
        public IList<District> GetDistrictList(int dealerId, int companyId, int userId, string context = "ST", int stateId = 0)
        {
            // With stateId left at 0 and context at "ST", this sends exactly the parameters
            // GetStateList(dealerId, companyId, userId) sends. The rows are still read through
            // FillDistirct, which needs mst_district_id and DistrictName columns.
            IList<District> list = new List<District>();
            DbParam[] parameters = new DbParam[]
            {
        new DbParam("@context", context, SqlDbType.VarChar),
        new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
        new DbParam("@adm_company_id", companyId, SqlDbType.Int),
        new DbParam("@user_id", userId, SqlDbType.Int),
        new DbParam("@state_id", stateId, SqlDbType.Int)
            };

            DataSet ds = Db.GetDataSet("usp_mst_state_district_by_dealer", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                // Each row becomes a District with only Id and Name set, through FillDistirct
                // rather than FillDistrict.
                foreach (DataRow row in ds.Tables[0].Rows)
                    list.Add(FillDistirct(row));
            }
            return list;


        }
        /// <summary>
        /// Reads Name from the StateName column, unlike the other mappers, which read the name
        /// column. Every other State field keeps its default.
        /// </summary>
        private State FillState(DataRow row)
        {
            return new State
            {
                Id = Db.ToInteger(row["mst_state_id"]),
                Name = Db.ToString(row["StateName"])
            };
        }
        /// <summary>
        /// Maps only Id from mst_district_id and Name from DistrictName. Code, Dealer, StateId and
        /// the audit fields stay at their defaults.
        /// </summary>
        private District FillDistirct(DataRow row)
        {
            return new District
            {
                Id = Db.ToInteger(row["mst_district_id"]),
                Name = Db.ToString(row["DistrictName"])
            };
        }

        /// <summary>
        /// Same two-table paging contract as the paged GetDistrictList, with state_name and
        /// district_name read for display. DistrictId and StateId are not set on these objects.
        /// </summary>
        public IList<Tehsil> GetTehsilList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            DataRow row;
            IList<Tehsil> list = new List<Tehsil>();
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            parameters[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            parameters[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            parameters[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            parameters[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_mst_tehsil_list_paging", parameters);
            recordsCount = 0;
            // As with districts, a result with fewer than two tables returns an empty list and a
            // recordsCount of 0.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    Tehsil Tehsil = new Tehsil
                    {
                        Id = Db.ToInteger(dr["mst_tehsil_id"]),
                        Code = Db.ToString(dr["code"]),
                        Description = Db.ToString(dr["description"]),
                        Name = Db.ToString(dr["name"]),
                        ShortName = Db.ToString(dr["short_name"]),
                        RefCode = Db.ToString(dr["ref_code"]),
                        Dealer = { DealerId = Db.ToInteger(dr["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(dr["adm_company_id"]) } },
                        CBy = Db.ToInteger(dr["c_by"]),
                        CTime = Db.ToDateTime(dr["c_time"]),
                        IsActive = Db.ToChar(dr["is_active"]),
                        UBy = Db.ToInteger(dr["u_by"]),
                        UTime = Db.ToDateTime(dr["u_time"]),
                        StateName = Db.ToString(dr["state_name"]),
                        DistrictName = Db.ToString(dr["district_name"])

                    };
                    list.Add(Tehsil);
                }
                // The total comes from the first row of table 1, not from the number of rows
                // mapped above.
                row = ds.Tables[1].Rows[0];
                if (row != null)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }
            return list;

        }

        /// <summary>
        /// Returns an unpaged list narrowed by districtId, with flag sent as a Bit. Rows go through
        /// FillTehsil, which leaves DistrictId and StateId unset.
        /// </summary>
        IList<Tehsil> IPreSalesMasterRepository.GetTehsilList(int dealerId, int companyId, int districtId, bool flag)
        {
            IList<Tehsil> list = new List<Tehsil>();
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
                new DbParam("@district_id",districtId,SqlDbType.Int)

            };
            {
                DataTable dt = Db.GetDataTable("usp_mst_tehsil_list", parameters);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        list.Add(FillTehsil(row));
                    }
                }
                return list;
            }


        }

        /// <summary>
        /// Maps with FillTehsilbyId rather than FillTehsil, so the returned Tehsil also carries
        /// DistrictId and StateId. Returns null when the procedure yields no row.
        /// </summary>
        Tehsil IPreSalesMasterRepository.GetTehsilById(int TehsilId, int dealerId, int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[]
           {
               new DbParam("@mst_tehsil_id",TehsilId,SqlDbType.Int),
               new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
               new DbParam("@adm_company_id",companyId,SqlDbType.Int),
               new DbParam("@adm_user_id",userId,SqlDbType.Int),

           };

            Tehsil Tehsil = null;
            DataRow dr = Db.GetDataRow("usp_mst_tehsil_get", parameters);
            if (dr != null)
            {
                Tehsil = FillTehsilbyId(dr);
            }
            return Tehsil;


        }

        int IPreSalesMasterRepository.SaveTehsil(Tehsil Tehsil)
        {
            DbParam[] parameters = new DbParam[11];
            parameters[0] = new DbParam("@mst_tehsil_id", Tehsil.Id, SqlDbType.Int);
            parameters[1] = new DbParam("@code", Tehsil.Code, SqlDbType.VarChar);
            parameters[2] = new DbParam("@description", Tehsil.Description, SqlDbType.VarChar);
            parameters[3] = new DbParam("@name", Tehsil.Name, SqlDbType.VarChar);
            parameters[4] = new DbParam("@short_name", Tehsil.ShortName, SqlDbType.VarChar);
            parameters[5] = new DbParam("@ref_code", Tehsil.RefCode, SqlDbType.VarChar);
            parameters[6] = new DbParam("@district_id", Tehsil.DistrictId, SqlDbType.Int);
            parameters[7] = new DbParam("@adm_dealer_id", Tehsil.Dealer.DealerId, SqlDbType.Int);
            parameters[8] = new DbParam("@adm_company_id", Tehsil.Dealer.Company.CompanyId, SqlDbType.Int);
            parameters[9] = new DbParam("@c_by", Tehsil.CBy, SqlDbType.Int);
            parameters[10] = new DbParam("@is_active", Tehsil.IsActive, SqlDbType.VarChar);
            // The procedure name here is schema-qualified, unlike the district save. Db receives
            // the string as written.
            return Db.Insert("[dbo].[usp_mst_tehsil_ins_upd]", parameters, true);
        }
        /// <summary>
        /// Maps identity, text, dealer, company and audit columns but no district or state ids. It
        /// is used for the unpaged list.
        /// </summary>
        private Tehsil FillTehsil(DataRow row)
        {
            Tehsil Tehsil = new Tehsil
            {
                Id = Db.ToInteger(row["mst_tehsil_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };

            return Tehsil;
        }
        /// <summary>
        /// Adds DistrictId from mst_district_id and StateId from mst_state_id to the FillTehsil
        /// fields. The usp_mst_tehsil_get result must therefore contain both columns.
        /// </summary>
        private Tehsil FillTehsilbyId(DataRow row)
        {
            Tehsil Tehsil = new Tehsil
            {
                Id = Db.ToInteger(row["mst_tehsil_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                DistrictId = Db.ToInteger(row["mst_district_id"]),
                StateId = Db.ToInteger(row["mst_state_id"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };

            return Tehsil;
        }

        /// <summary>
        /// Returns the tehsils of one district, each with only Id and Name set. With no rows, the
        /// list is empty rather than null.
        /// </summary>
        IList<Tehsil> IPreSalesMasterRepository.GetTehsilDDL(int districtId)
        {
            IList<Tehsil> list = new List<Tehsil>();
            DbParam[] parameters = new DbParam[] {
                new DbParam("@district_id",districtId,SqlDbType.Int)
            };
            DataTable dt = Db.GetDataTable("usp_mst_tehsil_by_district", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // The DataRow argument selects the private GetTehsilDDL(DataRow) overload, not
                    // a recursive call into this interface method.
                    list.Add(GetTehsilDDL(row));
                }
            }
            return list;
        }

        /// <summary>
        /// Maps only mst_tehsil_id and name. Every other Tehsil field stays at its default.
        /// </summary>
        private Tehsil GetTehsilDDL(DataRow row)
        {
            Tehsil Tehsil = new Tehsil
            {
                Id = Db.ToInteger(row["mst_tehsil_id"]),
                Name = Db.ToString(row["name"])
            };

            return Tehsil;
        }

        /// <summary>
        /// Follows the same two-table paging contract as districts and tehsils, but maps rows
        /// through FillBlock. No display names are added, and the page and the by-id lookup produce
        /// identically shaped objects.
        /// </summary>
        public IList<Block> GetBlockList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {

            DataRow row;
            IList<Block> list = new List<Block>();
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            parameters[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            parameters[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            parameters[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            parameters[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_mst_block_list_paging", parameters);
            recordsCount = 0;
            // Fewer than two tables, or a null DataSet, leaves the list empty and recordsCount at
            // 0.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    list.Add(FillBlock(dr));
                }
                // recordsCount is the total from the first row of table 1, so it can exceed the
                // number of blocks returned for this page.
                row = ds.Tables[1].Rows[0];
                if (row != null)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }
            return list;

        }

        /// <summary>
        /// Takes no location filter, only the dealer and company ids and flag sent as a Bit. Each
        /// row is mapped by FillBlock.
        /// </summary>
        IList<Block> IPreSalesMasterRepository.GetBlockList(int dealerId, int companyId, bool flag)
        {
            IList<Block> list = new List<Block>();
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit)

            };
            {
                DataTable dt = Db.GetDataTable("usp_mst_block_list", parameters);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        list.Add(FillBlock(row));
                    }
                }
                return list;
            }


        }

        /// <summary>
        /// Returns null when usp_mst_block_get yields no row. Otherwise the row is mapped the same
        /// way as the list results.
        /// </summary>
        Block IPreSalesMasterRepository.GetBlockById(int blockId, int dealerId, int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[]
           {
               new DbParam("@mst_block_id",blockId,SqlDbType.Int),
               new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
               new DbParam("@adm_company_id",companyId,SqlDbType.Int),
               new DbParam("@adm_user_id",userId,SqlDbType.Int),

           };

            Block block = null;
            DataRow dr = Db.GetDataRow("usp_mst_block_get", parameters);
            if (dr != null)
            {
                block = FillBlock(dr);
            }
            return block;


        }

        /// <summary>
        /// Ten parameters, matching Save in count but using snake_case names. No parent location id
        /// is sent for a block.
        /// </summary>
        int IPreSalesMasterRepository.SaveBlock(Block block)
        {
            DbParam[] parameters = new DbParam[10];
            parameters[0] = new DbParam("@mst_block_id", block.Id, SqlDbType.Int);
            parameters[1] = new DbParam("@code", block.Code, SqlDbType.VarChar);
            parameters[2] = new DbParam("@description", block.Description, SqlDbType.VarChar);
            parameters[3] = new DbParam("@name", block.Name, SqlDbType.VarChar);
            parameters[4] = new DbParam("@short_name", block.ShortName, SqlDbType.VarChar);
            parameters[5] = new DbParam("@ref_code", block.RefCode, SqlDbType.VarChar);
            parameters[6] = new DbParam("@adm_dealer_id", block.Dealer.DealerId, SqlDbType.Int);
            parameters[7] = new DbParam("@adm_company_id", block.Dealer.Company.CompanyId, SqlDbType.Int);
            parameters[8] = new DbParam("@c_by", block.CBy, SqlDbType.Int);
            parameters[9] = new DbParam("@is_active", block.IsActive, SqlDbType.VarChar);

            // The schema-qualified procedure name is passed as written, and the method returns
            // Db.Insert's result.
            return Db.Insert("[dbo].[usp_mst_block_ins_upd]", parameters, true);

        }

        /// <summary>
        /// Shared by the paged list, the unpaged list and the by-id lookup, so all three results
        /// must carry every column read here. The nested Dealer initializer assigns into existing
        /// Dealer and Company objects.
        /// </summary>
        private Block FillBlock(DataRow row)
        {
            Block block = new Block
            {
                Id = Db.ToInteger(row["mst_block_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };

            return block;


        }
    }
}
