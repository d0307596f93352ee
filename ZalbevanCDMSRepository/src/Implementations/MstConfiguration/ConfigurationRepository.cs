/*
 * Wraps a set of stored procedures behind IConfigurationRepository. Each method packs its
 * arguments into a fixed-size DbParam array and passes it with a procedure name to Db. It then
 * maps the returned row, table or data set into a model, a list, an integer or a string, or
 * returns the data set unchanged. The methods share no state and need no call order, so each can
 * be called on its own. Most null strings are sent as DBNull.Value. Empty results fall back to 0,
 * null, an empty list or an empty string, depending on the method.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.MstConfiguration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Zalbevan.CDMS.Repository.Implementations.MstConfiguration
{
    public class ConfigurationRepository : IConfigurationRepository
    {
        /// <summary>
        /// Declared async but never awaits, so it runs synchronously and returns the CompanyID from
        /// the procedure's row, or 0 when no row comes back.
        /// </summary>
        public async Task<int> AddOrUpdateConfigurationAsync(
    int companyId,
    string companyName,
    string backgroundImgSrc,
    string LogoSrc,
    string favIconSrc,
    int CreatedBy,
    int UpdatedBy,
    string AppName,
    string LoginFrontImage,
    string ProductType,
    string moduleFlag,
    string UniqueIdentifier,
    string HelpdeskNumber,
    string OEMEmail,
    int DeactivationDays,
    string CompanyCode,
     string IsERP = null,
    string ERPName = null)
        {
            // The array size must match the 18 slots filled below: a parameter added without
            // resizing throws IndexOutOfRangeException, and a slot left unfilled stays null.
            var dbParams = new DbParam[18];
            var result = 0;
            dbParams[0] = new DbParam("@CompanyID", companyId, SqlDbType.Int);
            // The (object) cast lets ?? combine a string with DBNull.Value, so a null name is sent
            // as DBNull.Value; every string parameter below follows this pattern, while the int
            // parameters are passed directly.
            dbParams[1] = new DbParam("@CompanyName", companyName ?? (object)DBNull.Value, SqlDbType.NVarChar);
            dbParams[2] = new DbParam("@BackgroundImgSrc", backgroundImgSrc ?? (object)DBNull.Value, SqlDbType.NVarChar);
            dbParams[3] = new DbParam("@LogoSrc", LogoSrc ?? (object)DBNull.Value, SqlDbType.NVarChar);
            dbParams[4] = new DbParam("@FavIconSrc", favIconSrc ?? (object)DBNull.Value, SqlDbType.NVarChar);
            dbParams[5] = new DbParam("@CreatedBy", CreatedBy, SqlDbType.Int);
            dbParams[6] = new DbParam("@UpdatedBy", UpdatedBy, SqlDbType.Int);
            dbParams[7] = new DbParam("@AppName", AppName ?? (object)DBNull.Value, SqlDbType.NVarChar);
            dbParams[8] = new DbParam("@LoginFrontImage", LoginFrontImage ?? (object)DBNull.Value, SqlDbType.NVarChar);
            dbParams[9] = new DbParam("@ProductType", ProductType ?? (object)DBNull.Value, SqlDbType.VarChar);
            dbParams[10] = new DbParam("@ModuleFlag", moduleFlag ?? (object)DBNull.Value, SqlDbType.NVarChar);
            dbParams[11] = new DbParam("@UniqueIdentifier", UniqueIdentifier ?? (object)DBNull.Value, SqlDbType.NVarChar);
            dbParams[12] = new DbParam("@HelpdeskNumber", HelpdeskNumber ?? (object)DBNull.Value, SqlDbType.NVarChar);
            dbParams[13] = new DbParam("@OEMEmail", OEMEmail ?? (object)DBNull.Value, SqlDbType.VarChar);
            dbParams[14] = new DbParam("@DeactivationDays", DeactivationDays, SqlDbType.Int);
            dbParams[15] = new DbParam("@CompanyCode", CompanyCode ?? (object)DBNull.Value, SqlDbType.VarChar);
            // IsERP and ERPName default to null, so callers that omit them send DBNull.Value for
            // both.
            dbParams[16] = new DbParam("@IsERP", IsERP ?? (object)DBNull.Value, SqlDbType.NVarChar);
            dbParams[17] = new DbParam("@ERPName", ERPName ?? (object)DBNull.Value, SqlDbType.NVarChar);



            var iRow = Db.GetDataRow("sp_UpdateCompanyConfiguration", dbParams);

            if (iRow != null)
            {
                // The returned CompanyID is handed back to the caller.
                var _val = Db.ToString(iRow["CompanyID"]);
                result = Db.ToInteger(iRow["CompanyID"]);
            }

            return result;
        }


        /// <summary>
        /// Declared async with no await, so it completes synchronously; a null row yields null
        /// rather than an empty model, so callers must null-check the result.
        /// </summary>
        public async Task<ConfigurationViewModel> GetConfigurationByUserIdAsync(int userId, string moduleFlag)
        {
            DbParam[] dbParams = new DbParam[]
            {
        new DbParam("@UserId", userId, SqlDbType.Int),
        new DbParam("@ModuleFlag", moduleFlag ?? (object)DBNull.Value, SqlDbType.NVarChar)
            };

            var row = Db.GetDataRow("sp_GetCompanyIdByUserId", dbParams);
            if (row == null) return null;

            // The company key is read from column ID, not CompanyID, and deactivation days from
            // deactivation_days; each named column must exist in the row, or the DataRow indexer
            // throws ArgumentException.
            return new ConfigurationViewModel
            {
                CompanyId = Db.ToInteger(row["ID"]),
                CompanyName = Db.ToString(row["CompanyName"]),
                BackgroundImgSrc = Db.ToString(row["BackgroundImgSrc"]),
                LogoSrc = Db.ToString(row["LogoSrc"]),
                FavIconSrc = Db.ToString(row["FavIconSrc"]),
                AppName = Db.ToString(row["AppName"]),
                LoginFrontImage = Db.ToString(row["LoginFrontImage"]),
                ProductType = Db.ToString(row["ProductType"]),
                UniqueIdentifier = Db.ToString(row["UniqueIdentifier"]),
                HelpdeskNumber = Db.ToString(row["HelpdeskNumber"]),
                OEMEmail = Db.ToString(row["OEMEmail"]),
                DeactivationDays = Db.ToInteger(row["deactivation_days"]),
                CompanyCode = Db.ToString(row["CompanyCode"]),
                 IsERP = Db.ToString(row["IsERP"]),
                ERPName = Db.ToString(row["ERPName"])
            };
        }
        /// <summary>
        /// The role code is passed as given, with no DBNull substitution, unlike the string
        /// parameters elsewhere in this class.
        /// </summary>
        public IList<UserRole> GetUserRole(string curentUserRole)
        {
            var list = new List<UserRole>();
            // Any exception from the query or the row mapping is caught and discarded. The caller
            // then gets whatever list was built up to that point, possibly empty, so a failure and
            // an empty result look the same.
            try
            {
                DbParam[] dbParams = new DbParam[1];
                dbParams[0] = new DbParam("@curentUserRole", (object)curentUserRole, SqlDbType.VarChar);
                var dtSource = Db.GetDataTable("[dbo].[usp_mst_employee_role_get_for_permistion]", dbParams);
                // A null table or zero rows both give an empty list, never null.
                if (dtSource != null && dtSource.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dataRow in dtSource.Rows)
                    {
                        UserRole userRole = new UserRole()
                        {
                            Id = Db.ToInteger(dataRow["adm_role_id"]),
                            Name = Db.ToString(dataRow["name"]),
                            Code = Db.ToString(dataRow["code"])
                        };
                        list.Add(userRole);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return list;
        }

        /// <summary>
        /// Unlike GetUserRole, this method has no try block, so exceptions from the query or from a
        /// missing column reach the caller.
        /// </summary>
        public IList<SideBarPermitions> GetRolePermistions(int roleId)
        {
            var list = new List<SideBarPermitions>();
            DbParam[] dbParams = new DbParam[1];
            dbParams[0] = new DbParam("@roleId", (object)roleId, SqlDbType.Int);
            var dtSource = Db.GetDataTable("[dbo].[get_role_permistions]", dbParams);
            if (dtSource != null && dtSource.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dataRow in dtSource.Rows)
                {
                    SideBarPermitions userRole = new SideBarPermitions();
                    userRole.MenuId = Db.ToInteger(dataRow["MenuId"]);
                    userRole.MenuName = Db.ToString(dataRow["MenuName"]);
                    // CanView is kept as a string, the same form in which UpdateMenuPermission
                    // sends it back as @canView.
                    userRole.CanView = Db.ToString(dataRow["CanView"]);
                    userRole.DisplayOrder = Db.ToInteger(dataRow["DisplayOrder"]);
                    userRole.ParentMenuId = Db.ToInteger(dataRow["ParentMenuId"]);
                    userRole.MenuIcon = Db.ToString(dataRow["MenuIcon"]);
                    userRole.ParentMenuName = Db.ToString(dataRow["ParentMenuName"]);
                    list.Add(userRole);
                }
            }
            return list;
        }

        /// <summary>
        /// Errors are passed on to the caller, so a failed save is not mistaken for success.
        /// </summary>
        public void UpdateMenuPermission(SideBarPermitions sideBarPermitions)
        {
            try
            {
                DbParam[] dbParams = new DbParam[3];
                // RoleId is not filled by GetRolePermistions, so a caller that builds this
                // argument from that list must set RoleId itself.
                dbParams[0] = new DbParam("@roleId", (object)sideBarPermitions.RoleId, SqlDbType.Int);
                dbParams[1] = new DbParam("@menuId", (object)sideBarPermitions.MenuId, SqlDbType.Int);
                dbParams[2] = new DbParam("@canView", (object)sideBarPermitions.CanView, SqlDbType.VarChar);
                var dtSource = Db.GetDataTable("[dbo].[update_role_permistions]", dbParams);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Same shape as GetRolePermistions but keyed by user; it fills URL and IsOtherMenu (from
        /// nav_flag) instead of CanView and ParentMenuName.
        /// </summary>
        public IList<SideBarPermitions> GetUserMenuPermistions(int userId)
        {
            var list = new List<SideBarPermitions>();
            DbParam[] dbParams = new DbParam[1];
            dbParams[0] = new DbParam("@userId", (object)userId, SqlDbType.Int);
            var dtSource = Db.GetDataTable("[dbo].[get_user_menu_permistions]", dbParams);
            if (dtSource != null && dtSource.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dataRow in dtSource.Rows)
                {
                    SideBarPermitions userRole = new SideBarPermitions();
                    userRole.MenuId = Db.ToInteger(dataRow["MenuId"]);
                    userRole.MenuName = Db.ToString(dataRow["MenuName"]);
                    userRole.DisplayOrder = Db.ToInteger(dataRow["DisplayOrder"]);
                    userRole.ParentMenuId = Db.ToInteger(dataRow["ParentMenuId"]);
                    userRole.MenuIcon = Db.ToString(dataRow["MenuIcon"]);
                    userRole.URL = Db.ToString(dataRow["URL"]);
                    userRole.IsOtherMenu = Db.ToString(dataRow["nav_flag"]);
                    list.Add(userRole);
                }
            }
            return list;
        }


        public string GetDealerLogoFileNameById(int dealerId)
        {
            string fileName = string.Empty;

            DbParam[] dbParams = new DbParam[1];
            dbParams[0] = new DbParam("@DealerId", dealerId, System.Data.SqlDbType.Int);

            var dtSource = Db.GetDataTable("[dbo].[GetDealerLogoById]", dbParams);

            if (dtSource != null && dtSource.Rows.Count > 0)
            {
                // Only the first row's file_name is used; extra rows are ignored, and with no rows
                // the method returns string.Empty.
                fileName = Db.ToString(dtSource.Rows[0]["file_name"]);
            }

            return fileName;
        }

        public int SaveGatePass(BusinessModel.GatePassModel model)
        {
            DbParam[] dbParams = new DbParam[15];

            // HasValue checks map an absent GatePassID or ApproverID to DBNull.Value.
            dbParams[0] = new DbParam("@GatePassID", model.GatePassID.HasValue ? (object)model.GatePassID.Value : DBNull.Value, SqlDbType.Int);
            // PassNumber, PassType, Purpose, Status and CreatedBy are sent without null
            // substitution, unlike ItemDescription, VehicleNumber, QRCodeData and ModifiedBy.
            dbParams[1] = new DbParam("@PassNumber", (object)model.PassNumber, SqlDbType.VarChar);
            dbParams[2] = new DbParam("@PassType", (object)model.PassType, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@RequesterID", (object)model.RequesterID, SqlDbType.Int);
            dbParams[4] = new DbParam("@ApproverID", model.ApproverID.HasValue ? (object)model.ApproverID.Value : DBNull.Value, SqlDbType.Int);
            dbParams[5] = new DbParam("@Purpose", (object)model.Purpose, SqlDbType.VarChar);
            dbParams[6] = new DbParam("@ItemDescription", (object)model.ItemDescription ?? DBNull.Value, SqlDbType.Text);
            dbParams[7] = new DbParam("@VehicleNumber", (object)model.VehicleNumber ?? DBNull.Value, SqlDbType.VarChar);
            dbParams[8] = new DbParam("@IssueDate", (object)model.IssueDate, SqlDbType.DateTime);
            dbParams[9] = new DbParam("@ValidFrom", (object)model.ValidFrom, SqlDbType.DateTime);
            dbParams[10] = new DbParam("@ValidTo", (object)model.ValidTo, SqlDbType.DateTime);
            dbParams[11] = new DbParam("@QRCodeData", (object)model.QRCodeData ?? DBNull.Value, SqlDbType.VarChar);
            dbParams[12] = new DbParam("@Status", (object)model.Status, SqlDbType.VarChar);
            dbParams[13] = new DbParam("@CreatedBy", (object)model.CreatedBy, SqlDbType.VarChar);
            dbParams[14] = new DbParam("@ModifiedBy", (object)model.ModifiedBy ?? DBNull.Value, SqlDbType.VarChar);

            var dataSet = Db.GetDataSet("sp_SaveGatePass", dbParams);

            int result = 0;
            // The outcome comes from the Result column of the first row of the first table; a null
            // data set, no tables or no rows all give 0. Convert.ToInt32 throws
            // InvalidCastException on DBNull, so a NULL Result raises rather than returning 0.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                result = Convert.ToInt32(dataSet.Tables[0].Rows[0]["Result"]);
            }

            return result;
        }

        public System.Data.DataSet GetFscAndPsc(string dealerCode, string fscInvoiceNo, string fscInvoiceDate, DateTime jobCardFromDate, DateTime jobCardToDate, string evType)
        {
            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@dealer_code", (object)dealerCode ?? DBNull.Value, SqlDbType.NVarChar);
            dbParams[1] = new DbParam("@fsc_invoice_no", (object)fscInvoiceNo ?? DBNull.Value, SqlDbType.NVarChar);
            // The invoice date travels as NVarChar text, while both job card dates go as
            // SqlDbType.Date, which carries only the date part.
            dbParams[2] = new DbParam("@fsc_invoic_date", (object)fscInvoiceDate ?? DBNull.Value, SqlDbType.NVarChar);
            dbParams[3] = new DbParam("@job_card_from_date", (object)jobCardFromDate, SqlDbType.Date);
            dbParams[4] = new DbParam("@job_card_to_date", (object)jobCardToDate, SqlDbType.Date);
            dbParams[5] = new DbParam("@ev_type", (object)evType ?? DBNull.Value, SqlDbType.NVarChar);

            // The data set is returned unchanged, with no null or table check, so callers must
            // handle a null or empty result.
            var ds = Db.GetDataSet("get_fsc_and_psc", dbParams);

            return ds;
        }
    }


}
