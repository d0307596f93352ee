/*
 * Maps pre-sales master records (finance document groups, finance documents, routes, campaign
 * modes and banks) between business objects and stored procedures through the shared Db helper.
 * Each save packs the request's fields into a DbParam array and returns the int from Db.Insert.
 * Each read calls Db.GetDataRow, GetDataTable or GetDataSet and copies named columns into fresh
 * model objects, mostly through the private Fill helpers. Paged reads expect the page rows in the
 * first result table and a total in the second. Single-record reads return null when no row comes
 * back, and most list reads return an empty list, but the bank list returns null.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Master;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository : IPreSalesMasterRepository
    {
        #region Finance Document Group

        /// <summary>
        /// Saves a group through one procedure for both insert and update; which one happens
        /// depends only on the Id the procedure receives. The int result is passed straight back
        /// from Db.Insert.
        /// </summary>
        public int SaveFinanceDocumentGroup(FinanceDocumentGroup request)
        {
            // request.Dealer and request.Dealer.Company must be non-null, or building this array
            // throws NullReferenceException before the database is reached. CBy goes to @CByorUBy,
            // so the same user value serves as creator on insert and updater on update. IsActive
            // is sent as VarChar even though reads convert it back with Db.ToChar.
            var parameters = new[] 
            {
                new DbParam("@Id", request.Id, SqlDbType.Int),
                new DbParam("@Code", request.Code, SqlDbType.VarChar),
                new DbParam("@Name", request.Name, SqlDbType.VarChar),
                new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar),
                new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@CByorUBy", request.CBy, SqlDbType.Int),
                new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar)
            };
            // The final true argument is forwarded unchanged to Db.Insert; its meaning lies in
            // that helper.
            return Db.Insert("usp_mst_finance_document_group_new_ins_upd", parameters, true);
        }

        /// <summary>
        /// Looks up one group by id, scoped by dealer, company and user. It returns null rather
        /// than throwing when the procedure yields no row.
        /// </summary>
        public FinanceDocumentGroup GetFinanceDocumentGroupById(int FinanceDocGroupId, int DealerId, int CompanyId, int UserId)
        {
            var parameters = new[]
            {
                new DbParam("@mst_finance_doc_group_id", FinanceDocGroupId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                new DbParam("@adm_user_id", UserId, SqlDbType.Int)
            };

            DataRow row = Db.GetDataRow("usp_mst_finance_document_group_new_get", parameters);
            FinanceDocumentGroup fgroup = null;
            // Only a non-null row is mapped, so callers must null-check the result.
            if (row != null)
            {
                fgroup = FillFinanceDocumentGroup(row);
            }

            return fgroup;
        }

        /// <summary>
        /// Copies one result row into a new FinanceDocumentGroup. Every column named here must
        /// exist in the row, or the DataRow indexer throws ArgumentException.
        /// </summary>
        private FinanceDocumentGroup FillFinanceDocumentGroup(DataRow row)
        {
            // The nested "Dealer = { Company = { ... } }" form is a nested member initializer. It
            // sets properties on the Dealer and Company objects the model already holds and
            // creates no new objects, so the model's constructor must create both, or this throws
            // NullReferenceException.
            return new FinanceDocumentGroup
            {
                Id = Db.ToInteger(row[@"mst_finance_document_group_id"]),
                Code = Db.ToString(row[@"code"]),
                Name = Db.ToString(row[@"name"]),
                ShortName = Db.ToString(row[@"short_name"]),
                RefCode = Db.ToString(row[@"ref_code"]),
                Dealer =
                {
                    Company =
                    {
                        CompanyId = Db.ToInteger(row[@"adm_company_id"])
                    },
                    DealerId = Db.ToInteger(row[@"adm_dealer_id"])
                },
                CBy = Db.ToInteger(row[@"c_by"]),
                CTime = Db.ToDateTime(row[@"c_time"]),
                IsActive = Db.ToChar(row[@"is_active"]),
                UBy = Db.ToInteger(row[@"u_by"]),
                UTime = Db.ToDateTime(row[@"u_time"])
            };
        }

        #endregion

        #region Finance Document

        /// <summary>
        /// Implemented explicitly, so it can be called only through an IPreSalesMasterRepository
        /// reference. The flag is sent as a Bit, and its effect on the result is decided by the
        /// procedure. Unlike FillFinanceDocument, this mapping also reads description and leaves
        /// Dealer and Company at their constructed defaults.
        /// </summary>
        IList<FinanceDocument> IPreSalesMasterRepository.GetFinanceDocumentList(int dealerId, int companyId, bool flag) {
            IList<FinanceDocument> items = new List<FinanceDocument>();
            var parameters = new[] {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@flag",flag, SqlDbType.Bit)
            };
            DataTable table = Db.GetDataTable("usp_mst_finance_document_list", parameters);
            // A null table or a table with no rows leaves the list empty, so callers get an empty
            // list and never null.
            if (table != null && table.Rows.Count > 0) {
                foreach (DataRow row in table.Rows) {
                    FinanceDocument item = new FinanceDocument();
                    item.Id = Db.ToInteger(row["mst_finance_document_id"]);
                    item.FinanceDocumentGroupId = Db.ToInteger(row["mst_finance_document_group_id"]);
                    // DataRow column lookup first tries an exact name match and then falls back to
                    // a case-insensitive one. That is why "Code" here and "code" in
                    // FillFinanceDocument resolve to the same column.
                    item.Code = Db.ToString(row["Code"]);
                    item.Description = Db.ToString(row["description"]);
                    item.Name = Db.ToString(row["name"]);
                    item.ShortName = Db.ToString(row["short_name"]);
                    item.RefCode = Db.ToString(row["ref_code"]);
                    item.CBy = Db.ToInteger(row["c_by"]);
                    item.CTime = Db.ToDateTime(row["c_time"]);
                    item.IsActive = Db.ToChar(row["is_active"]);
                    item.UBy = Db.ToInteger(row["u_by"]);
                    item.UTime = Db.ToDateTime(row["u_time"]);
                    items.Add(item);
                }
            }

            return items;
        }

        public IList<FinanceDocument> GetFinanceDocumentListPage(int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<FinanceDocument> items = new List<FinanceDocument>();

            var parameters = new[] {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@group", filter, SqlDbType.Int),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };

            // The procedure is expected to return two result sets: table 0 holds the page rows and
            // table 1 holds the total in a column named "count".
            DataSet dataSet = Db.GetDataSet("usp_mst_finance_document_new_list_paging", parameters);

            // recordsCount is set before any branch so that the out parameter is always assigned,
            // even when the data set is null or has fewer than two tables.
            recordsCount = 0;

            // Fewer than two tables skips all mapping, so the result is an empty list with a count
            // of 0.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    items.Add(FillFinanceDocument(row));
                }
                // Only the first row of the second table is read. If that row's count is, for
                // example, 57, recordsCount becomes 57 regardless of how many rows table 0
                // contained.
                DataRow rowCount = dataSet.Tables[1].Rows[0];
                if (rowCount != null)
                {
                    recordsCount = Db.ToInteger(rowCount["count"]);
                }
            }

            return items;
        }

        /// <summary>
        /// Works like SaveFinanceDocumentGroup, with one more parameter that links the document to
        /// its group through FinanceDocumentGroupId. Description is not sent. The same non-null
        /// Dealer and Company precondition applies.
        /// </summary>
        public int SaveFinanceDocument(FinanceDocument request)
        {
            var parameters = new[] 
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
                new DbParam("@FinanceDocGroupId", request.FinanceDocumentGroupId, SqlDbType.Int),
            };
            // The int result is passed back from Db.Insert exactly as the helper returns it.
            return Db.Insert("usp_mst_finance_document_new_ins_upd", parameters, true);
        }

        /// <summary>
        /// Fetches one finance document within dealer, company and user scope. It returns null when
        /// the procedure yields no row.
        /// </summary>
        public FinanceDocument GetFinanceDocumentById(int FinanceDocId, int DealerId, int CompanyId, int UserId)
        {
            var parameters = new[]
            {
                new DbParam("@mst_finance_doc_id", FinanceDocId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                new DbParam("@adm_user_id", UserId, SqlDbType.Int)
            };

            // The returned row goes through FillFinanceDocument, which does not read description,
            // so Description stays unset on this path.
            DataRow row = Db.GetDataRow("usp_mst_finance_document_new_get", parameters);
            FinanceDocument item = null;
            if (row != null)
            {
                item = FillFinanceDocument(row);
            }

            return item;
        }

        /// <summary>
        /// Shared by the paged list and the by-id lookup. Any column renamed in either procedure's
        /// output must be renamed here, or the indexer throws.
        /// </summary>
        private FinanceDocument FillFinanceDocument(DataRow row)
        {
            // As in FillFinanceDocumentGroup, Dealer and Company are filled in place, so they must
            // already be created by the model's constructor.
            return new FinanceDocument
            {
                Id = Db.ToInteger(row[@"mst_finance_document_id"]),
                FinanceDocumentGroupId = Db.ToInteger(row[@"mst_finance_document_group_id"]),
                Code = Db.ToString(row[@"code"]),
                Name = Db.ToString(row[@"name"]),
                ShortName = Db.ToString(row[@"short_name"]),
                RefCode = Db.ToString(row[@"ref_code"]),
                Dealer =
                {
                    Company =
                    {
                        CompanyId = Db.ToInteger(row[@"adm_company_id"])
                    },
                    DealerId = Db.ToInteger(row[@"adm_dealer_id"])
                },
                CBy = Db.ToInteger(row[@"c_by"]),
                CTime = Db.ToDateTime(row[@"c_time"]),
                IsActive = Db.ToChar(row[@"is_active"]),
                UBy = Db.ToInteger(row[@"u_by"]),
                UTime = Db.ToDateTime(row[@"u_time"])
            };
        }

        #endregion

        #region Route Master

        /// <summary>
        /// Unpaged route list for a dealer, company and user. It returns an empty list, never null,
        /// when nothing matches.
        /// </summary>
        public IList<Route> GetRoutesList(int dealerId, int companyId, int userId)
        {
            var parameters = new[] {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };

            IList<Route> items = new List<Route>();
            DataTable table = Db.GetDataTable("usp_mst_route_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    items.Add(FillRoute(row));
                }
            }

            return items;
        }

        /// <summary>
        /// Saves a route through one procedure for insert and update. Unlike the finance saves, it
        /// sends no RefCode, and FillRoute does not read one back either.
        /// </summary>
        public int SaveRoute(Route request)
        {
            var parameters = new[] 
            {
                new DbParam("@Id", request.Id, SqlDbType.Int),
                new DbParam("@Code", request.Code, SqlDbType.VarChar),
                new DbParam("@Name", request.Name, SqlDbType.VarChar),
                new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@CByorUBy", request.CBy, SqlDbType.Int),
                new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar)
            };
            // This procedure name is schema-qualified with [dbo], unlike most finance procedures
            // here. Both forms are passed to Db.Insert unchanged.
            return Db.Insert("[dbo].[usp_mst_route_ins_upd]", parameters, true);
        }

        public IList<Route> GetRoutesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Route> items = new List<Route>();
            var parameters = new[] {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };

            DataSet dataSet = Db.GetDataSet("usp_mst_route_list_paging", parameters);

            recordsCount = 0;

            // With fewer than two tables the method returns an empty list and a count of 0.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    items.Add(FillRoute(row));
                }
                DataRow rowCount = dataSet.Tables[1].Rows[0];
                if (rowCount != null)
                {
                    recordsCount = Db.ToInteger(rowCount["count"]);
                }
            }

            return items;
        }

        /// <summary>
        /// Returns null when the procedure finds no route for the given id and scope.
        /// </summary>
        public Route GetRouteById(int routeId, int dealerId, int companyId, int userId)
        {
            var parameters = new[] { 
                new DbParam("@mst_route_id", routeId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };

            DataRow row = Db.GetDataRow("usp_mst_route_get", parameters);
            Route route = null;
            if (row != null)
            {
                route = FillRoute(row);
            }

            return route;
        }

        /// <summary>
        /// Shared by both route lists and GetRouteById. Each of them must return every column read
        /// here.
        /// </summary>
        private Route FillRoute(DataRow row)
        {
            return new Route
            {
                Id = Db.ToInteger(row[@"mst_route_id"]),
                Code = Db.ToString(row[@"code"]),
                Name = Db.ToString(row[@"name"]),
                ShortName = Db.ToString(row[@"short_name"]),
                Dealer =
                {
                    Company =
                    {
                        CompanyId = Db.ToInteger(row[@"adm_company_id"])
                    },
                    DealerId = Db.ToInteger(row[@"adm_dealer_id"])
                },
                CBy = Db.ToInteger(row[@"c_by"]),
                CTime = Db.ToDateTime(row[@"c_time"]),
                IsActive = Db.ToChar(row[@"is_active"]),
                UBy = Db.ToInteger(row[@"u_by"]),
                UTime = Db.ToDateTime(row[@"u_time"])
            };
        }

        #endregion

        public IList<CampaignMode> GetCampaignModeList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<CampaignMode> items = new List<CampaignMode>();

            var parameters = new[] {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@group", group, SqlDbType.Int),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_campaign_mode_list_paging", parameters);

            recordsCount = 0;

            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    items.Add(FillCampaignMode(row));
                }
                DataRow rowCount = dataSet.Tables[1].Rows[0];
                if (rowCount != null)
                {
                    recordsCount = Db.ToInteger(rowCount["count"]);
                }
            }

            return items;
        }

        /// <summary>
        /// Maps a row for the paged list. It asks for "mst_campaign_Mode_id", which matches
        /// "mst_campaign_mode_id" through the DataRow case-insensitive lookup fallback.
        /// </summary>
        private CampaignMode FillCampaignMode(DataRow row)
        {
            return new CampaignMode
            {
                Id = Db.ToInteger(row[@"mst_campaign_Mode_id"]),
                CampaignCategoryId = Db.ToInteger(row[@"mst_campaign_category_id"]),
                Code = Db.ToString(row[@"Code"]),
                Description = Db.ToString(row[@"description"]),
                Name = Db.ToString(row[@"name"]),
                ShortName = Db.ToString(row[@"short_name"]),
                RefCode = Db.ToString(row[@"ref_code"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row[@"adm_dealer_id"]),
                    Company =
                    {
                        CompanyId = Db.ToInteger(row[@"adm_company_id"])
                    }
                },
                CBy = Db.ToInteger(row[@"c_by"]),
                CTime = Db.ToDateTime(row[@"c_time"]),
                IsActive = Db.ToChar(row[@"is_active"]),
                UBy = Db.ToInteger(row[@"u_by"]),
                UTime = Db.ToDateTime(row[@"u_time"])
            };
        }

        public int SaveCampaignMode(CampaignMode request)
        {
            var parameters = new[] 
            {
                new DbParam("@Id", request.Id, SqlDbType.Int),
                new DbParam("@CampaignCategoryId", request.CampaignCategoryId, SqlDbType.Int),
                new DbParam("@Code", request.Code, SqlDbType.VarChar),
                new DbParam("@Description", request.Description, SqlDbType.VarChar),
                new DbParam("@Name", request.Name, SqlDbType.VarChar),
                new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar),
                new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@CByorUBy", request.CBy, SqlDbType.Int),
                new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar)
            };
            return Db.Insert("[dbo].[usp_mst_campaign_mode_ins_upd]", parameters, true);
        }

        /// <summary>
        /// Reads one campaign mode within dealer, company and user scope, and returns null when no
        /// row comes back.
        /// </summary>
        public CampaignMode GetCampaignModeById(int campaignModeId, int dealerId, int companyId, int userId)
        {
            var parameters = new[] {
                new DbParam("@mst_campaign_mode_id",campaignModeId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };

            var row = Db.GetDataRow("usp_mst_campaign_mode_get", parameters);

            CampaignMode campaignMode = null;
            if (row != null)
            {
                // The mapping is written inline rather than through FillCampaignMode but reads the
                // same columns. A column change has to be made in both places.
                campaignMode = new CampaignMode();
                campaignMode.Id = Db.ToInteger(row[@"mst_campaign_mode_id"]);
                campaignMode.CampaignCategoryId = Db.ToInteger(row[@"mst_campaign_category_id"]);
                campaignMode.Code = Db.ToString(row[@"Code"]);
                campaignMode.Description = Db.ToString(row[@"description"]);
                campaignMode.Name = Db.ToString(row[@"name"]);
                campaignMode.ShortName = Db.ToString(row[@"short_name"]);
                campaignMode.RefCode = Db.ToString(row[@"ref_code"]);
                // Writing through campaignMode.Dealer.Company relies on the CampaignMode
                // constructor having created Dealer and Company.
                campaignMode.Dealer.DealerId = Db.ToInteger(row[@"adm_dealer_id"]);
                campaignMode.Dealer.Company.CompanyId = Db.ToInteger(row[@"adm_company_id"]);
                campaignMode.CBy = Db.ToInteger(row[@"c_by"]);
                campaignMode.CTime = Db.ToDateTime(row[@"c_time"]);
                campaignMode.IsActive = Db.ToChar(row[@"is_active"]);
                campaignMode.UBy = Db.ToInteger(row[@"u_by"]);
                campaignMode.UTime = Db.ToDateTime(row[@"u_time"]);
            }

            return campaignMode;
        }


        IList<Bank> IPreSalesMasterRepository.GetBankList(int id, int dealerId, int companyId)
        {
            // banks stays null unless rows come back, so this method returns null, not an empty
            // list, when nothing is found, and callers must check for it.
            IList<Bank> banks = null;
          var parameters = new[] 
            {
                new DbParam("@Id", id, SqlDbType.Int),
                new DbParam("@DealerId", dealerId, SqlDbType.Int),
                new DbParam("@CompanyId", companyId, SqlDbType.Int)
            };
           
            // This procedure's columns are PascalCase (Id, CreatedBy, UpdatedTime, and so on),
            // unlike the snake_case columns the other reads expect.
            DataTable dataTable = Db.GetDataTable("[dbo].[usp_mst_bank_list]", parameters);

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                banks = new List<Bank>();
                foreach (DataRow row in dataTable.Rows)
                {
                    // Unlike the Fill helpers, this mapping builds new Dealer and Company objects
                    // itself. It therefore does not depend on the Bank constructor creating them.
                    Bank bank = new Bank()
                    {
                        Id = Db.ToInteger(row["Id"]),                        
                        Code = Db.ToString(row["Code"]),
                        Description = Db.ToString(row["Description"]),
                        Address = Db.ToString(row["Address"]),
                        IFSCCode = Db.ToString(row["IFSCCode"]),
                        MICRCode=Db.ToString(row["MICRCode"]),
                        Dealer = new Dealer()
                        {
                            DealerId = Db.ToInteger(row["DealerId"]),
                            Company=new Company(){CompanyId=Db.ToInteger(row["CompanyId"])}
                        },
                        CBy = Db.ToInteger(row["CreatedBy"]),
                        CTime = Db.ToDateTime(row["CreatedTime"]),
                        IsActive = Db.ToChar(row["IsActive"]),
                        Name = Db.ToString(row["Name"]),
                        RefCode = Db.ToString(row["RefCode"]),
                        ShortName = Db.ToString(row["ShortName"]),
                        UBy = Db.ToInteger(row["UpdatedBy"]),
                        UTime = Db.ToDateTime(row["UpdatedTime"]),
                        DocStatusId = Db.ToInteger(row["DocStatusId"])
                    };
                    banks.Add(bank);
                }
            }
            return banks;
        }

        /// <summary>
        /// Explicit interface implementation that saves a bank. It also sends address, IFSC, MICR
        /// and DocStatusId, and request.Dealer and its Company must be non-null.
        /// </summary>
        int IPreSalesMasterRepository.SaveBank(Bank request)
        {
            
            // CBy is sent as @CreatedBy here, not @CByorUBy as in the other saves, so the
            // parameter names must match this procedure's own signature.
            var parameters = new[] 
            {
                new DbParam("@Id",request.Id,SqlDbType.Int),
                new DbParam("@Code",request.Code,SqlDbType.VarChar),
                new DbParam("@Description",request.Description,SqlDbType.VarChar),
                new DbParam("@Name",request.Name,SqlDbType.VarChar),
                new DbParam("@ShortName",request.ShortName,SqlDbType.VarChar),
                new DbParam("@RefCode",request.RefCode,SqlDbType.VarChar),
                new DbParam("@Address",request.Address,SqlDbType.VarChar),
                new DbParam("@IFSCcode",request.IFSCCode,SqlDbType.VarChar),
                new DbParam("@MICRcode",request.MICRCode,SqlDbType.VarChar),
                new DbParam("@DocStatusId",request.DocStatusId,SqlDbType.Int),
                new DbParam("@DealerId",request.Dealer.DealerId,SqlDbType.Int),
                new DbParam("@CompanyId",request.Dealer.Company.CompanyId,SqlDbType.Int),           
                new DbParam("@CreatedBy",request.CBy,SqlDbType.Int),
                new DbParam("@IsActive",request.IsActive,SqlDbType.VarChar)
            };

            // The int from Db.Insert is returned unchanged, with the same trailing true flag as
            // the other saves.
            return Db.Insert("[dbo].[usp_mst_bank_ins_upd]", parameters, true);
        }
    }
}
