/*
 * Moves pre-sales master records (village–salesman links, tehsils, villages, finance institutions,
 * finance modes, consumer durables and salesman agent diary groups) between business model objects
 * and stored procedures. Each method builds a DbParam array whose names match a procedure's
 * parameters, calls one Db helper (GetDataTable, GetDataSet, GetDataRow or Insert), and copies
 * DataRow columns onto model objects, either inline or through a private Fill helper. Reads are
 * scoped by dealer and company ids. The only shared state is the Db helper, so the methods can be
 * called in any order. Callers must note which lists come back as null and which as empty when no
 * rows exist.
 */
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Master;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository : IPreSalesMasterRepository
    {
        #region Save 
        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an
        /// IPreSalesMasterRepository reference and not as a public member of the class. The whole
        /// relation object, Id included, goes to one ins_upd procedure. The method returns whatever
        /// Db.Insert returns.
        /// </summary>
        int IPreSalesMasterRepository.SaveVillageSalesmanRelation(VillageSalesmanRelation villageSalesmanRelation)
        {
            // Dealer and company ids are read through Dealer and Dealer.Company, so a relation
            // whose Dealer or Company is null throws here, before any database call. IsActive is
            // sent as VarChar, while the Fill method reads the same column back with Db.ToChar.
            // Both the creating and updating user ids are always sent, whatever the Id.
            DbParam[] param = {
                                  new DbParam("@mst_village_salesman_relation_id", villageSalesmanRelation.Id, SqlDbType.Int),
                                  new DbParam("@mst_employee_id", villageSalesmanRelation.EmployeeId, SqlDbType.Int),
                                  new DbParam("@mst_village_id", villageSalesmanRelation.VillageId, SqlDbType.Int),
                                  new DbParam("@adm_dealer_id", villageSalesmanRelation.Dealer.DealerId, SqlDbType.Int),
                                  new DbParam("@adm_company_id", villageSalesmanRelation.Dealer.Company.CompanyId, SqlDbType.Int),
                                  new DbParam("@c_by", villageSalesmanRelation.CBy, SqlDbType.Int),
                                  new DbParam("@is_active", villageSalesmanRelation.IsActive, SqlDbType.VarChar),
                                  new DbParam("@u_by", villageSalesmanRelation.UBy, SqlDbType.Int)
                              };

            // The third argument, true, is passed by every Save method in this class. Tehsil,
            // village and employee names are not sent. They only appear on the read side.
            return Db.Insert("usp_mst_village_salesman_relation_ins_upd", param, true);
        }
        #endregion Save

        #region Fill 
        /// <summary>
        /// Maps one row of a village–salesman relation result set. It expects the names and tehsil
        /// columns as well as the ids, so it suits only result rows that join those names in.
        /// </summary>
        private VillageSalesmanRelation FillVillageSalesmanRelation(DataRow row)
        {
            // Dealer = { ... } is a nested object initializer without new. It sets properties on
            // the Dealer instance the constructor already made, and likewise on Dealer.Company. If
            // either were null, this line would throw a NullReferenceException.
            VillageSalesmanRelation villageSalesmanRelation = new VillageSalesmanRelation()
            {
                Id = Db.ToInteger(row["mst_village_salesman_relation_id"]),
                EmployeeId = Db.ToInteger(row["mst_employee_id"]),
                VillageId = Db.ToInteger(row["mst_village_id"]),
                TehsilId = Db.ToInteger(row["mst_tehsil_id"]),
                VillageName = Db.ToString(row["village_name"]),
                EmployeeName = Db.ToString(row["employee_name"]),
                TehsilName = Db.ToString(row["tehsil_name"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company={CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };

            return villageSalesmanRelation;
        }
        #endregion Fill

        #region Tehsil 
        /// <summary>
        /// Returns every tehsil row for the dealer and company, each mapped by FillTehsil. On a
        /// null or empty table the result is an empty list, never null.
        /// </summary>
        public IList<Tehsil> GetDealerTehsilList(int dealerId, int companyId)
        {
            IList<Tehsil> tehsilList = new List<Tehsil>();
            DbParam[] param = {
                                  new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),  
                                  new DbParam("@adm_company_id", companyId, SqlDbType.Int)                                                
                              };
            DataTable table = Db.GetDataTable("usp_mst_dealer_tehsil_list", param);

            // The guard covers a helper that returns null. When the table has zero rows, skipping
            // the loop gives the same empty list.
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    tehsilList.Add(FillTehsil(row));
                }
            }

            return tehsilList;       
        }
        #endregion Tehsil

        #region Village 
        /// <summary>
        /// Paged village search inside one tehsil. The procedure gets the page index, page size,
        /// free-text filter and user id and decides which rows fall on the page. recordsCount
        /// reports the count the procedure returns separately, not the number of rows mapped here.
        /// </summary>
        public IList<Village> GetTehsilVillageList(int pageIndex, int pageSize, string filter, int tehsilid, int dealerId,
            int companyId, int userId, out int recordsCount)
            {
            IList<Village> villageList = new List<Village>();
            DbParam[] param = {
                                 new DbParam("@page_index", pageIndex, SqlDbType.Int),
                                 new DbParam("@page_size", pageSize, SqlDbType.Int),
                                 new DbParam("@search_string", filter, SqlDbType.VarChar),
                                 new DbParam("@tehsil_id", tehsilid, SqlDbType.Int),
                                 new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                                 new DbParam("@company_id", companyId, SqlDbType.Int),
                                 new DbParam("@user_id", userId, SqlDbType.Int)
                             };
            // The paging procedure is expected to return two result tables. The first holds the
            // page's village rows and the second holds a single row with a count column.
            DataSet dataSet = Db.GetDataSet("usp_mst_tehsil_village_list_paging", param);
            // An out parameter must be assigned on every path. Setting it to 0 before the check
            // means a missing or one-table result gives an empty list with a count of 0.
            recordsCount = 0;

            // Tables.Count > 1 requires both result tables. With only one table, even its village
            // rows are ignored.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    villageList.Add(FillVillage(row));
                }

                // The count comes from the first row of the second table. It can differ from
                // villageList.Count: with a page size of 10 and 37 matches, for example, the list
                // holds at most 10 villages while recordsCount is 37.
                DataRow row2 = dataSet.Tables[1].Rows[0];
                if (row2 != null)
                {
                    recordsCount = Db.ToInteger(row2["count"]);
                }
            }

            return villageList;
        }

        #endregion Village

        #region FinanceInstitution 
        /// <summary>
        /// Unlike the consumer durable and diary group lists, this returns null, not an empty list,
        /// when the procedure gives no rows or no table. Callers must check for null before
        /// iterating. The flag is passed as a Bit parameter and its use is left to the procedure.
        /// </summary>
        IList<FinanceInstitution> IPreSalesMasterRepository.GetFinanceInstitutionList(int dealerId, int companyId, bool flag)
        {
            // The list is created only once at least one row exists, which is what makes the empty
            // case return null.
            IList<FinanceInstitution> financeInstitutionList = null;
            DbParam[] param = {                                 
                                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),  
                                    new DbParam("@adm_company_id", companyId, SqlDbType.Int), 
                                    new DbParam("@flag", flag, SqlDbType.Bit)
                                };

            DataTable table = Db.GetDataTable("usp_mst_finance_institution_list", param);

            if (table != null && table.Rows.Count > 0)
            {
                financeInstitutionList = new List<FinanceInstitution>();
                foreach (DataRow row in table.Rows)
                {
                    FinanceInstitution financeInstitution = new FinanceInstitution();
                    financeInstitution.Id = Db.ToInteger(row["mst_finance_institution_id"]);
                    financeInstitution.FinanceModeId = Db.ToInteger(row["mst_finance_mode_id"]);                    
                    // DataRow lookup by column name falls back to a case-insensitive match, so
                    // "Code" also reads a column named code. That holds as long as no two columns
                    // differ only in case.
                    financeInstitution.Code = Db.ToString(row["Code"]);
                    financeInstitution.Description = Db.ToString(row["description"]);
                    financeInstitution.Name = Db.ToString(row["name"]);
                    financeInstitution.ShortName = Db.ToString(row["short_name"]);
                    financeInstitution.RefCode = Db.ToString(row["ref_code"]);
                    // Assigning through Dealer and Dealer.Company relies on the FinanceInstitution
                    // constructor creating both objects. The same assumption holds in every inline
                    // mapping below that sets Dealer.
                    financeInstitution.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    financeInstitution.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    financeInstitution.CBy = Db.ToInteger(row["c_by"]);
                    financeInstitution.CTime = Db.ToDateTime(row["c_time"]);
                    financeInstitution.IsActive = Db.ToChar(row["is_active"]);
                    financeInstitution.UBy = Db.ToInteger(row["u_by"]);
                    financeInstitution.UTime = Db.ToDateTime(row["u_time"]);        

                    financeInstitutionList.Add(financeInstitution);
                }
            }

            return financeInstitutionList;
        }

        /// <summary>
        /// Fetches one finance institution by id within a dealer and company. It returns null when
        /// the procedure yields no row. The column mapping repeats the list method's, so a new
        /// column must be added in both places.
        /// </summary>
        FinanceInstitution IPreSalesMasterRepository.GetFinanceInstitutionById(int financeInstitutionId, int dealerId, int companyId)
        {
            DbParam[] param = {
                                  new DbParam("@mst_finance_institution_id", financeInstitutionId, SqlDbType.Int),
                                  new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                  new DbParam("@adm_company_id", companyId, SqlDbType.Int)
                              };
            // GetDataRow yields a single row, which this method checks for null.
            DataRow row = Db.GetDataRow("usp_mst_finance_institution_get", param);
            FinanceInstitution financeInstitution = null;

            if (row != null)
            {
                financeInstitution = new FinanceInstitution();
                financeInstitution.Id = Db.ToInteger(row["mst_finance_institution_id"]);
                financeInstitution.FinanceModeId = Db.ToInteger(row["mst_finance_mode_id"]);
                financeInstitution.Code = Db.ToString(row["Code"]);
                financeInstitution.Description = Db.ToString(row["description"]);
                financeInstitution.Name = Db.ToString(row["name"]);
                financeInstitution.ShortName = Db.ToString(row["short_name"]);
                financeInstitution.RefCode = Db.ToString(row["ref_code"]);
                financeInstitution.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                financeInstitution.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                financeInstitution.CBy = Db.ToInteger(row["c_by"]);
                financeInstitution.CTime = Db.ToDateTime(row["c_time"]);
                financeInstitution.IsActive = Db.ToChar(row["is_active"]);
                financeInstitution.UBy = Db.ToInteger(row["u_by"]);
                financeInstitution.UTime = Db.ToDateTime(row["u_time"]);
            }

            return financeInstitution;
        }
        /// <summary>
        /// Sends the whole institution, Id included, to one ins_upd procedure and returns
        /// Db.Insert's result. FinanceModeId is sent as a plain int, so an institution that was
        /// never given a mode sends 0.
        /// </summary>
        int IPreSalesMasterRepository.SaveFinanceInstitution(FinanceInstitution financeInstitution)
        {
            DbParam[] param = {
                                  new DbParam("@mst_finance_institution_id", financeInstitution.Id, SqlDbType.Int),
                                  new DbParam("@code", financeInstitution.Code, SqlDbType.VarChar),
                                  new DbParam("@description", financeInstitution.Description, SqlDbType.VarChar),
                                  new DbParam("@name", financeInstitution.Name, SqlDbType.VarChar),
                                  new DbParam("@short_name", financeInstitution.ShortName, SqlDbType.VarChar),
                                  new DbParam("@ref_code", financeInstitution.RefCode, SqlDbType.VarChar),
                                  new DbParam("@adm_dealer_id", financeInstitution.Dealer.DealerId, SqlDbType.Int),
                                  new DbParam("@adm_company_id", financeInstitution.Dealer.Company.CompanyId, SqlDbType.Int),
                                  new DbParam("@c_by", financeInstitution.CBy, SqlDbType.Int),
                                  new DbParam("@is_active", financeInstitution.IsActive, SqlDbType.VarChar),
                                  new DbParam("@u_by", financeInstitution.UBy, SqlDbType.Int),
                                  new DbParam("@mst_finance_mode_id", financeInstitution.FinanceModeId, SqlDbType.Int)
                              };

            // CTime and UTime are never sent. The read methods pick them up from the c_time and
            // u_time columns of the result.
            return Db.Insert("usp_mst_finance_institution_ins_upd", param, true);
        }

        #endregion FinanceInstitution

        #region FinanceMode 
        /// <summary>
        /// Same shape as the finance institution list: it returns null, not an empty list, when
        /// there are no rows. Each mode's dealer and company ids are copied from the row, not from
        /// the arguments.
        /// </summary>
        IList<FinanceMode> IPreSalesMasterRepository.GetFinanceModeList(int dealerId, int companyId, bool flag)
        {
            // Stays null unless at least one row is read, so callers must handle a null result.
            IList<FinanceMode> financeModeList = null;
            DbParam[] param = {                                 
                                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),  
                                    new DbParam("@adm_company_id", companyId, SqlDbType.Int), 
                                    new DbParam("@flag", flag, SqlDbType.Bit)
                                };
            DataTable table = Db.GetDataTable("usp_mst_finance_mode_list", param);
                      
            if (table != null && table.Rows.Count > 0)
            {
                financeModeList = new List<FinanceMode>();
                foreach (DataRow row in table.Rows)
                {
                    FinanceMode financeMode = new FinanceMode();
                    financeMode.Id = Db.ToInteger(row["mst_finance_mode_id"]);                    
                    financeMode.Code = Db.ToString(row["Code"]);
                    financeMode.Description = Db.ToString(row["description"]);
                    financeMode.Name = Db.ToString(row["name"]);
                    financeMode.ShortName = Db.ToString(row["short_name"]);
                    financeMode.RefCode = Db.ToString(row["ref_code"]);
                    financeMode.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    financeMode.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    financeMode.CBy = Db.ToInteger(row["c_by"]);
                    financeMode.CTime = Db.ToDateTime(row["c_time"]);
                    financeMode.IsActive = Db.ToChar(row["is_active"]);
                    financeMode.UBy = Db.ToInteger(row["u_by"]);
                    financeMode.UTime = Db.ToDateTime(row["u_time"]);       

                    financeModeList.Add(financeMode);
                }
            }

            return financeModeList;
        }
        /// <summary>
        /// Looks up one finance mode by id, dealer and company. It returns null when no row comes
        /// back, with the same column mapping as the list method.
        /// </summary>
        FinanceMode IPreSalesMasterRepository.GetFinanceModeById(int financeModeId, int dealerId, int companyId)
        {
            DbParam[] param = {
                                  new DbParam("@mst_finance_mode_id", financeModeId, SqlDbType.Int),
                                  new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                  new DbParam("@adm_company_id", companyId, SqlDbType.Int)
                              };
            DataRow row = Db.GetDataRow("usp_mst_finance_mode_get", param);
            FinanceMode financeMode = null;

            if (row != null)
            {
                financeMode = new FinanceMode();
                financeMode.Id = Db.ToInteger(row["mst_finance_mode_id"]);
                financeMode.Code = Db.ToString(row["Code"]);
                financeMode.Description = Db.ToString(row["description"]);
                financeMode.Name = Db.ToString(row["name"]);
                financeMode.ShortName = Db.ToString(row["short_name"]);
                financeMode.RefCode = Db.ToString(row["ref_code"]);
                financeMode.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                financeMode.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                financeMode.CBy = Db.ToInteger(row["c_by"]);
                financeMode.CTime = Db.ToDateTime(row["c_time"]);
                financeMode.IsActive = Db.ToChar(row["is_active"]);
                financeMode.UBy = Db.ToInteger(row["u_by"]);
                financeMode.UTime = Db.ToDateTime(row["u_time"]);
            }

            return financeMode;
        }
        #endregion FinanceMode

        #region ConsumerDurable 
        /// <summary>
        /// Public paged overload, separate from the explicit interface overload below. It returns
        /// an empty list and a count of 0 when the result lacks its second table, in the same
        /// two-table way as GetTehsilVillageList.
        /// </summary>
        public IList<ConsumerDurable> GetConsumerDurableList(int pageIndex, int pageSize, string filter, int dealerId,
            int companyId, int userId, out int recordsCount)
        {
            IList<ConsumerDurable> consumerDurableList = new List<ConsumerDurable>();
            DbParam[] param = {
                                 new DbParam("@page_index", pageIndex, SqlDbType.Int),
                                 new DbParam("@page_size", pageSize, SqlDbType.Int),
                                 new DbParam("@search_string", filter, SqlDbType.VarChar),
                                 new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                                 new DbParam("@company_id", companyId, SqlDbType.Int),
                                 new DbParam("@user_id", userId, SqlDbType.Int)
                             };
            DataSet dataSet = Db.GetDataSet("usp_mst_consumer_durable_list_paging", param);
            recordsCount = 0;

            // Both tables must be present. The first table's rows go through FillConsumerDurable,
            // and the count comes from the first row of the second table.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    consumerDurableList.Add(FillConsumerDurable(row));
                }

                DataRow row2 = dataSet.Tables[1].Rows[0];
                if (row2 != null)
                {
                    recordsCount = Db.ToInteger(row2["count"]);
                }
            }

            return consumerDurableList;
        }
        /// <summary>
        /// Explicit interface overload, unpaged and filtered by the Bit flag. Unlike the finance
        /// lists, it returns an empty list, never null, when no rows come back.
        /// </summary>
        IList<ConsumerDurable> IPreSalesMasterRepository.GetConsumerDurableList(int dealerId, int companyId, bool flag)
        {
            // The list is created up front, so the empty case returns this empty list.
            IList<ConsumerDurable> consumerDurableList = new List<ConsumerDurable>();
            DbParam[] param = {                                 
                                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),  
                                    new DbParam("@adm_company_id", companyId, SqlDbType.Int), 
                                    new DbParam("@flag", flag, SqlDbType.Bit)
                                };
            DataTable table = Db.GetDataTable("usp_mst_consumer_durable_list", param);

            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    consumerDurableList.Add(FillConsumerDurable(row));
                }
            }

            return consumerDurableList;
        }

        ConsumerDurable IPreSalesMasterRepository.GetConsumerDurableById(int consumerDurableId, int dealerId, int companyId, int userId)
        {
            DbParam[] param = {
                                  new DbParam("@mst_consumer_durable_id", consumerDurableId, SqlDbType.Int),
                                  new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                  new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                  new DbParam("@adm_user_id", userId, SqlDbType.Int)
                              };
            DataRow row = Db.GetDataRow("usp_mst_consumer_durable_get", param);
            ConsumerDurable consumerDurable = null;

            if (row != null)
            {
                // Reuses FillConsumerDurable, so the single-row result must carry every column the
                // list results carry. If one is missing, the column lookup throws.
                consumerDurable = FillConsumerDurable(row);
            }

            return consumerDurable;
        }
        /// <summary>
        /// Mirrors SaveFinanceInstitution without a mode id. The full object, Id included, goes to
        /// the ins_upd procedure, and a null Dealer or Company throws while building the
        /// parameters.
        /// </summary>
        int IPreSalesMasterRepository.SaveConsumerDurable(ConsumerDurable consumerDurable)
        {
            DbParam[] param = {
                                  new DbParam("@mst_consumer_durable_id", consumerDurable.Id, SqlDbType.Int),
                                  new DbParam("@code", consumerDurable.Code, SqlDbType.VarChar),
                                  new DbParam("@description", consumerDurable.Description, SqlDbType.VarChar),
                                  new DbParam("@name", consumerDurable.Name, SqlDbType.VarChar),
                                  new DbParam("@short_name", consumerDurable.ShortName, SqlDbType.VarChar),
                                  new DbParam("@ref_code", consumerDurable.RefCode, SqlDbType.VarChar),
                                  new DbParam("@adm_dealer_id", consumerDurable.Dealer.DealerId, SqlDbType.Int),
                                  new DbParam("@adm_company_id", consumerDurable.Dealer.Company.CompanyId, SqlDbType.Int),
                                  new DbParam("@c_by", consumerDurable.CBy, SqlDbType.Int),
                                  new DbParam("@is_active", consumerDurable.IsActive, SqlDbType.VarChar),
                                  new DbParam("@u_by", consumerDurable.UBy, SqlDbType.Int)
                              };

            return Db.Insert("usp_mst_consumer_durable_ins_upd", param, true);
        }
        #endregion ConsumerDurable

        #region Fill 
        /// <summary>
        /// Shared row mapper for both consumer durable lists and the by-id lookup. Any column added
        /// to one of those procedures must appear in all three result sets, or this method throws
        /// for the ones that lack it.
        /// </summary>
        private ConsumerDurable FillConsumerDurable(DataRow row)
        {
            // The nested Dealer and Company initializers fill the objects the ConsumerDurable
            // constructor creates. They do not replace them.
            ConsumerDurable consumerDurable = new ConsumerDurable()
            {
                Id = Db.ToInteger(row["mst_consumer_durable_id"]),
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

            return consumerDurable;
        }
        #endregion Fill

        #region SalesmanAgentDiaryGroup 
        /// <summary>
        /// Returns an empty list, never null, when no rows come back. The flag is passed through
        /// unchanged as a Bit.
        /// </summary>
        IList<SalesmanAgentDiaryGroup> IPreSalesMasterRepository.GetSalesmanAgentDiaryGroupList(int dealerId, int companyId, bool flag)
        {
            IList<SalesmanAgentDiaryGroup> salesmanAgentDiaryGroupList = new List<SalesmanAgentDiaryGroup>();
            DbParam[] param = {                                 
                                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),  
                                    new DbParam("@adm_company_id", companyId, SqlDbType.Int), 
                                    new DbParam("@flag", flag, SqlDbType.Bit)
                                };
            DataTable table = Db.GetDataTable("usp_mst_salesman_agent_diary_group_list", param);

            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Unlike the other master records here, diary groups get no dealer or company
                    // ids from the row, even though the query is scoped by them.
                    SalesmanAgentDiaryGroup salesmanAgentDiaryGroup = new SalesmanAgentDiaryGroup();
                    salesmanAgentDiaryGroup.Id = Db.ToInteger(row["mst_salesman_agent_diary_group_id"]);                    
                    salesmanAgentDiaryGroup.Code = Db.ToString(row["Code"]);
                    salesmanAgentDiaryGroup.Description = Db.ToString(row["description"]);
                    salesmanAgentDiaryGroup.Name = Db.ToString(row["name"]);
                    salesmanAgentDiaryGroup.ShortName = Db.ToString(row["short_name"]);
                    salesmanAgentDiaryGroup.RefCode = Db.ToString(row["ref_code"]);
                    salesmanAgentDiaryGroup.CBy = Db.ToInteger(row["c_by"]);
                    salesmanAgentDiaryGroup.CTime = Db.ToDateTime(row["c_time"]);
                    salesmanAgentDiaryGroup.IsActive = Db.ToChar(row["is_active"]);
                    salesmanAgentDiaryGroup.UBy = Db.ToInteger(row["u_by"]);
                    salesmanAgentDiaryGroup.UTime = Db.ToDateTime(row["u_time"]);

                    salesmanAgentDiaryGroupList.Add(salesmanAgentDiaryGroup);
                }
            }
            
            return salesmanAgentDiaryGroupList;
        }
        #endregion SalesmanAgentDiaryGroup
    }
}
