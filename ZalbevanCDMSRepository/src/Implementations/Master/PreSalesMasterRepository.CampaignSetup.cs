/*
 * Moves pre-sales master records (campaign types, follow-up types, influencer classifications,
 * campaign organizers, campaign impact areas and campaign reasons) between business model objects
 * and stored procedures, all through the Db helper. Each save method packs the model into a
 * DbParam array and passes it to a single procedure whose name ends in _ins_upd, then returns the
 * int that Db.Insert yields. Reads use one of three procedure shapes: a single-row get, a plain
 * list, or a paging procedure that returns a page table followed by a count table. Every row read
 * is turned into a model by the private Fill method for that record kind, so each Fill method's
 * column names must match what its procedures return.
 */
#region NameSpaces
using System;
using System.Collections.Generic;
using System.Data;

using Zalbevan.CDMS.Repository.Contracts.Master;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;

#endregion

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository : IPreSalesMasterRepository
    {
        #region Campaign Type

        /// <summary>
        /// To save Campaign Type data
        /// </summary>
        /// <param name="request">Campaign Type Model in input</param>
        /// <returns>Operation status</returns>
        public int SaveCampaignType(CampaignType request)
        {
            // The same CBy value is sent as @CByorUBy whether the record is new or being edited,
            // so callers must put the acting user in CBy even for an update; UBy on the model is
            // never sent. request.Dealer and request.Dealer.Company are dereferenced here, so if
            // either is null a NullReferenceException is thrown before any database call. IsActive
            // is sent as VarChar, and FillCampaignType reads is_active back through Db.ToChar.
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@Id", request.Id, SqlDbType.Int),
                    new DbParam("@Code", request.Code, SqlDbType.VarChar),
                    new DbParam("@Name", request.Name, SqlDbType.VarChar),
                    new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                    new DbParam("@Description",  request.Description, SqlDbType.VarChar),
                    new DbParam("@RefCode",  request.RefCode, SqlDbType.VarChar),
                    new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                    new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                    new DbParam("@CByorUBy", request.CBy, SqlDbType.Int),
                    new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar),
                };
            // The schema-qualified procedure name is passed as written, and the int from Db.Insert
            // is returned unchanged as the operation status.
            return Db.Insert("[dbo].[usp_mst_campaign_type_ins_upd]", inputParameters, true);
        }

        /// <summary>
        /// Function to Fill Campaign Type data
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private CampaignType FillCampaignType(DataRow row)
        {
            // Dealer = { ... } is a nested object initializer, not a new object. It sets
            // properties on the Dealer and Company instances the new CampaignType already holds,
            // so those instances must exist after construction or this line throws. Every column
            // named here must be in the row; a missing one makes the DataRow indexer throw
            // ArgumentException.
            return new CampaignType
            {
                Id = Db.ToInteger(row["mst_campaign_type_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Description = Db.ToString(row["description"]),
                Dealer = { Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }, DealerId = Db.ToInteger(row["adm_dealer_id"]) },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        #endregion

        #region FollowUp Type

        /// <summary>
        /// To Get FollowupType data
        /// </summary>
        /// <param name="dealerId">DealerId in input</param>
        /// <param name="companyId">CompanyId in input</param>
        /// <returns>List of FollowupType.</returns>
        public IList<FollowupType> GetListFollowupType(int dealerId, int companyId)
        {
            // This list procedure takes the adm_-prefixed parameter names. The paging procedures
            // further down take @dealer_id and @company_id instead, so the names cannot be copied
            // between the two kinds of call.
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@adm_company_id", companyId,SqlDbType.Int)
                };
            // lst stays null unless rows come back, which sets this method apart from the paging
            // methods.
            IList<FollowupType> lst = null;
            DataTable dt = Db.GetDataTable("usp_mst_followup_type_list", inputParameters);
            // A null table and a table with zero rows both leave lst null, so callers get null
            // rather than an empty list and must check for it before enumerating.
            if (dt != null && dt.Rows.Count > 0)
            {
                lst = new List<FollowupType>();
                // Rows are mapped in the order the procedure returns them, and no sorting or
                // filtering is done here.
                foreach (DataRow row in dt.Rows)
                {
                    // Each row goes through FillFollowupType, the same mapper used by the
                    // get-by-id and paging methods, so all three return identically shaped
                    // objects.
                    lst.Add(FillFollowupType(row));
                }
            }
            return lst;
        }

        /// <summary>
        /// To Save FollowupType Details
        /// </summary>
        /// <param name="request">FollowupType Model in input</param>
        /// <returns>Operation Status</returns>
        public int SaveFollowupType(FollowupType request)
        {
            // Name is the only string normalized before sending: a null or empty Name becomes
            // string.Empty, so the procedure receives "" for it. Code and ShortName are passed
            // exactly as they are on the model. PurchaseToDay is bound to @PurchaseToday, and the
            // Dealer and Company chain must be non-null, as in SaveCampaignType.
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@Id", request.Id, SqlDbType.Int),
                    new DbParam("@Code", request.Code, SqlDbType.VarChar),
                    new DbParam("@Name", String.IsNullOrEmpty(request.Name) ? string.Empty : request.Name , SqlDbType.VarChar),
                    new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                    new DbParam("@PurchaseFromDay", request.PurchaseFromDay, SqlDbType.Int),
                    new DbParam("@PurchaseToday",  request.PurchaseToDay, SqlDbType.Int),
                    new DbParam("@FollowupFirst",  request.FollowupFirst, SqlDbType.Int),
                    new DbParam("@FollowupNext",  request.FollowupNext, SqlDbType.Int),
                    new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                    new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                    new DbParam("@CByorUBy", request.CBy, SqlDbType.Int),
                    new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar)
                };
            // Returns the Db.Insert result unchanged; the meaning of the int, such as a new id or
            // an affected count, is set by Db.Insert and the procedure.
            return Db.Insert("[dbo].[usp_mst_followup_type_ins_upd]", inputParameters, true);
        }

        /// <summary>
        /// To Get FollowupType by Id
        /// </summary>
        /// <param name="followupTypeId">FollowupTypeId in input</param>
        /// <param name="dealerId">DealerId in input</param>
        /// <param name="companyId">CompanyId in input</param>
        /// <param name="userId">UserId in input</param>
        /// <returns>FollowupType Details.</returns>
        public FollowupType GetFollowupTypeById(int followupTypeId, int dealerId, int companyId, int userId)
        {
            // The lookup is scoped by dealer, company and user as well as the id, so the
            // procedure, not this method, decides whether a matching id outside that scope is
            // returned.
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@mst_followup_type_id", followupTypeId, SqlDbType.Int),
                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                    new DbParam("@adm_user_id", userId, SqlDbType.Int)
                };
            FollowupType outPutFollowupType = null;
            // Db.GetDataRow returns a single row; a null result is treated below as "not found".
            DataRow row = Db.GetDataRow("usp_mst_followup_type_get", inputParameters);
            // No row means the method returns null, so callers must handle a missing record
            // themselves.
            if (row != null)
            {

                outPutFollowupType = FillFollowupType(row);
            }
            return outPutFollowupType;
        }

        /// <summary>
        /// To Get FollowupType List Based on Paging
        /// </summary>
        /// <param name="pageIndex">pageIndex in input</param>
        /// <param name="pageSize">pageSize in input</param>
        /// <param name="filter">Filter in input</param>
        /// <param name="dealerId">DealerId in input</param>
        /// <param name="companyId">CompanyId in input</param>
        /// <param name="userId">UserId in input</param>
        /// <param name="recordsCount">Total record returned</param>
        /// <returns>FollowupType list data.</returns>
        public IList<FollowupType> GetFollowupTypeList(int pageIndex, int pageSize, string filter, int dealerId,
            int companyId, int userId, out int recordsCount)
        {
            // The list is created before the query, so this method always returns a list object,
            // empty when nothing usable comes back, never null.
            IList<FollowupType> followupTypeList = new List<FollowupType>();
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int),
                    new DbParam("@search_string", filter, SqlDbType.VarChar),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_mst_followup_type_list_paging", inputParameters);
            // An out parameter must be assigned on every path, so recordsCount starts at 0 and
            // keeps that value when the data set is null or has fewer than two tables.
            recordsCount = 0;
            // The paging procedure must return at least two tables: Tables[0] holds the rows for
            // the requested page and Tables[1] holds the total. If only one table arrives, none of
            // its rows are read, and the method returns an empty list with a count of 0.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    followupTypeList.Add(FillFollowupType(row));
                }
                // The total comes from the "count" column of the first row of the second table,
                // independently of how many rows the first table has. For example, 10 page rows
                // and a count of 25 give a list of 10 items and recordsCount 25.
                DataRow dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }
            return followupTypeList;
        }

        /// <summary>
        /// To FIll FollowupType Details
        /// </summary>
        /// <param name="row">DataRow to populate</param>
        /// <returns>Model object of FollowupType</returns>
        private FollowupType FillFollowupType(DataRow row)
        {
            // FollowupType maps the purchase day range and the two follow-up intervals through
            // Db.ToInteger. The Dealer and Company initializer writes into existing instances, as
            // in FillCampaignType.
            return new FollowupType
            {
                Id = Db.ToInteger(row["mst_followup_type_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                PurchaseFromDay = Db.ToInteger(row["purchase_from_day"]),
                PurchaseToDay = Db.ToInteger(row["purchase_to_day"]),
                FollowupFirst = Db.ToInteger(row["followup_first"]),
                FollowupNext = Db.ToInteger(row["followup_next"]),
                Dealer = { Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }, DealerId = Db.ToInteger(row["adm_dealer_id"]) },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }
        #endregion

        #region Influencer Classification

        /// <summary>
        /// Pages influencer classifications using the same two-table contract as
        /// GetFollowupTypeList. The result is always a non-null list, and recordsCount is taken
        /// from Tables[1] or left at 0.
        /// </summary>
        public IList<InfluencerClassification> GetInfluencerClassificationList(int pageIndex, int pageSize, string filter,
            int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Created up front so that an empty or short data set still yields an empty list
            // rather than null.
            IList<InfluencerClassification> InfluencerTypeList = new List<InfluencerClassification>();
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int),
                    new DbParam("@search_string", filter, SqlDbType.VarChar),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_mst_influencer_classification_list_paging", inputParameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Page rows are mapped by FillInfluencerType, which is also used by
                    // GetInfluencerClassificationById.
                    InfluencerTypeList.Add(FillInfluencerType(row));
                }
                // As in GetFollowupTypeList, the total is read from the first row of the second
                // table, not from the length of the list.
                DataRow dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }
            return InfluencerTypeList;
        }

        public int SaveInfluencerClassification(InfluencerClassification request)
        {
            DbParam[] inputParameters = new DbParam[]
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
            // The procedure name is held in a local constant and has no schema prefix, unlike the
            // two earlier save calls.
            const string INSERT_UPDATE_PROC = "usp_mst_influencer_classification_ins_upd";
            return Db.Insert(INSERT_UPDATE_PROC, inputParameters, true);
        }
        /// <summary>
        /// Looks up one classification by id within the given dealer, company and user scope, and
        /// returns null when the procedure yields no row.
        /// </summary>
        public InfluencerClassification GetInfluencerClassificationById(int InfluencerId, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@mst_influencer_classification_id", InfluencerId, SqlDbType.Int),
                    new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                    new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                    new DbParam("@adm_user_id", UserId, SqlDbType.Int)
                };
            InfluencerClassification outPutInfluencerClassification = null;
            DataRow row = Db.GetDataRow("usp_mst_influencer_classification_get", inputParameters);
            if (row != null)
            {
                outPutInfluencerClassification = FillInfluencerType(row);
            }
            return outPutInfluencerClassification;
        }

        /// <summary>
        /// Reads the same columns as FillCampaignType except description, which this model does not
        /// receive. Dealer and Company are filled in place and so must already exist on the new
        /// object.
        /// </summary>
        private InfluencerClassification FillInfluencerType(DataRow row)
        {
            return new InfluencerClassification
            {
                Id = Db.ToInteger(row["mst_influencer_classification_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = { Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }, DealerId = Db.ToInteger(row["adm_dealer_id"]) },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        #endregion

        #region Campaign Organizer

        /// <summary>
        /// Pages campaign organizers and follows the shared paging pattern: a list that is never
        /// null, Tables[0] for rows, Tables[1] for the total, and 0 when fewer than two tables
        /// return.
        /// </summary>
        public IList<CampaignOrganizer> GetCampaignOrganizerList(int pageIndex, int pageSize, string filter,
            int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<CampaignOrganizer> lstcampaignOrganizer = new List<CampaignOrganizer>();
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int),
                    new DbParam("@search_string", filter, SqlDbType.VarChar),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int)
                };
            // Only the procedure name differs from the other paging methods; the six parameter
            // names are identical across them.
            DataSet ds = Db.GetDataSet("usp_mst_campaign_organizer_list_paging", inputParameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    lstcampaignOrganizer.Add(FillCampaignOrganizer(row));
                }
                // recordsCount reflects the total reported by the procedure, so it can be larger
                // than lstcampaignOrganizer.Count when more than one page exists.
                DataRow dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }
            return lstcampaignOrganizer;
        }

        /// <summary>
        /// Saves an organizer with the same parameter set as SaveInfluencerClassification.
        /// request.Dealer.Company must be non-null, and CBy is sent as the creating or updating
        /// user.
        /// </summary>
        public int SaveCampaignOrganizer(CampaignOrganizer request)
        {
            DbParam[] inputParameters = new DbParam[]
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
            // Local constant naming the insert-or-update procedure, called without a schema
            // prefix.
            const string INSERT_UPDATE_PROC = "usp_mst_campaign_organizer_ins_upd";
            return Db.Insert(INSERT_UPDATE_PROC, inputParameters, true);
        }
        /// <summary>
        /// Returns the organizer with the given id, scoped by dealer, company and user, or null
        /// when no row comes back.
        /// </summary>
        public CampaignOrganizer GetCampaignOrganizerId(int COrgId, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@mst_campaign_organizer_id", COrgId, SqlDbType.Int),
                    new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                    new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                    new DbParam("@adm_user_id", UserId, SqlDbType.Int)
                };
            CampaignOrganizer outPutCampOrgId = null;
            DataRow row = Db.GetDataRow("usp_mst_campaign_organizer_get", inputParameters);
            if (row != null)
            {
                // The single row is mapped by the same FillCampaignOrganizer used for paging, so
                // both paths return objects with identical fields.
                outPutCampOrgId = FillCampaignOrganizer(row);
            }
                return outPutCampOrgId;
        }
        private CampaignOrganizer FillCampaignOrganizer(DataRow row)
        {
            // The expected columns are the shared set with mst_campaign_organizer_id as the key.
            // Any column missing from the procedure result makes the row indexer throw.
            return new CampaignOrganizer
            {
                Id = Db.ToInteger(row["mst_campaign_organizer_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = { Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }, DealerId = Db.ToInteger(row["adm_dealer_id"]) },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }


        #endregion

        #region Campaign Impact Area

        /// <summary>
        /// Pages campaign impact areas using the two-table paging contract. The list is never null,
        /// and recordsCount is 0 unless a second table is present.
        /// </summary>
        public IList<CampaignImpactArea> GetCampaignImpactAreaList(int pageIndex, int pageSize, string filter,
            int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<CampaignImpactArea> lstcampaignImpactArea = new List<CampaignImpactArea>();
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int),
                    new DbParam("@search_string", filter, SqlDbType.VarChar),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int)
                };
            // The procedure name is passed exactly as written here.
            DataSet ds = Db.GetDataSet("usp_mst_campaign_Impact_area_list_paging", inputParameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    lstcampaignImpactArea.Add(FillCampaignImpactArea(row));
                }
                // The first row of the second table carries the total in its "count" column, for
                // example 3 page rows with a count of 3 when everything fits on one page.
                DataRow dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }
            return lstcampaignImpactArea;

        }

        /// <summary>
        /// Saves an impact area with the same code, name, short name and ref code fields as the
        /// organizer and reason saves. Dealer and Company must be non-null.
        /// </summary>
        public int SaveCampaignImpactArea(CampaignImpactArea request)
        {
            DbParam[] inputParameters = new DbParam[]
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
            // Local constant holding the insert-or-update procedure name for impact areas.
            const string INSERT_UPDATE_PROC = "usp_mst_campaign_impact_area_ins_upd";
            return Db.Insert(INSERT_UPDATE_PROC, inputParameters, true);
        }
        /// <summary>
        /// Fetches one impact area by id within the dealer, company and user scope, and returns
        /// null when nothing matches.
        /// </summary>
        public CampaignImpactArea GetCampaignImpactAreaId(int CImpAreaId, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@mst_campaign_impact_area_id", CImpAreaId, SqlDbType.Int),
                    new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                    new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                    new DbParam("@adm_user_id", UserId, SqlDbType.Int)
                };
            CampaignImpactArea outPutCampImpAreaId = null;
            DataRow row = Db.GetDataRow("usp_mst_campaign_impact_area_get", inputParameters);
            if (row != null)
            {
                outPutCampImpAreaId = FillCampaignImpactArea(row);
            }
            return outPutCampImpAreaId;
        }
        private CampaignImpactArea FillCampaignImpactArea(DataRow row)
        {
            // Keyed on mst_campaign_impact_area_id and otherwise reads the same columns as the
            // organizer and reason mappers. Dealer and Company are filled in place.
            return new CampaignImpactArea
            {
                Id = Db.ToInteger(row["mst_campaign_impact_area_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = { Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }, DealerId = Db.ToInteger(row["adm_dealer_id"]) },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        #endregion

        #region Campaign Reason

        /// <summary>
        /// Pages campaign reasons using the shared two-table contract. The list is always non-null,
        /// and recordsCount falls back to 0.
        /// </summary>
        public IList<CampaignReason> GetCampaignReasonList(int pageIndex, int pageSize, string filter,
            int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<CampaignReason> lstcampaignReason = new List<CampaignReason>();
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int),
                    new DbParam("@search_string", filter, SqlDbType.VarChar),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int)
                };
            // Expects the same result shape as the other paging procedures: page rows first, then
            // the count table.
            DataSet ds = Db.GetDataSet("usp_mst_campaign_reason_list_paging", inputParameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    lstcampaignReason.Add(FillCampaignReason(row));
                }
                // The total again comes from Tables[1], so callers working out the page count
                // should use recordsCount, not the size of the list.
                DataRow dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }
            return lstcampaignReason;
        }

        /// <summary>
        /// Saves a campaign reason with the shared master field set. CBy is used for both creator
        /// and updater, and a null Dealer or Company throws before the database is reached.
        /// </summary>
        public int SaveCampaignReason(CampaignReason request)
        {
            DbParam[] inputParameters = new DbParam[]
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
            // Local constant naming the reason insert-or-update procedure, without a schema
            // prefix.
            const string INSERT_UPDATE_PROC = "usp_mst_campaign_reason_ins_upd";
            return Db.Insert(INSERT_UPDATE_PROC, inputParameters, true);
        }
        /// <summary>
        /// Returns the reason with the given id within the dealer, company and user scope, or null
        /// when the procedure yields no row.
        /// </summary>
        public CampaignReason GetCampaignReasonId(int CReasonId, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] inputParameters = new DbParam[]
                {
                    new DbParam("@mst_campaign_reason_id", CReasonId, SqlDbType.Int),
                    new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                    new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                    new DbParam("@adm_user_id", UserId, SqlDbType.Int)
                };
            CampaignReason outPutCampReasonId = null;
            DataRow row = Db.GetDataRow("usp_mst_campaign_reason_get", inputParameters);
            if (row != null)
            {
                outPutCampReasonId = FillCampaignReason(row);
            }
            return outPutCampReasonId;
        }
        private CampaignReason FillCampaignReason(DataRow row)
        {
            // Keyed on mst_campaign_reason_id. c_time and u_time go through Db.ToDateTime and
            // is_active through Db.ToChar, as in every other mapper here.
            return new CampaignReason
            {
                Id = Db.ToInteger(row["mst_campaign_reason_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = { Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }, DealerId = Db.ToInteger(row["adm_dealer_id"]) },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        #endregion
    }
}
