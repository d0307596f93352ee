/*
 * Reads and writes six kinds of pre-sales master records: campaign budgets, crops, decision
 * reasons, finance modes, finance institutions and finance document groups. Each call builds typed
 * parameters, runs one stored procedure through the shared Db helper, and turns the returned rows
 * into business objects through a per-type Fill helper. The paged lists expect two result tables:
 * the rows for one page, then a row holding the total count. Save methods send a whole record to
 * one procedure per type and return the integer that Db.Insert gives back. Lookups by id return
 * null when the procedure returns no row.
 */
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Master;


namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository : IPreSalesMasterRepository
    {
        /// <summary>
        /// Returns one page of campaign budgets for a dealer and company, and the total number of
        /// matches through recordsCount. Paging and search filtering are done by the stored
        /// procedure; this method only maps what comes back.
        /// </summary>
        public IList<CampaignBudget> GetCampaignBudgetList(int pageIndex, int pageSize, string filter, int dealerId,
            int companyId, int userId, out int recordsCount)
        {
            // The list starts empty, so every outcome that is not a usable result set still
            // returns an empty list rather than null.
            IList<CampaignBudget> objList = new List<CampaignBudget>();
            var parms = new[]{
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            // The procedure is expected to return at least two tables. Table 0 holds the rows for
            // the page, and table 1 holds a row with a "count" column giving the total across all
            // pages.
            var ds = Db.GetDataSet("usp_mst_campaign_budget_list_paging", parms);
            // The out parameter must be assigned on every path, so it is set to zero before any
            // check. Callers therefore see zero whenever the data set is null or has too few
            // tables.
            recordsCount = 0;
            if (ds != null)
            {
                // With fewer than two tables nothing is mapped, not even rows that table 0 may
                // hold. The count and the page must come back together.
                if (ds.Tables.Count > 1)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        objList.Add(FillCampaignBudget(row));
                    }
                    // Only the first row of the second table is read. For example, a page size of
                    // 10 over 37 matches gives up to 10 rows in table 0 and a count of 37 here.
                    DataRow rows = ds.Tables[1].Rows[0];
                    if (rows != null)
                    {
                        // The total is converted with Db.ToInteger so that it becomes an int
                        // whatever column type the procedure uses for the count.
                        recordsCount = Db.ToInteger(rows["count"]);
                    }
                }
            }
            return objList;
        }

        /// <summary>
        /// Sends the campaign budget to the combined insert/update procedure. The request's Id goes
        /// along with the other fields, so the procedure can tell an existing record from a new
        /// one.
        /// </summary>
        public int SaveCampaignBudget(CampaignBudget request)
        {
            // request.Dealer and request.Dealer.Company are dereferenced here, so both must be
            // non-null or a NullReferenceException is thrown before the database is reached.
            var parms = new[]
            {
                new DbParam("@Id", request.Id, SqlDbType.Int),
                new DbParam("@Code", request.Code, SqlDbType.VarChar),
                new DbParam("@Name", request.Name, SqlDbType.VarChar),
                new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar),
                new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@CByorUBy", request.CBy, SqlDbType.Int),
                new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar),
            };

            // CBy is sent as the single @CByorUBy value, so the same user id is recorded as
            // creator or updater. IsActive is sent as VarChar and read back with Db.ToChar in
            // FillCampaignBudget.
            return Db.Insert("usp_mst_campaign_budget_ins_upd", parms, true);
        }

        /// <summary>
        /// Loads one campaign budget by id within the given dealer, company and user context.
        /// </summary>
        public CampaignBudget GetCampaignBudgetId(int CBudgetId, int DealerId, int CompanyId, int UserId)
        {
            var parms = new[]
            {
                new DbParam("@mst_campaign_budget_id",CBudgetId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                new DbParam("@adm_user_id", UserId, SqlDbType.Int)
            };
            // Stays null unless the procedure returns a row, so callers must check for null before
            // using the result.
            CampaignBudget obj = null;
            var row = Db.GetDataRow("usp_mst_campaign_budget_get", parms);
            if (row != null)
            {
                obj = FillCampaignBudget(row);
            }
            return obj;
        }

        /// <summary>
        /// Maps one result row to a CampaignBudget. The row must contain every column read below,
        /// whether it comes from the paged list or the single-record lookup.
        /// </summary>
        private CampaignBudget FillCampaignBudget(DataRow row)
        {
            // The Dealer = { ... } and Company = { ... } forms are nested object initializers.
            // They set properties on objects that must already exist after construction; they do
            // not create new ones. If CampaignBudget does not create Dealer and Dealer.Company
            // itself, this throws a NullReferenceException.
            var obj = new CampaignBudget
            {
                Id = Db.ToInteger(row["mst_campaign_budget_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])},
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            return obj;
        }


        /// <summary>
        /// Unpaged crop list for a dealer and company. The flag is passed to the procedure as a
        /// bit.
        /// </summary>
        public IList<Crop> GetCropList(int adminDealerId, int adminCompanyId, bool flag = false)
        {

            var parms = new[]{
                new DbParam("@DealerId", adminDealerId, SqlDbType.Int),
                new DbParam("@CompanyId", adminCompanyId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };
            // Unlike the paged methods, this returns null when the table is null or empty, and a
            // populated list only when at least one row arrives. Callers must handle null.
            IList<Crop> objList = null;
            var dt = Db.GetDataTable("usp_mst_crop_list", parms);
            if (dt != null && dt.Rows.Count > 0)
            {
                objList = new List<Crop>();
                foreach (DataRow row in dt.Rows)
                {
                    objList.Add(FillCrop(row));
                }
            }
            return objList;
        }

        /// <summary>
        /// Paged overload of GetCropList. It is chosen over the unpaged one by its parameter list,
        /// and it returns an empty list, not null, when nothing matches.
        /// </summary>
        public IList<Crop> GetCropList(int pageIndex, int pageSize, string filter, int dealerId,
            int companyId, int userId, out int recordsCount)
        {
            IList<Crop> objList = new List<Crop>();
            var parms = new[]{
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            var ds = Db.GetDataSet("usp_mst_crop_list_paging", parms);
            // Assigned before any check so the out parameter always has a value. It stays zero
            // when the result set is missing or incomplete.
            recordsCount = 0;
            if (ds != null)
            {
                if (ds.Tables.Count > 1)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        objList.Add(FillCrop(row));
                    }
                    // The second table's first row carries the total match count used for page
                    // navigation, not the size of this page.
                    DataRow rows = ds.Tables[1].Rows[0];
                    if (rows != null)
                    {
                        recordsCount = Db.ToInteger(rows["count"]);
                    }
                }
            }
            return objList;
        }

        /// <summary>
        /// Inserts or updates a crop through the same parameter layout as the other simple master
        /// types. Dealer and Dealer.Company on the request must be set.
        /// </summary>
        public int SaveCrop(Crop request)
        {
            var parms = new[]
            {
                new DbParam("@Id", request.Id, SqlDbType.Int),
                new DbParam("@Code", request.Code, SqlDbType.VarChar),
                new DbParam("@Name", request.Name, SqlDbType.VarChar),
                new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar),
                new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@CByorUBy", request.CBy, SqlDbType.Int),
                new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar),
            };

            // Returns whatever integer Db.Insert produces for this procedure call. The Fill
            // helpers and list methods do not use it.
            return Db.Insert("usp_mst_crop_ins_upd", parms, true);
        }

        /// <summary>
        /// Fetches one crop by id, scoped by dealer, company and user. Returns null when no row is
        /// found.
        /// </summary>
        public Crop GetCropId(int CropId, int DealerId, int CompanyId, int UserId)
        {
            var parms = new[]
            {
                new DbParam("@mst_crop_id",CropId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                new DbParam("@adm_user_id", UserId, SqlDbType.Int)
            };
            Crop obj = null;
            var row = Db.GetDataRow("usp_mst_crop_get", parms);
            if (row != null)
            {
                obj = FillCrop(row);
            }
            return obj;
        }

        /// <summary>
        /// Shared by both GetCropList overloads and GetCropId, so a column renamed in one crop
        /// procedure must be renamed in all three.
        /// </summary>
        private Crop FillCrop(DataRow row)
        {
            // As with the other Fill helpers, Dealer and Dealer.Company are filled through nested
            // initializers and must already exist on a new Crop.
            var obj = new Crop
            {
                Id = Db.ToInteger(row["mst_crop_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])},
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            return obj;
        }

        /// <summary>
        /// Paged decision-reason list. It follows the same two-table contract and count handling as
        /// the other paged methods in this class.
        /// </summary>
        public IList<DecisionReason> GetDecisionReasonList(int pageIndex, int pageSize, string filter, int dealerId,
            int companyId, int userId, out int recordsCount)
        {
            IList<DecisionReason> objList = new List<DecisionReason>();
            var parms = new[]{
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            // Table 0 rows go through FillDecisionReason, so every row must carry the
            // mst_decision_reason_id column that method reads.
            var ds = Db.GetDataSet("usp_mst_decision_reason_list_paging", parms);
            recordsCount = 0;
            if (ds != null)
            {
                if (ds.Tables.Count > 1)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        objList.Add(FillDecisionReason(row));
                    }
                    DataRow rows = ds.Tables[1].Rows[0];
                    if (rows != null)
                    {
                        recordsCount = Db.ToInteger(rows["count"]);
                    }
                }
            }
            return objList;
        }



        /// <summary>
        /// Combined insert/update for a decision reason. The request Id and audit user are passed
        /// exactly as for crops and campaign budgets.
        /// </summary>
        public int SaveDecisionReason(DecisionReason request)
        {
            var parms = new[]
            {
                new DbParam("@Id", request.Id, SqlDbType.Int),
                new DbParam("@Code", request.Code, SqlDbType.VarChar),
                new DbParam("@Name", request.Name, SqlDbType.VarChar),
                new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar),
                new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@CByorUBy", request.CBy, SqlDbType.Int),
                new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar),
            };

            return Db.Insert("usp_mst_decision_reason_ins_upd", parms, true);
        }

        /// <summary>
        /// Single decision-reason lookup. The procedure and parameter names below are used as
        /// spelled and must match the database objects exactly.
        /// </summary>
        public DecisionReason GetDecisionReasonId(int DecisionReasonId, int DealerId, int CompanyId, int UserId)
        {
            var parms = new[]
            {
                new DbParam("@mst_desicion_reason_id",DecisionReasonId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                new DbParam("@adm_user_id", UserId, SqlDbType.Int)
            };
            DecisionReason obj = null;
            // The returned row goes through FillDecisionReason, which reads the id from
            // mst_decision_reason_id.
            var row = Db.GetDataRow("usp_mst_desicion_reason_get", parms);
            if (row != null)
            {
                obj = FillDecisionReason(row);
            }
            return obj;
        }

        /// <summary>
        /// Maps a row to a DecisionReason with the same column set as the other simple master
        /// types, apart from the id column name.
        /// </summary>
        private DecisionReason FillDecisionReason(DataRow row)
        {
            var obj = new DecisionReason
            {
                Id = Db.ToInteger(row["mst_decision_reason_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])},
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            return obj;
        }

        /// <summary>
        /// Paged finance-mode list. Its rows go through FillFinanceMode, and its total is read from
        /// the second table's count column.
        /// </summary>
        public IList<FinanceMode> GetFinanceModeListPage(int pageIndex, int pageSize, string filter, int dealerId,
            int companyId, int userId, out int recordsCount)
        {
            IList<FinanceMode> objList = new List<FinanceMode>();
            var parms = new[]{
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            // When the data set is missing or has only one table, this returns an empty list and a
            // count of zero.
            var ds = Db.GetDataSet("usp_mst_finance_mode_list_paging", parms);
            recordsCount = 0;
            if (ds != null)
            {
                if (ds.Tables.Count > 1)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        objList.Add(FillFinanceMode(row));
                    }
                    DataRow rows = ds.Tables[1].Rows[0];
                    if (rows != null)
                    {
                        recordsCount = Db.ToInteger(rows["count"]);
                    }
                }
            }
            return objList;
        }

        /// <summary>
        /// Saves a finance mode through the shared insert/update parameter layout. A finance mode's
        /// id is what finance institutions later store in FinanceModeId.
        /// </summary>
        public int SaveFinanceMode(FinanceMode request)
        {
            var parms = new[]
            {
                new DbParam("@Id", request.Id, SqlDbType.Int),
                new DbParam("@Code", request.Code, SqlDbType.VarChar),
                new DbParam("@Name", request.Name, SqlDbType.VarChar),
                new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar),
                new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@CByorUBy", request.CBy, SqlDbType.Int),
                new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar),
            };

            return Db.Insert("usp_mst_finance_mode_ins_upd", parms, true);
        }

        /// <summary>
        /// Looks up one finance mode by id through the _new_get procedure. Returns null when no row
        /// is returned.
        /// </summary>
        public FinanceMode GetNewFinanceModeId(int FinanceModeId, int DealerId, int CompanyId, int UserId)
        {
            var parms = new[]
            {
                new DbParam("@mst_finance_mode_id",FinanceModeId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                new DbParam("@adm_user_id", UserId, SqlDbType.Int)
            };
            FinanceMode obj = null;
            // The single row goes through FillFinanceMode, the same mapper the paged list uses.
            var row = Db.GetDataRow("usp_mst_finance_mode_new_get", parms);
            if (row != null)
            {
                obj = FillFinanceMode(row);
            }
            return obj;
        }

        /// <summary>
        /// Row-to-FinanceMode mapper. Dealer and Company must already exist on a new FinanceMode
        /// for the nested initializer to work.
        /// </summary>
        private FinanceMode FillFinanceMode(DataRow row)
        {
            var obj = new FinanceMode
            {
                Id = Db.ToInteger(row["mst_finance_mode_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])},
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            return obj;
        }

        public IList<FinanceInstitution> GetNewFinanceInstitutionList(int pageIndex, int pageSize, int filter,
            int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<FinanceInstitution> objList = new List<FinanceInstitution>();
            var parms = new[]{
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@group", filter, SqlDbType.Int),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            // Uses the same two-table result contract as the other paged lists: table 0 for the
            // page, table 1 for the total count.
            var ds = Db.GetDataSet("usp_mst_finance_institution_new_list_paging", parms);
            recordsCount = 0;
            if (ds != null)
            {
                if (ds.Tables.Count > 1)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        objList.Add(FillFinanceInstitution(row));
                    }
                    DataRow rows = ds.Tables[1].Rows[0];
                    if (rows != null)
                    {
                        recordsCount = Db.ToInteger(rows["count"]);
                    }
                }
            }
            return objList;
        }

        /// <summary>
        /// Saves a finance institution. Beyond the shared fields, it also sends FinanceModeId,
        /// which ties the institution to a finance mode.
        /// </summary>
        public int SaveFinanceInstitutionNew(FinanceInstitution request)
        {
            var parms = new[]
            {
                new DbParam("@Id", request.Id, SqlDbType.Int),
                new DbParam("@Code", request.Code, SqlDbType.VarChar),
                new DbParam("@Name", request.Name, SqlDbType.VarChar),
                new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar),
                new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@CByorUBy", request.CBy, SqlDbType.Int),
                new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar),
                new DbParam("@FinanceModeId", request.FinanceModeId, SqlDbType.Int),
            };

            // Returns the integer result of Db.Insert for the institution insert/update procedure.
            return Db.Insert("usp_mst_finance_institution_new_ins_upd", parms, true);
        }

        /// <summary>
        /// Loads one finance institution by id, scoped by dealer, company and user. Returns null if
        /// no row comes back.
        /// </summary>
        public FinanceInstitution GetFinanceInstitutionNewById(int FinanceInstId, int DealerId, int CompanyId, int UserId)
        {
            var parms = new[]
            {
                new DbParam("@mst_finance_inst_id",FinanceInstId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                new DbParam("@adm_user_id", UserId, SqlDbType.Int)
            };
            FinanceInstitution obj = null;
            var row = Db.GetDataRow("usp_mst_finance_institution_new_get", parms);
            if (row != null)
            {
                obj = FillFinanceInstitution(row);
            }
            return obj;
        }

        private FinanceInstitution FillFinanceInstitution(DataRow row)
        {
            // Reads mst_finance_mode_id alongside the institution's own id, so both the paged list
            // and the lookup must return that column.
            var obj = new FinanceInstitution
            {
                Id = Db.ToInteger(row["mst_finance_institution_id"]),
                FinanceModeId = Db.ToInteger(row["mst_finance_mode_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) },
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            return obj;
        }

        /// <summary>
        /// Explicit interface implementation, so it can be called only through an
        /// IPreSalesMasterRepository reference, not through a PreSalesMasterRepository variable.
        /// </summary>
        IList<FinanceDocumentGroup> IPreSalesMasterRepository.GetFinanceDocumentGroupList(int dealerId, int companyId,
            bool flag)
        {

            var parms = new[]{
                new DbParam("@adm_dealer_id",  dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };
            // Created before the query, so this method returns an empty list rather than null when
            // nothing is found, unlike the unpaged GetCropList.
            IList<FinanceDocumentGroup> objList = new List<FinanceDocumentGroup>();
            var dt = Db.GetDataTable("usp_mst_finance_document_group_list", parms);
            if (dt != null && dt.Rows.Count > 0)
            {

                // Maps each row inline instead of through a Fill helper. It reads a description
                // column, and it leaves any Dealer information on the objects unset.
                foreach (DataRow dr in dt.Rows)
                {
                    var objP = new FinanceDocumentGroup();
                    objP.Id = Db.ToInteger(dr["mst_finance_document_group_id"]);
                    objP.Code = Db.ToString(dr["Code"]);
                    objP.Description = Db.ToString(dr["description"]);
                    objP.Name = Db.ToString(dr["name"]);
                    objP.ShortName = Db.ToString(dr["short_name"]);
                    objP.RefCode = Db.ToString(dr["ref_code"]);
                    objP.CBy = Db.ToInteger(dr["c_by"]);
                    objP.CTime = Db.ToDateTime(dr["c_time"]);
                    objP.IsActive = Db.ToChar(dr["is_active"]);
                    objP.UBy = Db.ToInteger(dr["u_by"]);
                    objP.UTime = Db.ToDateTime(dr["u_time"]);
                    objList.Add(objP);
                }
            }
            return objList;
        }

        /// <summary>
        /// Paged finance document groups. Rows are mapped through FillFinanceDocumentGroup, and the
        /// total count is read as in the other paged methods.
        /// </summary>
        public IList<FinanceDocumentGroup> GetFinanceDocumentGroupListPage(int pageIndex, int pageSize, string filter,
            int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<FinanceDocumentGroup> objList = new List<FinanceDocumentGroup>();
            var parms = new[]{
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            // Expects a page table and a count table in that order. Anything less leaves the list
            // empty and recordsCount at zero.
            var ds = Db.GetDataSet("usp_mst_finance_document_group_list_paging", parms);
            recordsCount = 0;
            if (ds != null)
            {
                if (ds.Tables.Count > 1)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Each page row goes through FillFinanceDocumentGroup, so this procedure's
                        // columns must match what that mapper reads.
                        objList.Add(FillFinanceDocumentGroup(row));
                    }
                    DataRow rows = ds.Tables[1].Rows[0];
                    if (rows != null)
                    {
                        recordsCount = Db.ToInteger(rows["count"]);
                    }
                }
            }
            return objList;
        }
    }
}
