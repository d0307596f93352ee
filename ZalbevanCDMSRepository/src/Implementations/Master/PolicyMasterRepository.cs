using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

using log4net;

using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    /// <summary>
    /// Repository for the reference lists, each read and written through its own stored procedure.
    /// The reader helpers fill nested Dealer and Company members in place, so the model types must
    /// build those objects in their constructors.
    /// </summary>
    public class PolicyMasterRepository : Contracts.Master.IPolicyMasterRepository
    {
        #region EnquirySourceGroup Methods
        /// <summary>
        /// Returns null, not an empty list, when the procedure yields no rows. The flag is passed
        /// to the procedure as a bit, and its effect on the filter is decided there.
        /// </summary>
        public IList<EnquirySourceGroup> GetEnquirySourceGroupList(int dealerId, int companyId, int userId, bool flag = false)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
            };
            DataTable dt = Db.GetDataTable("usp_mst_enquirysource_group_list", DbParams);
            // Stays null unless at least one row comes back. This null result on empty input is
            // the contract of every non-paged list method in this class.
            IList<EnquirySourceGroup> enquirySourceGroupList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                enquirySourceGroupList = new List<EnquirySourceGroup>();
                foreach (DataRow row in dt.Rows)
                {
                    EnquirySourceGroup enquirySourceGroup = new EnquirySourceGroup();
                    enquirySourceGroup.Id = Db.ToInteger(row["mst_enquirysource_group_id"]);
                    enquirySourceGroup.Code = Db.ToString(row["code"]);
                    enquirySourceGroup.Name = Db.ToString(row["name"]);
                    enquirySourceGroup.ShortName = Db.ToString(row["short_name"]);
                    enquirySourceGroup.RefCode = Db.ToString(row["ref_code"]);
                    // Dealer and Dealer.Company are assumed to be created by the model's
                    // constructor, since they are written through here without being assigned.
                    enquirySourceGroup.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    enquirySourceGroup.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    enquirySourceGroup.CBy = Db.ToInteger(row["c_by"]);
                    enquirySourceGroup.CTime = Db.ToDateTime(row["c_time"]);
                    enquirySourceGroup.IsActive = Db.ToChar(row["is_active"]);
                    enquirySourceGroup.UBy = Db.ToInteger(row["u_by"]);
                    enquirySourceGroup.UTime = Db.ToDateTime(row["u_time"]);
                    enquirySourceGroupList.Add(enquirySourceGroup);
                }
            }
            return enquirySourceGroupList;
        }
        
        /// <summary>
        /// Expects two result sets: the page rows first, then a single row whose "count" column is
        /// the total match count across all pages. If fewer than two tables come back, the method
        /// returns an empty list and recordsCount stays 0.
        /// </summary>
        public IList<EnquirySourceGroup> GetEnquirySourceGroupList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<EnquirySourceGroup> enquirySourceGroupList = new List<EnquirySourceGroup>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@search_string",filter,SqlDbType.VarChar),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_enquirysource_group_list_paging", DbParams);
            // recordsCount is set before the result check because an out parameter must be
            // assigned on every path, including the early empty return.
            recordsCount = 0;
            // The second table must hold at least one row, because Rows[0] is read without
            // checking the row count.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    enquirySourceGroupList.Add(FillEnquirySourceGroup(row));
                }
                // The count row comes from the procedure's second SELECT, not from dt.Rows.Count,
                // which only counts the current page. For example, a page size of 10 can give 10
                // rows here while "count" reports 47.
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return enquirySourceGroupList;
        }

        /// <summary>
        /// The Dealer = { ... } and Company = { ... } forms are nested object initializers. They
        /// set members on instances the constructor already made and create no new ones, so they
        /// fail with a null reference if the model leaves Dealer or Company null.
        /// </summary>
        private EnquirySourceGroup FillEnquirySourceGroup(DataRow row)
        {
            return new EnquirySourceGroup
            {
                Id = Db.ToInteger(row["mst_enquirysource_group_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company =
                        {
                            CompanyId = Db.ToInteger(row["adm_company_id"])
                        },
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Returns null when the procedure yields no row for this id within the given dealer and
        /// company.
        /// </summary>
        public EnquirySourceGroup GetEnquirySourceGroupById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_enquirysource_group_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            EnquirySourceGroup enquirySourceGroup = null;
            DataRow row = Db.GetDataRow("usp_mst_enquirysource_group_get", DbParams);
            if (row != null)
            {
                enquirySourceGroup = new EnquirySourceGroup();
                enquirySourceGroup.Id = Db.ToInteger(row["mst_enquirysource_group_id"]);
                enquirySourceGroup.Code = Db.ToString(row["code"]);
                enquirySourceGroup.Name = Db.ToString(row["name"]);
                enquirySourceGroup.ShortName = Db.ToString(row["short_name"]);
                enquirySourceGroup.RefCode = Db.ToString(row["ref_code"]);
                enquirySourceGroup.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                enquirySourceGroup.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                enquirySourceGroup.CBy = Db.ToInteger(row["c_by"]);
                enquirySourceGroup.CTime = Db.ToDateTime(row["c_time"]);
                enquirySourceGroup.IsActive = Db.ToChar(row["is_active"]);
                enquirySourceGroup.UBy = Db.ToInteger(row["u_by"]);
                enquirySourceGroup.UTime = Db.ToDateTime(row["u_time"]);
            }
            return enquirySourceGroup;
        }

        /// <summary>
        /// A single procedure handles both insert and update, and the id column decides which path
        /// runs. The int result is whatever Db.Insert reports from that procedure. Only the creator
        /// id is sent, so the update stamp columns are left to the procedure.
        /// </summary>
        public int SaveEnquirySourceGroup(EnquirySourceGroup enquirySourceGroup)
        {
            DbParam[] DbParams = {
                new DbParam("@mst_enquirysource_group_id",enquirySourceGroup.Id,SqlDbType.Int),
                new DbParam("@code",enquirySourceGroup.Code,SqlDbType.VarChar),
                new DbParam("@name",enquirySourceGroup.Name,SqlDbType.VarChar),
                new DbParam("@short_name",enquirySourceGroup.ShortName,SqlDbType.VarChar),
                new DbParam("@ref_code",enquirySourceGroup.RefCode,SqlDbType.VarChar),
                new DbParam("@adm_dealer_id",enquirySourceGroup.Dealer.DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",enquirySourceGroup.Dealer.Company.CompanyId,SqlDbType.Int),
                new DbParam("@c_by",enquirySourceGroup.CBy,SqlDbType.Int),
                new DbParam("@is_active",enquirySourceGroup.IsActive,SqlDbType.Char)
            };
            return Db.Insert("usp_mst_enquirysource_group_ins_upd", DbParams, true);
        }
        #endregion EnquirySourceGroup Methods

        #region EnquirySource Methods
        /// <summary>
        /// Returns null when no row matches. GroupId links the source to its enquiry source group.
        /// </summary>
        public EnquirySource GetEnquirySourceById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_enquirysource_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            EnquirySource enquirySource = null;
            DataRow row = Db.GetDataRow("usp_mst_enquirysource_get", DbParams);
            if (row != null)
            {
                enquirySource = new EnquirySource();
                enquirySource.Id = Db.ToInteger(row["mst_enquirysource_id"]);
                enquirySource.GroupId = Db.ToInteger(row["mst_enquirysource_group_id"]);
                enquirySource.Code = Db.ToString(row["code"]);
                enquirySource.Name = Db.ToString(row["name"]);
                enquirySource.ShortName = Db.ToString(row["short_name"]);
                enquirySource.RefCode = Db.ToString(row["ref_code"]);
                enquirySource.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                enquirySource.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                enquirySource.CBy = Db.ToInteger(row["c_by"]);
                enquirySource.CTime = Db.ToDateTime(row["c_time"]);
                enquirySource.IsActive = Db.ToChar(row["is_active"]);
                enquirySource.UBy = Db.ToInteger(row["u_by"]);
                enquirySource.UTime = Db.ToDateTime(row["u_time"]);
            }
            return enquirySource;
        }

        /// <summary>
        /// Paged list of sources filtered by group id. The two-table contract matches the group
        /// paging method, and "count" is the total number of matches, not the page length.
        /// </summary>
        public IList<EnquirySource> GetEnquirySourceList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<EnquirySource> enquirySourceList = new List<EnquirySource>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@group",group,SqlDbType.VarChar),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_enquirysource_list_paging", DbParams);
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    enquirySourceList.Add(FillEnquirySource(row));
                }
                // Requires at least one row in the second table, the same rule as the other paged
                // readers.
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return enquirySourceList;
        }

        /// <summary>
        /// Maps one paged row, with the same column set as GetEnquirySourceById so both paths give
        /// identical objects.
        /// </summary>
        private EnquirySource FillEnquirySource(DataRow row)
        {
            return new EnquirySource
            {
                Id = Db.ToInteger(row["mst_enquirysource_id"]),
                GroupId = Db.ToInteger(row["mst_enquirysource_group_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company =
                        {
                            CompanyId = Db.ToInteger(row["adm_company_id"])
                        },
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Lists the sources of one group. Returns null when there are none.
        /// </summary>
        public IList<EnquirySource> GetEnquirySourceList(int dealerId, int companyId, int groupId, int userId, bool flag = false)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@mst_enquirysource_group_id",groupId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
            };
            DataTable dt = Db.GetDataTable("usp_mst_enquirysource_list", DbParams);
            IList<EnquirySource> enquirySourceList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                enquirySourceList = new List<EnquirySource>();
                foreach (DataRow row in dt.Rows)
                {
                    EnquirySource enquirySource = new EnquirySource();
                    enquirySource.Id = Db.ToInteger(row["mst_enquirysource_id"]);
                    enquirySource.GroupId = Db.ToInteger(row["mst_enquirysource_group_id"]);
                    enquirySource.Code = Db.ToString(row["code"]);
                    enquirySource.Name = Db.ToString(row["name"]);
                    enquirySource.ShortName = Db.ToString(row["short_name"]);
                    enquirySource.RefCode = Db.ToString(row["ref_code"]);
                    enquirySource.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    enquirySource.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    enquirySource.CBy = Db.ToInteger(row["c_by"]);
                    enquirySource.CTime = Db.ToDateTime(row["c_time"]);
                    enquirySource.IsActive = Db.ToChar(row["is_active"]);
                    enquirySource.UBy = Db.ToInteger(row["u_by"]);
                    enquirySource.UTime = Db.ToDateTime(row["u_time"]);
                    enquirySourceList.Add(enquirySource);
                }
            }
            return enquirySourceList;
        }

        /// <summary>
        /// The GroupId sent here ties the saved source to its group, so it must refer to an
        /// existing enquiry source group.
        /// </summary>
        public int SaveEnquirySource(EnquirySource enquirySource)
        {
            DbParam[] DbParams = {
                new DbParam("@mst_enquirysource_id",enquirySource.Id,SqlDbType.Int),
                new DbParam("@mst_enquirysource_group_id",enquirySource.GroupId,SqlDbType.Int),
                new DbParam("@code",enquirySource.Code,SqlDbType.VarChar),
                new DbParam("@name",enquirySource.Name,SqlDbType.VarChar),
                new DbParam("@short_name",enquirySource.ShortName,SqlDbType.VarChar),
                new DbParam("@ref_code",enquirySource.RefCode,SqlDbType.VarChar),
                new DbParam("@adm_dealer_id",enquirySource.Dealer.DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",enquirySource.Dealer.Company.CompanyId,SqlDbType.Int),
                new DbParam("@c_by",enquirySource.CBy,SqlDbType.Int),
                new DbParam("@is_active",enquirySource.IsActive,SqlDbType.Char)
            };
            return Db.Insert("usp_mst_enquirysource_ins_upd", DbParams, true);
        }
        #endregion EnquirySource Methods

        #region WinLooseReasonGroup Methods

        /// <summary>
        /// Group rows carry an extra combo1 column, read as a string. Returns null when there are
        /// no rows.
        /// </summary>
        public IList<WinLooseReasonGroup> GetWinLooseReasonGroupList(int dealerId, int companyId, int userId, bool flag = false)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
            };
            DataTable dt = Db.GetDataTable("usp_mst_winloosereason_group_list", DbParams);
            IList<WinLooseReasonGroup> winLooseReasonGroupList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                winLooseReasonGroupList = new List<WinLooseReasonGroup>();
                foreach (DataRow row in dt.Rows)
                {
                    WinLooseReasonGroup winLooseReasonGroup = new WinLooseReasonGroup();
                    winLooseReasonGroup.Id = Db.ToInteger(row["mst_winloosereason_group_id"]);
                    winLooseReasonGroup.Code = Db.ToString(row["code"]);
                    winLooseReasonGroup.Name = Db.ToString(row["name"]);
                    winLooseReasonGroup.ShortName = Db.ToString(row["short_name"]);
                    winLooseReasonGroup.RefCode = Db.ToString(row["ref_code"]);
                    winLooseReasonGroup.Combo1 = Db.ToString(row["combo1"]);
                    winLooseReasonGroup.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    winLooseReasonGroup.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    winLooseReasonGroup.CBy = Db.ToInteger(row["c_by"]);
                    winLooseReasonGroup.CTime = Db.ToDateTime(row["c_time"]);
                    winLooseReasonGroup.IsActive = Db.ToChar(row["is_active"]);
                    winLooseReasonGroup.UBy = Db.ToInteger(row["u_by"]);
                    winLooseReasonGroup.UTime = Db.ToDateTime(row["u_time"]);
                    winLooseReasonGroupList.Add(winLooseReasonGroup);
                }
            }
            return winLooseReasonGroupList;
        }

        /// <summary>
        /// Paged list of groups, with the group filter passed as an int. Returns an empty list with
        /// a count of 0 when fewer than two result sets come back.
        /// </summary>
        public IList<WinLooseReasonGroup> GetWinLooseReasonGroupList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<WinLooseReasonGroup> winLooseReasonGroupList = new List<WinLooseReasonGroup>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@group",group,SqlDbType.Int),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_winloosereason_group_list_paging", DbParams);
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    winLooseReasonGroupList.Add(FillWinLooseReasonGroup(row));
                }
                // The total-count row is read without checking the row count, so the procedure
                // must always return it.
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return winLooseReasonGroupList;
        }

        /// <summary>
        /// Maps one row including Combo1. Changing the column list here also requires the same
        /// change in the list and by-id readers, because each has its own copy of the mapping.
        /// </summary>
        private WinLooseReasonGroup FillWinLooseReasonGroup(DataRow row)
        {
            return new WinLooseReasonGroup
            {
                Id = Db.ToInteger(row["mst_winloosereason_group_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Combo1 = Db.ToString(row["combo1"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    }
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Returns null when no group matches the id within the dealer and company.
        /// </summary>
        public WinLooseReasonGroup GetWinLooseReasonGroupById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_winloosereason_group_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            WinLooseReasonGroup winLooseReasonGroup = null;
            DataRow row = Db.GetDataRow("usp_mst_winloosereason_group_get", DbParams);
            if (row != null)
            {
                winLooseReasonGroup = new WinLooseReasonGroup();
                winLooseReasonGroup.Id = Db.ToInteger(row["mst_winloosereason_group_id"]);
                winLooseReasonGroup.Code = Db.ToString(row["code"]);
                winLooseReasonGroup.Name = Db.ToString(row["name"]);
                winLooseReasonGroup.ShortName = Db.ToString(row["short_name"]);
                winLooseReasonGroup.RefCode = Db.ToString(row["ref_code"]);
                winLooseReasonGroup.Combo1 = Db.ToString(row["combo1"]);
                winLooseReasonGroup.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                winLooseReasonGroup.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                winLooseReasonGroup.CBy = Db.ToInteger(row["c_by"]);
                winLooseReasonGroup.CTime = Db.ToDateTime(row["c_time"]);
                winLooseReasonGroup.IsActive = Db.ToChar(row["is_active"]);
                winLooseReasonGroup.UBy = Db.ToInteger(row["u_by"]);
                winLooseReasonGroup.UTime = Db.ToDateTime(row["u_time"]);
            }
            return winLooseReasonGroup;
        }

        /// <summary>
        /// Insert or update in one procedure, decided by Id. Combo1 is sent as text.
        /// </summary>
        public int SaveWinLooseReasonGroup(WinLooseReasonGroup winLooseReasonGroup)
        {
            DbParam[] DbParams = {
                new DbParam("@mst_winloosereason_group_id",winLooseReasonGroup.Id,SqlDbType.Int),
                new DbParam("@code",winLooseReasonGroup.Code,SqlDbType.VarChar),
                new DbParam("@name",winLooseReasonGroup.Name,SqlDbType.VarChar),
                new DbParam("@short_name",winLooseReasonGroup.ShortName,SqlDbType.VarChar),
                new DbParam("@ref_code",winLooseReasonGroup.RefCode,SqlDbType.VarChar),
                new DbParam("@combo1",winLooseReasonGroup.Combo1,SqlDbType.VarChar),
                new DbParam("@adm_dealer_id",winLooseReasonGroup.Dealer.DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",winLooseReasonGroup.Dealer.Company.CompanyId,SqlDbType.Int),
                new DbParam("@c_by",winLooseReasonGroup.CBy,SqlDbType.Int),
                new DbParam("@is_active",winLooseReasonGroup.IsActive,SqlDbType.Char)
            };
            return Db.Insert("usp_mst_winloosereason_group_ins_upd", DbParams, true);
        }
        #endregion WinLooseReasonGroup Methods

        #region WinLooseReason Methods
        /// <summary>
        /// Reasons carry free-form extension columns (check1, string1, string2, number1, number2),
        /// all read as strings even where the names suggest numbers.
        /// </summary>
        public WinLooseReason GetWinLooseReasonById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_winloosereason_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            WinLooseReason winLooseReason = null;
            DataRow row = Db.GetDataRow("usp_mst_winloosereason_get", DbParams);
            if (row != null)
            {
                winLooseReason = new WinLooseReason();
                winLooseReason.Id = Db.ToInteger(row["mst_winloosereason_id"]);
                winLooseReason.GroupId = Db.ToInteger(row["mst_winloosereason_group_id"]);
                winLooseReason.Code = Db.ToString(row["code"]);
                winLooseReason.Name = Db.ToString(row["name"]);
                winLooseReason.ShortName = Db.ToString(row["short_name"]);
                winLooseReason.RefCode = Db.ToString(row["ref_code"]);
                winLooseReason.Check1 = Db.ToString(row["check1"]);
                winLooseReason.String1 = Db.ToString(row["string1"]);
                winLooseReason.String2 = Db.ToString(row["string2"]);
                // Number1 and Number2 are kept as strings, so a non-numeric value from the
                // database passes through unchanged.
                winLooseReason.Number1 = Db.ToString(row["number1"]);
                winLooseReason.Number2 = Db.ToString(row["number2"]);
                winLooseReason.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                winLooseReason.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                winLooseReason.CBy = Db.ToInteger(row["c_by"]);
                winLooseReason.CTime = Db.ToDateTime(row["c_time"]);
                winLooseReason.IsActive = Db.ToChar(row["is_active"]);
                winLooseReason.UBy = Db.ToInteger(row["u_by"]);
                winLooseReason.UTime = Db.ToDateTime(row["u_time"]);
            }
            return winLooseReason;
        }

        /// <summary>
        /// Paged list filtered by reason group. The second result set must supply the "count" row.
        /// </summary>
        public IList<WinLooseReason> GetWinLooseReasonList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<WinLooseReason> winLooseReasonList = new List<WinLooseReason>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@group",group,SqlDbType.Int),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_winloosereason_list_paging", DbParams);
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    winLooseReasonList.Add(FillWinLooseReason(row));
                }
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return winLooseReasonList;
        }

        /// <summary>
        /// Must read the same columns as GetWinLooseReasonById, including the string and number
        /// extension columns, or paged items will lack those values.
        /// </summary>
        private WinLooseReason FillWinLooseReason(DataRow row)
        {
            return new WinLooseReason
            {
                Id = Db.ToInteger(row["mst_winloosereason_id"]),
                GroupId = Db.ToInteger(row["mst_winloosereason_group_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Check1 = Db.ToString(row["check1"]),
                Dealer =
                {
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    },
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                String1 = Db.ToString(row["string1"]),
                String2 = Db.ToString(row["string2"]),
                Number1 = Db.ToString(row["number1"]),
                Number2 = Db.ToString(row["number2"])
            };
        }

        /// <summary>
        /// Lists the reasons within one group. Returns null when the group has none.
        /// </summary>
        public IList<WinLooseReason> GetWinLooseReasonList(int dealerId, int companyId, int groupId, int userId, bool flag = false)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@mst_winloosereason_group_id",groupId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
            };
            DataTable dt = Db.GetDataTable("usp_mst_winloosereason_list", DbParams);
            IList<WinLooseReason> winLooseReasonList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                winLooseReasonList = new List<WinLooseReason>();
                foreach (DataRow row in dt.Rows)
                {
                    WinLooseReason winLooseReason = new WinLooseReason();
                    winLooseReason.Id = Db.ToInteger(row["mst_winloosereason_id"]);
                    winLooseReason.GroupId = Db.ToInteger(row["mst_winloosereason_group_id"]);
                    winLooseReason.Code = Db.ToString(row["code"]);
                    winLooseReason.Name = Db.ToString(row["name"]);
                    winLooseReason.ShortName = Db.ToString(row["short_name"]);
                    winLooseReason.RefCode = Db.ToString(row["ref_code"]);
                    winLooseReason.Check1 = Db.ToString(row["check1"]);
                    winLooseReason.String1 = Db.ToString(row["string1"]);
                    winLooseReason.String2 = Db.ToString(row["string2"]);
                    winLooseReason.Number1 = Db.ToString(row["number1"]);
                    winLooseReason.Number2 = Db.ToString(row["number2"]);
                    winLooseReason.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    winLooseReason.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    winLooseReason.CBy = Db.ToInteger(row["c_by"]);
                    winLooseReason.CTime = Db.ToDateTime(row["c_time"]);
                    winLooseReason.IsActive = Db.ToChar(row["is_active"]);
                    winLooseReason.UBy = Db.ToInteger(row["u_by"]);
                    winLooseReason.UTime = Db.ToDateTime(row["u_time"]);
                    winLooseReasonList.Add(winLooseReason);
                }
            }
            return winLooseReasonList;
        }

        /// <summary>
        /// The extension values are all sent as VarChar. Any numeric check on Number1 or Number2 is
        /// left to the procedure.
        /// </summary>
        public int SaveWinLooseReason(WinLooseReason winLooseReason)
        {
            DbParam[] DbParams = {
                new DbParam("@mst_winloosereason_id",winLooseReason.Id,SqlDbType.Int),
                new DbParam("@mst_winloosereason_group_id",winLooseReason.GroupId,SqlDbType.Int),
                new DbParam("@code",winLooseReason.Code,SqlDbType.VarChar),
                new DbParam("@name",winLooseReason.Name,SqlDbType.VarChar),
                new DbParam("@short_name",winLooseReason.ShortName,SqlDbType.VarChar),
                new DbParam("@ref_code",winLooseReason.RefCode,SqlDbType.VarChar),
                new DbParam("@check1",winLooseReason.Check1,SqlDbType.VarChar),
                new DbParam("@string1",winLooseReason.String1,SqlDbType.VarChar),
                new DbParam("@string2",winLooseReason.String2,SqlDbType.VarChar),
                new DbParam("@number1",winLooseReason.Number1,SqlDbType.VarChar),
                new DbParam("@number2",winLooseReason.Number2,SqlDbType.VarChar),
                new DbParam("@adm_dealer_id",winLooseReason.Dealer.DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",winLooseReason.Dealer.Company.CompanyId,SqlDbType.Int),
                new DbParam("@c_by",winLooseReason.CBy,SqlDbType.Int),
                new DbParam("@is_active",winLooseReason.IsActive,SqlDbType.Char)
            };
            return Db.Insert("usp_mst_winloosereason_ins_upd", DbParams, true);
        }
        #endregion WinLooseReason Methods

        #region HouseType Methods
        /// <summary>
        /// Returns null when no house type matches. Combo1 is read as text.
        /// </summary>
        public HouseType GetHouseTypeById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_housetype_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            HouseType houseType = null;
            DataRow row = Db.GetDataRow("usp_mst_housetype_get", DbParams);
            if (row != null)
            {
                houseType = new HouseType();
                houseType.Id = Db.ToInteger(row["mst_housetype_id"]);
                houseType.Code = Db.ToString(row["code"]);
                houseType.Name = Db.ToString(row["name"]);
                houseType.ShortName = Db.ToString(row["short_name"]);
                houseType.RefCode = Db.ToString(row["ref_code"]);
                houseType.Combo1 = Db.ToString(row["combo1"]);
                houseType.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                houseType.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                houseType.CBy = Db.ToInteger(row["c_by"]);
                houseType.CTime = Db.ToDateTime(row["c_time"]);
                houseType.IsActive = Db.ToChar(row["is_active"]);
                houseType.UBy = Db.ToInteger(row["u_by"]);
                houseType.UTime = Db.ToDateTime(row["u_time"]);
            }
            return houseType;
        }

        /// <summary>
        /// Paged search by free-text filter. The filter is sent as VarChar, and its null handling
        /// is decided by the procedure.
        /// </summary>
        public IList<HouseType> GetHouseTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<HouseType> houseTypeList = new List<HouseType>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@search_string",filter,SqlDbType.VarChar),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_housetype_list_paging", DbParams);
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    houseTypeList.Add(FillHouseType(row));
                }
                // The second result set must hold at least one row, whose "count" column is the
                // total number of matches.
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return houseTypeList;
        }

        /// <summary>
        /// Mirrors the by-id mapping, including Combo1.
        /// </summary>
        private HouseType FillHouseType(DataRow row)
        {
            return new HouseType
            {
                Id = Db.ToInteger(row["mst_housetype_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Combo1 = Db.ToString(row["combo1"]),
                Dealer =
                {
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    },
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Returns null when there are no rows.
        /// </summary>
        public IList<HouseType> GetHouseTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
            };
            DataTable dt = Db.GetDataTable("usp_mst_housetype_list", DbParams);
            IList<HouseType> houseTypeList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                houseTypeList = new List<HouseType>();
                foreach (DataRow row in dt.Rows)
                {
                    HouseType houseType = new HouseType();
                    houseType.Id = Db.ToInteger(row["mst_housetype_id"]);
                    houseType.Code = Db.ToString(row["code"]);
                    houseType.Name = Db.ToString(row["name"]);
                    houseType.ShortName = Db.ToString(row["short_name"]);
                    houseType.RefCode = Db.ToString(row["ref_code"]);
                    houseType.Combo1 = Db.ToString(row["combo1"]);
                    houseType.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    houseType.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    houseType.CBy = Db.ToInteger(row["c_by"]);
                    houseType.CTime = Db.ToDateTime(row["c_time"]);
                    houseType.IsActive = Db.ToChar(row["is_active"]);
                    houseType.UBy = Db.ToInteger(row["u_by"]);
                    houseType.UTime = Db.ToDateTime(row["u_time"]);
                    houseTypeList.Add(houseType);
                }
            }
            return houseTypeList;
        }

        /// <summary>
        /// Insert or update in one call, decided by Id.
        /// </summary>
        public int SaveHouseType(HouseType houseType)
        {
            DbParam[] DbParams = {
                new DbParam("@mst_housetype_id",houseType.Id,SqlDbType.Int),
                new DbParam("@code",houseType.Code,SqlDbType.VarChar),
                new DbParam("@name",houseType.Name,SqlDbType.VarChar),
                new DbParam("@short_name",houseType.ShortName,SqlDbType.VarChar),
                new DbParam("@ref_code",houseType.RefCode,SqlDbType.VarChar),
                new DbParam("@combo1",houseType.Combo1,SqlDbType.VarChar),
                new DbParam("@adm_dealer_id",houseType.Dealer.DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",houseType.Dealer.Company.CompanyId,SqlDbType.Int),
                new DbParam("@c_by",houseType.CBy,SqlDbType.Int),
                new DbParam("@is_active",houseType.IsActive,SqlDbType.Char)
            };
            return Db.Insert("usp_mst_housetype_ins_upd", DbParams, true);
        }
        #endregion HouseType Methods

        #region Education Methods
        /// <summary>
        /// Returns null when no education level matches the id within the dealer and company.
        /// </summary>
        public Education GetEducationById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_education_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            Education education = null;
            DataRow row = Db.GetDataRow("usp_mst_education_get", DbParams);
            if (row != null)
            {
                education = new Education();
                education.Id = Db.ToInteger(row["mst_education_id"]);
                education.Code = Db.ToString(row["code"]);
                education.Name = Db.ToString(row["name"]);
                education.ShortName = Db.ToString(row["short_name"]);
                education.RefCode = Db.ToString(row["ref_code"]);
                education.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                education.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                education.CBy = Db.ToInteger(row["c_by"]);
                education.CTime = Db.ToDateTime(row["c_time"]);
                education.IsActive = Db.ToChar(row["is_active"]);
                education.UBy = Db.ToInteger(row["u_by"]);
                education.UTime = Db.ToDateTime(row["u_time"]);
            }
            return education;
        }

        /// <summary>
        /// Returns null, not an empty list, when there are no rows.
        /// </summary>
        public IList<Education> GetEducationList(int dealerId, int companyId, int userId, bool flag = false)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
            };
            DataTable dt = Db.GetDataTable("usp_mst_education_list", DbParams);
            IList<Education> educationList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                educationList = new List<Education>();
                foreach (DataRow row in dt.Rows)
                {
                    Education education = new Education();
                    education.Id = Db.ToInteger(row["mst_education_id"]);
                    education.Code = Db.ToString(row["code"]);
                    education.Name = Db.ToString(row["name"]);
                    education.ShortName = Db.ToString(row["short_name"]);
                    education.RefCode = Db.ToString(row["ref_code"]);
                    education.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    education.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    education.CBy = Db.ToInteger(row["c_by"]);
                    education.CTime = Db.ToDateTime(row["c_time"]);
                    education.IsActive = Db.ToChar(row["is_active"]);
                    education.UBy = Db.ToInteger(row["u_by"]);
                    education.UTime = Db.ToDateTime(row["u_time"]);
                    educationList.Add(education);
                }
            }
            return educationList;
        }

        /// <summary>
        /// Paged search. An empty list with a count of 0 is returned when fewer than two result
        /// sets come back.
        /// </summary>
        public IList<Education> GetEducationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Education> educationList = new List<Education>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@search_string",filter,SqlDbType.VarChar),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_education_list_paging", DbParams);
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    educationList.Add(FillEducation(row));
                }
                // Rows[0] assumes the count table is never empty.
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return educationList;
        }

        private Education FillEducation(DataRow row)
        {
            return new Education
            {
                Id = Db.ToInteger(row["mst_education_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    },
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Insert or update in one call, decided by Id.
        /// </summary>
        public int SaveEducation(Education education)
        {
            DbParam[] DbParams = {
                new DbParam("@mst_education_id",education.Id,SqlDbType.Int),
                new DbParam("@code",education.Code,SqlDbType.VarChar),
                new DbParam("@name",education.Name,SqlDbType.VarChar),
                new DbParam("@short_name",education.ShortName,SqlDbType.VarChar),
                new DbParam("@ref_code",education.RefCode,SqlDbType.VarChar),
                new DbParam("@adm_dealer_id",education.Dealer.DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",education.Dealer.Company.CompanyId,SqlDbType.Int),
                new DbParam("@c_by",education.CBy,SqlDbType.Int),
                new DbParam("@is_active",education.IsActive,SqlDbType.Char)
            };
            return Db.Insert("usp_mst_education_ins_upd", DbParams, true);
        }
        #endregion Education Methods

        #region SoilType Methods
        /// <summary>
        /// Returns null when no soil type matches.
        /// </summary>
        public SoilType GetSoilTypeById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_soiltype_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            SoilType soilType = null;
            DataRow row = Db.GetDataRow("usp_mst_soiltype_get", DbParams);
            if (row != null)
            {
                soilType = new SoilType();
                soilType.Id = Db.ToInteger(row["mst_soiltype_id"]);
                soilType.Code = Db.ToString(row["code"]);
                soilType.Name = Db.ToString(row["name"]);
                soilType.ShortName = Db.ToString(row["short_name"]);
                soilType.RefCode = Db.ToString(row["ref_code"]);
                soilType.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                soilType.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                soilType.CBy = Db.ToInteger(row["c_by"]);
                soilType.CTime = Db.ToDateTime(row["c_time"]);
                soilType.IsActive = Db.ToChar(row["is_active"]);
                soilType.UBy = Db.ToInteger(row["u_by"]);
                soilType.UTime = Db.ToDateTime(row["u_time"]);
            }
            return soilType;
        }

        /// <summary>
        /// Paged search over soil types, with the same two-table contract as the other paged
        /// readers.
        /// </summary>
        public IList<SoilType> GetSoilTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<SoilType> soilTypeList = new List<SoilType>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@search_string",filter,SqlDbType.VarChar),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_soiltype_list_paging", DbParams);
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    soilTypeList.Add(FillSoilType(row));
                }
                // The procedure must always return the count row, since Rows[0] is read unguarded.
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return soilTypeList;
        }

        private SoilType FillSoilType(DataRow row)
        {
            return new SoilType
            {
                Id = Db.ToInteger(row["mst_soiltype_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    },
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Returns null when there are no rows.
        /// </summary>
        public IList<SoilType> GetSoilTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
            };
            DataTable dt = Db.GetDataTable("usp_mst_soiltype_list", DbParams);
            IList<SoilType> soilTypeList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                soilTypeList = new List<SoilType>();
                foreach (DataRow row in dt.Rows)
                {
                    SoilType soilType = new SoilType();
                    soilType.Id = Db.ToInteger(row["mst_soiltype_id"]);
                    soilType.Code = Db.ToString(row["code"]);
                    soilType.Name = Db.ToString(row["name"]);
                    soilType.ShortName = Db.ToString(row["short_name"]);
                    soilType.RefCode = Db.ToString(row["ref_code"]);
                    soilType.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    soilType.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    soilType.CBy = Db.ToInteger(row["c_by"]);
                    soilType.CTime = Db.ToDateTime(row["c_time"]);
                    soilType.IsActive = Db.ToChar(row["is_active"]);
                    soilType.UBy = Db.ToInteger(row["u_by"]);
                    soilType.UTime = Db.ToDateTime(row["u_time"]);
                    soilTypeList.Add(soilType);
                }
            }
            return soilTypeList;
        }

        /// <summary>
        /// Insert or update in one call, decided by Id.
        /// </summary>
        public int SaveSoilType(SoilType soilType)
        {
            DbParam[] DbParams = {
                new DbParam("@mst_soiltype_id",soilType.Id,SqlDbType.Int),
                new DbParam("@code",soilType.Code,SqlDbType.VarChar),
                new DbParam("@name",soilType.Name,SqlDbType.VarChar),
                new DbParam("@short_name",soilType.ShortName,SqlDbType.VarChar),
                new DbParam("@ref_code",soilType.RefCode,SqlDbType.VarChar),
                new DbParam("@adm_dealer_id",soilType.Dealer.DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",soilType.Dealer.Company.CompanyId,SqlDbType.Int),
                new DbParam("@c_by",soilType.CBy,SqlDbType.Int),
                new DbParam("@is_active",soilType.IsActive,SqlDbType.Char)
            };
            return Db.Insert("usp_mst_soiltype_ins_upd", DbParams, true);
        }
        #endregion SoilType Methods

        #region CustExpectation Methods
        /// <summary>
        /// The procedure and column names use "customerexpectation" while the model is
        /// CustExpectation. Returns null when no row matches.
        /// </summary>
        public CustExpectation GetCustExpectationById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_customerexpectation_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            CustExpectation custExpectation = null;
            DataRow row = Db.GetDataRow("usp_mst_customerexpectation_get", DbParams);
            if (row != null)
            {
                custExpectation = new CustExpectation();
                custExpectation.Id = Db.ToInteger(row["mst_customerexpectation_id"]);
                custExpectation.Code = Db.ToString(row["code"]);
                custExpectation.Name = Db.ToString(row["name"]);
                custExpectation.ShortName = Db.ToString(row["short_name"]);
                custExpectation.RefCode = Db.ToString(row["ref_code"]);
                custExpectation.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                custExpectation.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                custExpectation.CBy = Db.ToInteger(row["c_by"]);
                custExpectation.CTime = Db.ToDateTime(row["c_time"]);
                custExpectation.IsActive = Db.ToChar(row["is_active"]);
                custExpectation.UBy = Db.ToInteger(row["u_by"]);
                custExpectation.UTime = Db.ToDateTime(row["u_time"]);
            }
            return custExpectation;
        }

        /// <summary>
        /// Paged search. "count" in the second table is the total number of matches.
        /// </summary>
        public IList<CustExpectation> GetCustExpectationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<CustExpectation> custExpectationList = new List<CustExpectation>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@search_string",filter,SqlDbType.VarChar),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_customerexpectation_list_paging", DbParams);
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    custExpectationList.Add(FillCustExpectation(row));
                }
                // Requires a non-empty second result set.
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return custExpectationList;
        }

        private CustExpectation FillCustExpectation(DataRow row)
        {
            return new CustExpectation
            {
                Id = Db.ToInteger(row["mst_customerexpectation_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    },
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Returns null when there are no rows.
        /// </summary>
        public IList<CustExpectation> GetCustExpectationList(int dealerId, int companyId, int userId, bool flag = false)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
            };
            DataTable dt = Db.GetDataTable("usp_mst_customerexpectation_list", DbParams);
            IList<CustExpectation> custExpectationList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                custExpectationList = new List<CustExpectation>();
                foreach (DataRow row in dt.Rows)
                {
                    CustExpectation custExpectation = new CustExpectation();
                    custExpectation.Id = Db.ToInteger(row["mst_customerexpectation_id"]);
                    custExpectation.Code = Db.ToString(row["code"]);
                    custExpectation.Name = Db.ToString(row["name"]);
                    custExpectation.ShortName = Db.ToString(row["short_name"]);
                    custExpectation.RefCode = Db.ToString(row["ref_code"]);
                    custExpectation.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    custExpectation.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    custExpectation.CBy = Db.ToInteger(row["c_by"]);
                    custExpectation.CTime = Db.ToDateTime(row["c_time"]);
                    custExpectation.IsActive = Db.ToChar(row["is_active"]);
                    custExpectation.UBy = Db.ToInteger(row["u_by"]);
                    custExpectation.UTime = Db.ToDateTime(row["u_time"]);
                    custExpectationList.Add(custExpectation);
                }
            }
            return custExpectationList;
        }

        /// <summary>
        /// Insert or update in one call, decided by Id.
        /// </summary>
        public int SaveCustExpectation(CustExpectation custExpectation)
        {
            DbParam[] DbParams = {
                new DbParam("@mst_customerexpectation_id",custExpectation.Id,SqlDbType.Int),
                new DbParam("@code",custExpectation.Code,SqlDbType.VarChar),
                new DbParam("@name",custExpectation.Name,SqlDbType.VarChar),
                new DbParam("@short_name",custExpectation.ShortName,SqlDbType.VarChar),
                new DbParam("@ref_code",custExpectation.RefCode,SqlDbType.VarChar),
                new DbParam("@adm_dealer_id",custExpectation.Dealer.DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",custExpectation.Dealer.Company.CompanyId,SqlDbType.Int),
                new DbParam("@c_by",custExpectation.CBy,SqlDbType.Int),
                new DbParam("@is_active",custExpectation.IsActive,SqlDbType.Char)
            };
            return Db.Insert("usp_mst_customerexpectation_ins_upd", DbParams, true);
        }
        #endregion CustExpectation Methods

        #region FirmType Methods
        /// <summary>
        /// date1 and date2 are read as strings, not DateTime, so their text form is whatever
        /// Db.ToString produces from the database value.
        /// </summary>
        public FirmType GetFirmTypeById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_firmtype_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            FirmType firmType = null;
            DataRow row = Db.GetDataRow("usp_mst_firmtype_get", DbParams);
            if (row != null)
            {
                firmType = new FirmType();
                firmType.Id = Db.ToInteger(row["mst_firmtype_id"]);
                firmType.Code = Db.ToString(row["code"]);
                firmType.Name = Db.ToString(row["name"]);
                firmType.ShortName = Db.ToString(row["short_name"]);
                firmType.RefCode = Db.ToString(row["ref_code"]);
                firmType.Date1 = Db.ToString(row["date1"]);
                firmType.Date2 = Db.ToString(row["date2"]);
                firmType.Combo1 = Db.ToString(row["combo1"]);
                firmType.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                firmType.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                firmType.CBy = Db.ToInteger(row["c_by"]);
                firmType.CTime = Db.ToDateTime(row["c_time"]);
                firmType.IsActive = Db.ToChar(row["is_active"]);
                firmType.UBy = Db.ToInteger(row["u_by"]);
                firmType.UTime = Db.ToDateTime(row["u_time"]);
            }
            return firmType;
        }

        /// <summary>
        /// Paged search over firm types, with the same two-table contract.
        /// </summary>
        public IList<FirmType> GetFirmTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<FirmType> firmTypeList = new List<FirmType>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@search_string",filter,SqlDbType.VarChar),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_firmtype_list_paging", DbParams);
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    firmTypeList.Add(FillFirmType(row));
                }
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return firmTypeList;
        }

        /// <summary>
        /// Dates are mapped as strings here too. SaveFirmType expects them in MM_dd_yyyy form when
        /// they come back, so a display format that differs from this string would not parse on
        /// save.
        /// </summary>
        private FirmType FillFirmType(DataRow row)
        {
            return new FirmType
            {
                Id = Db.ToInteger(row["mst_firmtype_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Date1 = Db.ToString(row["date1"]),
                Date2 = Db.ToString(row["date2"]),
                Combo1 = Db.ToString(row["combo1"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    }
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Reads from usp_mst_firmtype_list_dealer_create, not a plain list procedure, so the rows
        /// are those that procedure selects. Returns null when there are no rows.
        /// </summary>
        public IList<FirmType> GetFirmTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
            };
            DataTable dt = Db.GetDataTable("usp_mst_firmtype_list_dealer_create", DbParams);
            IList<FirmType> firmTypeList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                firmTypeList = new List<FirmType>();
                foreach (DataRow row in dt.Rows)
                {
                    FirmType firmType = new FirmType();
                    firmType.Id = Db.ToInteger(row["mst_firmtype_id"]);
                    firmType.Code = Db.ToString(row["code"]);
                    firmType.Name = Db.ToString(row["name"]);
                    firmType.ShortName = Db.ToString(row["short_name"]);
                    firmType.RefCode = Db.ToString(row["ref_code"]);
                    firmType.Date1 = Db.ToString(row["date1"]);
                    firmType.Date2 = Db.ToString(row["date2"]);
                    firmType.Combo1 = Db.ToString(row["combo1"]);
                    firmType.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    firmType.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    firmType.CBy = Db.ToInteger(row["c_by"]);
                    firmType.CTime = Db.ToDateTime(row["c_time"]);
                    firmType.IsActive = Db.ToChar(row["is_active"]);
                    firmType.UBy = Db.ToInteger(row["u_by"]);
                    firmType.UTime = Db.ToDateTime(row["u_time"]);
                    firmTypeList.Add(firmType);
                }
            }
            return firmTypeList;
        }

        /// <summary>
        /// Dates arrive as MM_dd_yyyy strings and are reformatted to FullDateDB before being sent
        /// as DateTime parameters. Null or empty dates become database nulls rather than failing
        /// the conversion.
        /// </summary>
        public int SaveFirmType(FirmType firmType)
        {
            // The array has twelve slots to match the twelve assignments below. Adding a parameter
            // means raising this size, or the write past the end throws IndexOutOfRangeException.
            DbParam[] DbParams = new DbParam[12];
            string Date1 = firmType.Date1; string Date2 = firmType.Date2;

            // The conversion is skipped for empty input because FormatDate would be given nothing
            // to parse.
            if (!string.IsNullOrEmpty(Date1))
            {
                Date1 = Common.Common.FormatDate(Date1, Common.Common.MM_dd_yyyy, Common.Common.FullDateDB);
            }
            else
            {
                // An empty string is turned into null so the DateTime parameter carries no value
                // instead of an unparseable blank.
                Date1 = null;
            }

            if (!string.IsNullOrEmpty(Date2))
            {
                Date2 = Common.Common.FormatDate(Date2, Common.Common.MM_dd_yyyy, Common.Common.FullDateDB);
            }
            else
            {
                Date2 = null;
            }

            // The order of the slots does not matter to the call, but every slot must be filled,
            // or a null entry reaches Db.Insert.
            DbParams[0] = new DbParam("@mst_firmtype_id", firmType.Id, SqlDbType.Int);
            DbParams[1] = new DbParam("@code", firmType.Code, SqlDbType.VarChar);
            DbParams[2] = new DbParam("@name", firmType.Name, SqlDbType.VarChar);
            DbParams[3] = new DbParam("@short_name", firmType.ShortName, SqlDbType.VarChar);
            DbParams[4] = new DbParam("@ref_code", firmType.RefCode, SqlDbType.VarChar);
            DbParams[5] = new DbParam("@date1", Date1, SqlDbType.DateTime);
            DbParams[6] = new DbParam("@date2", Date2, SqlDbType.DateTime);
            DbParams[7] = new DbParam("@combo1", firmType.Combo1, SqlDbType.VarChar);
            DbParams[8] = new DbParam("@adm_dealer_id", firmType.Dealer.DealerId, SqlDbType.Int);
            DbParams[9] = new DbParam("@adm_company_id", firmType.Dealer.Company.CompanyId, SqlDbType.Int);
            DbParams[10] = new DbParam("@c_by", firmType.CBy, SqlDbType.Int);
            DbParams[11] = new DbParam("@is_active", firmType.IsActive, SqlDbType.Char);

            return Db.Insert("usp_mst_firmtype_ins_upd", DbParams, true);
        }
        #endregion FirmType Methods

        #region Transport Methods
        /// <summary>
        /// Transports have no short_name column, unlike the other lists. Returns null when no row
        /// matches.
        /// </summary>
        public Transport GetTransportById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_transport_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            Transport transport = null;
            DataRow row = Db.GetDataRow("usp_mst_transport_get", DbParams);
            if (row != null)
            {
                transport = new Transport();
                transport.Id = Db.ToInteger(row["mst_transport_id"]);
                transport.Code = Db.ToString(row["code"]);
                transport.Name = Db.ToString(row["name"]);
                transport.RefCode = Db.ToString(row["ref_code"]);
                transport.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                transport.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                transport.CBy = Db.ToInteger(row["c_by"]);
                transport.CTime = Db.ToDateTime(row["c_time"]);
                transport.IsActive = Db.ToChar(row["is_active"]);
                transport.UBy = Db.ToInteger(row["u_by"]);
                transport.UTime = Db.ToDateTime(row["u_time"]);
            }
            return transport;
        }

        /// <summary>
        /// Paged search over transports. The second result set must hold the "count" row.
        /// </summary>
        public IList<Transport> GetTransportList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Transport> transportList = new List<Transport>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@search_string",filter,SqlDbType.VarChar),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_transport_list_paging", DbParams);
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    transportList.Add(FillTransport(row));
                }
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return transportList;
        }

        /// <summary>
        /// Has no ShortName mapping, in line with the transport columns read elsewhere.
        /// </summary>
        private Transport FillTransport(DataRow row)
        {
            return new Transport
            {
                Id = Db.ToInteger(row["mst_transport_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    }
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Returns null when there are no rows.
        /// </summary>
        public IList<Transport> GetTransportList(int dealerId, int companyId, int userId, bool flag = false)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@flag",flag,SqlDbType.Bit),
            };
            DataTable dt = Db.GetDataTable("usp_mst_transport_list", DbParams);
            IList<Transport> transportList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                transportList = new List<Transport>();
                foreach (DataRow row in dt.Rows)
                {
                    Transport transport = new Transport();
                    transport.Id = Db.ToInteger(row["mst_transport_id"]);
                    transport.Code = Db.ToString(row["code"]);
                    transport.Name = Db.ToString(row["name"]);
                    transport.RefCode = Db.ToString(row["ref_code"]);
                    transport.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    transport.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    transport.CBy = Db.ToInteger(row["c_by"]);
                    transport.CTime = Db.ToDateTime(row["c_time"]);
                    transport.IsActive = Db.ToChar(row["is_active"]);
                    transport.UBy = Db.ToInteger(row["u_by"]);
                    transport.UTime = Db.ToDateTime(row["u_time"]);
                    transportList.Add(transport);
                }
            }
            return transportList;
        }

        /// <summary>
        /// Insert or update in one call, decided by Id. No short name is sent.
        /// </summary>
        public int SaveTransport(Transport transport)
        {
            DbParam[] DbParams = {
                new DbParam("@mst_transport_id",transport.Id,SqlDbType.Int),
                new DbParam("@code",transport.Code,SqlDbType.VarChar),
                new DbParam("@name",transport.Name,SqlDbType.VarChar),
                new DbParam("@ref_code",transport.RefCode,SqlDbType.VarChar),
                new DbParam("@adm_dealer_id",transport.Dealer.DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",transport.Dealer.Company.CompanyId,SqlDbType.Int),
                new DbParam("@c_by",transport.CBy,SqlDbType.Int),
                new DbParam("@is_active",transport.IsActive,SqlDbType.Char)
            };
            return Db.Insert("usp_mst_transport_ins_upd", DbParams, true);
        }
        #endregion Transport Methods

        /// <summary>
        /// Generic list keyed by tag code, scoped only by dealer and company with no user or flag.
        /// Returns null when the tag has no entries. GenId is read as a string alongside the int
        /// Id.
        /// </summary>
        public IList<GeneralMaster> GetListByTagCode(int dealerId, int companyId, string tagCode)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@tag_code",tagCode,SqlDbType.VarChar),
            };
            DataTable dt = Db.GetDataTable("usp_mst_general_tag_code_list", DbParams);
            IList<GeneralMaster> genList = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                genList = new List<GeneralMaster>();
                foreach (DataRow row in dt.Rows)
                {
                    GeneralMaster genMaster = new GeneralMaster();
                    genMaster.Id = Db.ToInteger(row["mst_general_id"]);
                    genMaster.GenId = Db.ToString(row["gen_id"]);
                    genMaster.Code = Db.ToString(row["code"]);
                    genMaster.Name = Db.ToString(row["name"]);
                    genMaster.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    genMaster.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    genMaster.CBy = Db.ToInteger(row["c_by"]);
                    genMaster.CTime = Db.ToDateTime(row["c_time"]);
                    genMaster.IsActive = Db.ToChar(row["is_active"]);
                    genMaster.UBy = Db.ToInteger(row["u_by"]);
                    genMaster.UTime = Db.ToDateTime(row["u_time"]);
                    genList.Add(genMaster);
                }
            }
            return genList;
        }

        public CsvResult BulkUploadTransport(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]
            {
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@c_by",userId,SqlDbType.Int),
                new DbParam("@retval",0,SqlDbType.Int,ParameterDirection.Output)
            };
            var dataset = Db.GetDataSetBulk2(spName, dt, tableParamName, DbParams);
            // Only the first result row is reported, so when the procedure returns several error
            // rows, the later ones are dropped.
            if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
            {
                DataRow datarow = dataset.Tables[0].Rows[0];
                CsvResult csvResult = new CsvResult
                {
                    ErrorType = Db.ToString(datarow["error_type"]),
                    RowNum = Db.ToInteger(datarow["row_num"]),
                    ManagerName = Db.ToString(datarow["name"]),
                    ErrorMessage = Db.ToString(datarow["error_message"])
                };
                return csvResult;
            }
            // A fallback result is built when no result set or row comes back, so callers always
            // get a non-null CsvResult. RowNum 0 marks that no particular row is involved.
            return new CsvResult
            {
                ErrorType = "CatchError",
                RowNum = 0,
                ManagerName = "N/A",
                ErrorMessage = "No response from server."
            };
        }

        /// <summary>
        /// The user, dealer and company ids come from the session, not from returnReason, so this
        /// only works where a session is available. c_by is also the session user.
        /// </summary>
        public int SaveReturnReason(ReturnReason returnReason)
        {
            int userId = Zalbevan.CDMS.Common.Common.Session_UserId();
            int dealerId = Zalbevan.CDMS.Common.Common.Session_DealerId();
            int companyId = Zalbevan.CDMS.Common.Common.Session_CompanyId();

            int cBy = Zalbevan.CDMS.Common.Common.Session_UserId();
            DbParam[] DbParams =
            {
                new DbParam("@mst_return_reason_id",returnReason.Id,SqlDbType.Int),
                new DbParam("@name",returnReason.name,SqlDbType.VarChar),
                new DbParam("@desc",returnReason.Description,SqlDbType.VarChar),

                new DbParam("@adm_user_id",userId,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),

                new DbParam("@c_by",cBy,SqlDbType.Int),
                new DbParam("@is_active",returnReason.IsActive,SqlDbType.Char)
            };
            return Db.Insert("usp_mst_return_reason_ins_upd", DbParams, true);
        }

        /// <summary>
        /// Returns null when no row matches. The model stores user, dealer and company ids directly
        /// rather than under Dealer.
        /// </summary>
        public ReturnReason GetReturnReasonById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] DbParams = new DbParam[]{
                new DbParam("@mst_return_reason_id",id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",companyId,SqlDbType.Int),
                new DbParam("@adm_user_id",userId,SqlDbType.Int),
            };
            ReturnReason reasonReturn = null;
            DataRow row = Db.GetDataRow("usp_mst_return_reason_get", DbParams);
            if (row != null)
            {
                reasonReturn = new ReturnReason();
                reasonReturn.Id = Db.ToInteger(row["mst_return_reason_id"]);
                // ReturnReason uses lowercase name and flat DealerId and CompanyId members, unlike
                // the other models that nest them under Dealer, and IsActive is a string rather
                // than a char.
                reasonReturn.name = Db.ToString(row["name"]);
                reasonReturn.Description = Db.ToString(row["desc"]);
                reasonReturn.UserId = Db.ToInteger(row["adm_user_id"]);
                reasonReturn.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                reasonReturn.CompanyId = Db.ToInteger(row["adm_company_id"]);
                reasonReturn.CBy = Db.ToInteger(row["c_by"]);
                reasonReturn.IsActive = Db.ToString(row["is_active"]);
            }
            return reasonReturn;
        }


        /// <summary>
        /// The dealer, company and user filters sent to the procedure are taken from the session,
        /// not from the matching arguments.
        /// </summary>
        public IList<ReturnReason> GetReturnReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            int userIdSession = Zalbevan.CDMS.Common.Common.Session_UserId();
            int dealerIdSession = Zalbevan.CDMS.Common.Common.Session_DealerId();
            int companyIdSession = Zalbevan.CDMS.Common.Common.Session_CompanyId();
            int userIdSessionName = Zalbevan.CDMS.Common.Common.Session_UserId();
            IList<ReturnReason> returnReasonList = new List<ReturnReason>();

            DbParam[] DbParams = new DbParam[]{
                new DbParam("@page_index",pageIndex,SqlDbType.Int),
                new DbParam("@page_size",pageSize,SqlDbType.Int),
                new DbParam("@search_string",filter,SqlDbType.VarChar),
                new DbParam("@dealer_id",dealerIdSession,SqlDbType.Int),
                new DbParam("@company_id",companyIdSession,SqlDbType.Int),
                new DbParam("@user_id",userIdSession,SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_return_reason_list_paging", DbParams);
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                DataTable dt = dataSet.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    returnReasonList.Add(FillReturnReason(row));
                }
                // The second result set must contain the count row.
                DataRow recordCountRow = dataSet.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    recordsCount = Db.ToInteger(recordCountRow["count"]);
                }
            }
            return returnReasonList;
        }

        /// <summary>
        /// Maps one paged row with the same columns as GetReturnReasonById.
        /// </summary>
        private ReturnReason FillReturnReason(DataRow row)
        {
            return new ReturnReason
            {
                Id = Db.ToInteger(row["mst_return_reason_id"]),
                name = Db.ToString(row["name"]),
                Description = Db.ToString(row["desc"]),
                UserId = Db.ToInteger(row["adm_user_id"]),
                DealerId = Db.ToInteger(row["adm_dealer_id"]),
                CompanyId = Db.ToInteger(row["adm_company_id"]),
                CBy = Db.ToInteger(row["c_by"]),
                IsActive = Db.ToString(row["is_active"])
            };
        }

        /// <summary>
        /// The delete is run through Db.Insert, so its int result is whatever that helper returns
        /// for this procedure. It is scoped by company and user only, with no dealer id.
        /// </summary>
        public int DeleteReason(int reasonId, int companyId, int userId)
        {
            DbParam[] DbParams = {
                new DbParam("@Reason_id",reasonId,SqlDbType.Int),
                new DbParam("@company_id",companyId,SqlDbType.Int),
                new DbParam("@user_id",userId,SqlDbType.Int)
            };
            return Db.Insert("usp_ReturnReason_delete", DbParams, true);
        }
    }
}
