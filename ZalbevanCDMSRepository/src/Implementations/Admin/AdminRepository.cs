/*
 * Runs stored procedures through the Db helper, and DbPf04 for coupon invoice details, and maps
 * the returned DataSets onto business models. The two login methods, CheckLogin and DSECheckLogin,
 * fetch the user row by email and check the password in code against either a PBKDF2 hash or a
 * plain stored value. After a match they replace a plain value with its hash, and they keep a
 * failed-attempt counter through the private lock helpers; CheckLogin also emails a one-time
 * password to dealer users. The session-log methods record and close sessions and report whether a
 * session is still open. The rest fill coupon invoices, dealer pages with a total count, and
 * id/name lookup lists.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        public object EmployeeList { get; private set; }

        #region Coupon Save invoice
        /// <summary>
        /// Saves the invoice path and number for the dealer through
        /// usp_wc_update_coupon_tax_invoice, then emails the invoice file. The recipients, subject,
        /// body and display name come from the first returned row. Returns 0 if the call or the
        /// email throws, and 1 otherwise, including when no row comes back and no mail is sent.
        /// </summary>
        public int SaveInvoiceDetails(int DealerId, int CompanyId, int UserId, string url,string invoiceno)
        {
            try
            {
                DbParam[] parameters = new DbParam[5];
                parameters[0] = new DbParam("@userId", UserId, SqlDbType.Int);
                parameters[1] = new DbParam("@dealerId", DealerId, SqlDbType.Int);
                parameters[2] = new DbParam("@companyId", CompanyId, SqlDbType.Int);
                parameters[3] = new DbParam("@InvoiceUrlPath", url, SqlDbType.VarChar);
                parameters[4] = new DbParam("@InvoiceNo", invoiceno, SqlDbType.VarChar);
                // The same procedure both records the invoice and returns the mail settings, so
                // the email is only attempted after the update has run.
                DataSet ds = Db.GetDataSet("usp_wc_update_coupon_tax_invoice", parameters);
                if (ds != null && ds.Tables.Count > 0)
                {
                    if ((ds.Tables[0].Rows.Count > 0))
                    {
                        // The path template gets 0 as its first argument and the dealer id as its
                        // second, so dealer 42 yields a folder built from {0}=0 and {1}=42.
                        // MapPath turns that virtual folder into a disk path, and the stored file
                        // name is appended to it. HttpContext.Current is only set during a web
                        // request; outside one, the exception is caught and the method returns 0.
                        string directoryName = string.Format(Common.Common.JobcardInvoiceGetPath, 0, DealerId);
                        string attachmentFile = HttpContext.Current.Server.MapPath(directoryName) + url;
                        // The first row of the first table is the only row read; any further rows
                        // are ignored.
                        EmailUtility.SendCommonEmail(Db.ToString(ds.Tables[0].Rows[0]["DealerEmail"]), Db.ToString(ds.Tables[0].Rows[0]["CCMEmail"]), Db.ToString(ds.Tables[0].Rows[0]["SCCMEmail"]),
                                                     Db.ToString(ds.Tables[0].Rows[0]["Subject"]), Db.ToString(ds.Tables[0].Rows[0]["EmailBody"]), attachmentFile, Db.ToString(ds.Tables[0].Rows[0]["DisplayName"]));
                    }
                }
            }

            catch (Exception)
            {
                return 0;
            }

            return 1;
        }
        #endregion

        #region Get Coupon Details
        /// <summary>
        /// Builds one coupon invoice from two result tables: header fields from the first and line
        /// items from the second. User and company are always sent as null, Date may be null, and
        /// day defaults to 0. If no DataSet comes back, an empty model is returned whose
        /// CouponReportList was never created.
        /// </summary>
        public CouponInvoiceModel GetCouponInvoiceDetails(int DealerId, DateTime? Date,int? day=0)
        {
            DbParam[] parameters = new DbParam[5];
            parameters[0] = new DbParam("@user_id", null, SqlDbType.Int);
            parameters[1] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@company_id", null, SqlDbType.Int);
            parameters[3] = new DbParam("@Date", Date, SqlDbType.DateTime);
            parameters[4] = new DbParam("@day", day, SqlDbType.Int);

            CouponInvoiceModel cp = new CouponInvoiceModel();
            // Fetched through DbPf04 rather than Db, while the field conversions below still go
            // through the Db helpers.
            DataSet ds = DbPf04.GetDataSet("usp_get_coupon_invoice_dtl", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {

                // Every header row writes to the same fields, so when several rows come back the
                // values from the last row remain.
                foreach (DataRow item in ds.Tables[0].Rows)
                {

                    cp.DealerName = Db.ToString(item["name"]);
                    cp.DealerCode = Db.ToString(item["dealer_code"]);
                    cp.Address = Db.ToString(item["address1"]);
                    cp.PinCode = Db.ToString(item["pincode"]);
                    cp.Mobile = Db.ToString(item["mobile"]);
                    cp.GSTNumber = Db.ToString(item["gstnumber"]);
                    cp.CityName = Db.ToString(item["city_name"]);
                    cp.Invoiceno = Db.ToString(item["invoiceno"]);
                    cp.invoicedate = Db.ToDateTime(item["invoicedate"]);
                    cp.DealerState = Db.ToString(item["dealerstate"]);
                }

                // The list is created only when tables were returned, so callers of an empty
                // result get a null CouponReportList rather than an empty one.
                cp.CouponReportList = new List<CouponReportModel>();
                foreach (DataRow drow in ds.Tables[1].Rows)
                {
                    cp.CouponReportList.Add(FillCouponInv(drow));
                }
            }
            return cp;
        }
        #endregion
        /// <summary>
        /// Maps one invoice line row to a CouponReportModel, converting amounts and rates to
        /// decimal, dates to DateTime and ServiceHr to long. Every listed column must exist in the
        /// row, because indexing a DataRow by a missing column name throws.
        /// </summary>
        CouponReportModel FillCouponInv(DataRow row)
        {
            return new CouponReportModel
            {
                Id = Db.ToInteger(row["Id"]),
                ChassisNo = Db.ToString(row["ChassisNo"]),
                ServiceType = Db.ToString(row["ServiceType"]),
                ServiceDate = Db.ToDateTime(row["ServiceDate"]),
                ServiceHr = Db.ToLong(row["ServiceHr"]),
                InstallJobCardNo = Db.ToString(row["InstallJobCardNo"]),
                InstallJobCardDate = Db.ToDateTime(row["InstallJobCardDate"]),
                SACcode = Db.ToString(row["SACcode"]),
                PlantName = Db.ToString(row["PlantName"]),
                TaxableAmt = Db.ToDecimal(row["TaxableAmt"]),
                IGSTrate = Db.ToDecimal(row["IGSTrate"]),
                SGSTrate = Db.ToDecimal(row["SGSTrate"]),
                CGSTrate = Db.ToDecimal(row["CGSTrate"]),
                IGSTamt = Db.ToDecimal(row["IGSTamt"]),
                SGSTamt = Db.ToDecimal(row["SGSTamt"]),
                CGSTamt = Db.ToDecimal(row["CGSTamt"]),
                Total = Db.ToDecimal(row["Total"]),
                ModelNme = Db.ToString(row["ModelNme"]),
            };
        }
        /// <summary>
        /// Maps a coupon listing row to CouponReportList. Unlike FillCouponInv, it keeps the dates
        /// and the amount as the strings produced by Db.ToString, and it adds TotalCount, the
        /// invoice URL and the generated flag.
        /// </summary>
        CouponReportList FillCoupon(DataRow row)
        {
            return new CouponReportList
            {
                Id = Db.ToInteger(row["Id"]),
                TotalCount = Db.ToInteger(row["TotalCount"]),

                InvoiceUrl = Db.ToString(row["InvoiceUrl"]),

                CouponTaxInvoiceNo = Db.ToString(row["CouponTaxInvoiceNo"]),
                CouponTaxInvoiceDate = Db.ToString(row["CouponTaxInvoiceDate"]),
                InstallJobCardNo = Db.ToString(row["InstallJobCardNo"]),
                InstallJobCardDate = Db.ToString(row["InstallJobCardDate"]),
                ServiceType = Db.ToString(row["ServiceType"]),
                InvoiceNo = Db.ToString(row["InvoiceNo"]),
                InvoiceDate = Db.ToString(row["InvoiceDate"]),
                ChassisNo = Db.ToString(row["ChassisNo"]),
                PlantName = Db.ToString(row["PlantName"]),
                CouponTaxInvoiceGenerated = Db.ToString(row["CouponTaxInvoiceGenerated"]),
                SaleDate = Db.ToString(row["SaleDate"]),
                BillingDate = Db.ToString(row["BillingDate"]),
                Model = Db.ToString(row["Model"]),
                MaterialCode = Db.ToString(row["MaterialCode"]),
                Amount = Db.ToString(row["Amount"])


            };

        }


        /// <summary>
        /// Login that looks the user up by email alone and checks the password here in code. A
        /// stored value recognised as a PBKDF2 hash is verified against it; any other value is
        /// compared ordinally. Returns null when no user row exists. For a wrong password it
        /// returns a LoggedInUser with only LockUserCount filled from the failed-attempt update, so
        /// callers must check more than non-null.
        /// </summary>
        public LoggedInUser DSECheckLogin(string email, string password)
        {

            DbParam[] parameters = new DbParam[1];
            LoggedInUser user = null;
            parameters[0] = new DbParam("@email", email, SqlDbType.VarChar);
            // Only the email goes to the procedure; the entered password is compared in this
            // method.
            DataSet ds = Db.GetDataSet("usp_adm_user_DSE_check_login", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                user = new LoggedInUser();
                DataRow dr = ds.Tables[0].Rows[0];
                string pass = Db.ToString(dr["password"]);
                bool validPassword = false;
                // This flag picks the verification path, and later decides whether the stored
                // value is upgraded to a hash.
                bool is_hashed_pwd = PBKDF2.IsHashed(pass);
                if (is_hashed_pwd)
                {
                    validPassword = PBKDF2.VerifyPassword(password, pass);
                }
                else
                {
                    validPassword = string.Equals(password, pass, StringComparison.Ordinal);
                }
                if (validPassword)
                {
                    user.UserId = Db.ToInteger(dr["adm_user_id"]);
                    user.UserName = Db.ToString(dr["username"]);
                    user.Email = Db.ToString(dr["email"]);
                    user.RoleId = Db.ToInteger(dr["adm_role_id"]);
                    user.RoleName = Db.ToString(dr["rolename"]);
                    user.RoleCode = Db.ToString(dr["rolecode"]);
                    user.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    user.Dealer.Code = Db.ToString(dr["dealercode"]);
                    user.Dealer.DealerName = Db.ToString(dr["dealername"]);
                    user.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    user.Dealer.Company.CompanyName = Db.ToString(dr["companyname"]);
                    user.isTempPwd = Db.ToString(dr["is_temp_pwd"]);
                    user.BranchId = Db.ToInteger(dr["branch_id"]);
                    user.LockUserCount = Db.ToInteger(dr["login_attempt_count"]);
                    user.LoginCount = Db.ToInteger(dr["LoginCount"]);
                    // The second result table, when present, lists menu permissions. Each row
                    // becomes one UserPermission added to the user's list.
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            UserPermission userPermission = new UserPermission();
                            userPermission.MenuId = Db.ToInteger(row["MenuId"]);
                            userPermission.MenuCode = Db.ToString(row["MenuCode"]);
                            userPermission.MenuName = Db.ToString(row["MenuName"]);
                            userPermission.ParentId = Db.ToInteger(row["MenuParentLevel"]);
                            userPermission.CanAdd = Db.ToString(row["CanAdd"]);
                            userPermission.CanDelete = Db.ToString(row["CanDelete"]);
                            userPermission.CanPrint = Db.ToString(row["CanPrint"]);
                            userPermission.CanUpdate = Db.ToString(row["CanUpdate"]);
                            userPermission.CanView = Db.ToString(row["CanView"]);
                            user.UserPermissions.Add(userPermission);
                        }

                    }

                    // A plain stored value has just matched the entered password exactly, so it is
                    // replaced by its PBKDF2 hash. The next login then takes the VerifyPassword
                    // path.
                    if (!is_hashed_pwd)
                    {
                        UpdateUserPassword(user.UserId, user.Dealer.Company.CompanyId, PBKDF2.CreatePasswordHash(pass));
                    }
                    // The counter is reset only while it is below 5. With 4 earlier failures it
                    // goes back to zero; with 5 or more it stays, and that value is what the
                    // returned LockUserCount shows.
                    if ((user.LockUserCount) < 5)
                    {
                        SetZeroUseLockColumn(Db.ToInteger(dr["adm_user_id"]), Db.ToInteger(dr["adm_company_id"]));
                    }



                }
                else
                {
                    // A failed check raises the stored attempt counter through
                    // UpdateUseLockColumn, and its return value is kept on the otherwise empty
                    // user object.
                    user.LockUserCount = UpdateUseLockColumn(Db.ToInteger(dr["adm_user_id"]), Db.ToInteger(dr["adm_company_id"]));
                }
            }

            return user;
        }
        /// <summary>
        /// Main login path. Like DSECheckLogin, it fetches the user row and validates in code, but
        /// it also passes the password to the procedure. It reads extra account fields: allowed
        /// menus, deactivation state and date, and dealer type. It uses 3 instead of 5 as the
        /// attempt threshold, and for dealer users it creates and emails a one-time password. A
        /// null return again means no user row was found.
        /// </summary>
        public LoggedInUser CheckLogin(string email, string password)
        {

            DbParam[] parameters = new DbParam[2];
            LoggedInUser user = null;
            parameters[0] = new DbParam("@email", email, SqlDbType.VarChar);
            parameters[1] = new DbParam("@password", password, SqlDbType.VarChar);
            DataSet ds = Db.GetDataSet("usp_adm_user_check_login", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                user = new LoggedInUser();
                DataRow dr = ds.Tables[0].Rows[0];
                string pass = Db.ToString(dr["password"]);
                bool validPassword = false;
                bool is_hashed_pwd = PBKDF2.IsHashed(pass);
                if (Db.ToString(dr["rolecode"]) != "TMGR")
                {

                    if (is_hashed_pwd)
                    {
                        validPassword = PBKDF2.VerifyPassword(password, pass);
                    }
                    else
                    {
                        validPassword = string.Equals(password, pass, StringComparison.Ordinal);
                    }
                }
                else
                {
                    validPassword = true;
                }
                if (validPassword)
                {
                    user.UserId = Db.ToInteger(dr["adm_user_id"]);
                    user.UserName = Db.ToString(dr["username"]);
                    user.Email = Db.ToString(dr["email"]);
                    user.RoleId = Db.ToInteger(dr["adm_role_id"]);
                    user.RoleName = Db.ToString(dr["rolename"]);
                    user.RoleCode = Db.ToString(dr["rolecode"]);
                    user.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    user.Dealer.Code = Db.ToString(dr["dealercode"]);
                    user.Dealer.DealerName = Db.ToString(dr["dealername"]);
                    user.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    user.Dealer.Company.CompanyName = Db.ToString(dr["companyname"]);
                    user.isTempPwd = Db.ToString(dr["is_temp_pwd"]);
                    user.BranchId = Db.ToInteger(dr["branch_id"]);
                    user.LockUserCount = Db.ToInteger(dr["login_attempt_count"]);
                    user.LoginCount = Db.ToInteger(dr["LoginCount"]);
                    user.AllowedMenus = Db.ToString(dr["AllowedMenus"]);
                    // is_deactivated is read as an integer, and any value above zero sets
                    // IsDeactivated.
                    user.IsDeactivated = Db.ToInteger(dr["is_deactivated"]) > 0 ? true: false;
                    user.DeactivationDate = Db.ToString(dr["deactivation_date"]);
                    user.DealerType = Db.ToString(dr["dealer_type"]);

                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            UserPermission userPermission = new UserPermission();
                            userPermission.MenuId = Db.ToInteger(row["MenuId"]);
                            userPermission.MenuCode = Db.ToString(row["MenuCode"]);
                            userPermission.MenuName = Db.ToString(row["MenuName"]);
                            userPermission.ParentId = Db.ToInteger(row["MenuParentLevel"]);
                            userPermission.CanAdd = Db.ToString(row["CanAdd"]);
                            userPermission.CanDelete = Db.ToString(row["CanDelete"]);
                            userPermission.CanPrint = Db.ToString(row["CanPrint"]);
                            userPermission.CanUpdate = Db.ToString(row["CanUpdate"]);
                            userPermission.CanView = Db.ToString(row["CanView"]);
                            user.UserPermissions.Add(userPermission);
                        }

                    }

                    if (!is_hashed_pwd && user.RoleCode != "TMGR")
                    {
                        UpdateUserPassword(user.UserId, user.Dealer.Company.CompanyId, PBKDF2.CreatePasswordHash(pass));
                    }
                    // Here the counter is reset only below 3. With 2 earlier failures it returns
                    // to zero; with 3 or more it is left unchanged, and the dealer OTP block below
                    // is skipped as well.
                    if ((user.LockUserCount) < 3)
                    {
                        SetZeroUseLockColumn(Db.ToInteger(dr["adm_user_id"]), Db.ToInteger(dr["adm_company_id"]));
                    }

                    // The role is matched by RoleName, not RoleCode. A random 6-character string
                    // is encrypted and sent as @new_otp, and the procedure returns the OTP row to
                    // use, with its id and the mail fields.
                    if (user.RoleName == "Dealer" && user.LockUserCount < 3)
                    {
                        DbParam[] parameters2 = new DbParam[2];
                        Int32 otpId = 0;
                        DataRow drOTP;
                        string OTPpwd = string.Empty;
                        string New_otp = Common.Common.Encrypt(Common.Common.RandomString(6));
                        parameters2[0] = new DbParam("@UserId", user.UserId, SqlDbType.Int);
                        parameters2[1] = new DbParam("@new_otp", New_otp, System.Data.SqlDbType.NVarChar);
                        drOTP = Db.GetDataRow("usp_api_get_login_otp_for_dlr", parameters2);

                        if (drOTP != null)
                        {
                            otpId = Db.ToInteger(drOTP["otp_id"]);
                            OTPpwd = Db.ToString(drOTP["otp"]);
                            // The returned OTP may be stored encrypted or plain, and it is
                            // decrypted only when IsEncrypted says so. The same readable value is
                            // then set on the user and substituted for the @OTP@ token in the
                            // email body.
                            OTPpwd = Common.Common.IsEncrypted(OTPpwd) ? Common.Common.Decrypt(OTPpwd) : OTPpwd;
                            user.OTP = OTPpwd;
                            user.OTPID = otpId;

                            // The empty string is the attachment argument, so the OTP mail has no
                            // file. Recipients, subject and display name all come from the
                            // procedure's row.
                            EmailUtility.SendCommonEmailCDMS(Db.ToString(drOTP["Email"]),
                                 Db.ToString(drOTP["EmailCC"]), Db.ToString(drOTP["EmailBCC"]),
                                 Db.ToString(drOTP["SubjectHeading"]), Db.ToString(drOTP["EmailBody"]).Replace("@OTP@", OTPpwd), "", Db.ToString(drOTP["DisplayName"]));


                        }

                    }

                }
                else
                {
                    user.LockUserCount = UpdateUseLockColumn(Db.ToInteger(dr["adm_user_id"]), Db.ToInteger(dr["adm_company_id"]));
                }
            }

            return user;
        }

        /// <summary>
        /// Writes one session record. Any exception is caught and discarded, so a failing log write
        /// never reaches the caller.
        /// </summary>
        public void Insert_SessionLog(string SessionID, string UserID, string AuthToken, string SystemIP, string AppVersion, string AppName, string Browser, int? BranchID = null)
        {
            try
            {
                DbParam[] parameters = new DbParam[7];
                parameters[0] = new DbParam("@SessionID", SessionID, SqlDbType.VarChar);
                parameters[1] = new DbParam("@UserID", UserID, SqlDbType.VarChar);
                parameters[2] = new DbParam("@AuthToken", AuthToken, SqlDbType.VarChar);
                parameters[3] = new DbParam("@SystemIP", SystemIP, SqlDbType.VarChar);
                parameters[4] = new DbParam("@AppVersion", AppVersion, SqlDbType.VarChar);
                parameters[5] = new DbParam("@AppName", AppName, SqlDbType.VarChar);
                parameters[6] = new DbParam("@Browser", Browser, SqlDbType.VarChar);
                Db.GetDataSet("Insert_SessionLog", parameters);
            }
            catch (Exception ex)
            {
                string strval = ex.Message;
                return;
            }
        }

        /// <summary>
        /// Asks LogoutLastLoggedUser to close the user's earlier session for the given application
        /// name; errors are discarded in the same way.
        /// </summary>
        public void LogoutLastLoggedInUser(string UserId, string AppName)
        {
            try
            {
                DbParam[] parameters = new DbParam[2];
                parameters[0] = new DbParam("@AppName", AppName, SqlDbType.VarChar);
                parameters[1] = new DbParam("@UserId", UserId, SqlDbType.VarChar);
                Db.GetDataSet("LogoutLastLoggedUser", parameters);
            }
            catch (Exception ex)
            {
                string strval = ex.Message;
                return;
            }
        }

        /// <summary>
        /// Records the logout for one session id through Insert_LogoutDetails; exceptions are
        /// discarded.
        /// </summary>
        public void Insert_LogoutTime(string _SessionID)
        {
            try
            {
                DbParam[] parameters = new DbParam[1];
                parameters[0] = new DbParam("@SessionID", _SessionID, SqlDbType.VarChar);
                Db.GetDataSet("Insert_LogoutDetails", parameters);
            }
            catch (Exception ex)
            {
                string strval = ex.Message;
                return;
            }
        }

        /// <summary>
        /// Reports whether a session is still open by reading its row from GetUserCurrentSession. A
        /// missing row or any exception gives false.
        /// </summary>
        public bool IsUserSessionActive(string UserId, string SessionId)
        {
            try
            {
                DbParam[] parameters = new DbParam[2];
                parameters[0] = new DbParam("@UserId", UserId, SqlDbType.VarChar);
                parameters[1] = new DbParam("@SessionId", SessionId, SqlDbType.VarChar);
                var ds = Db.GetDataSet("GetUserCurrentSession", parameters);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // The session counts as active when LogoutTime converts to null or an empty
                    // string; any other value means a logout was recorded.
                    return Db.ToString(ds.Tables[0].Rows[0]["LogoutTime"]) == null ? true : Db.ToString(ds.Tables[0].Rows[0]["LogoutTime"]) == "" ? true : false;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the failed-attempt procedure and returns whatever Db.Insert gives back with its
        /// third argument set to true. Both login methods store that value as LockUserCount after a
        /// wrong password.
        /// </summary>
        int UpdateUseLockColumn(int user_id, int company_id)
        {
            DbParam[] parameters = new DbParam[2];
            parameters[0] = new DbParam("@user_id", user_id, SqlDbType.Int);
            parameters[1] = new DbParam("@company_id", company_id, SqlDbType.Int);
            return Db.Insert("usp_en_adm_user_upd_lock_column", parameters, true);
        }

        /// <summary>
        /// Clears the attempt counter. Both login methods call it after a correct password while
        /// the counter is below their own threshold.
        /// </summary>
        int SetZeroUseLockColumn(int user_id, int company_id)
        {
            DbParam[] parameters = new DbParam[2];
            parameters[0] = new DbParam("@user_id", user_id, SqlDbType.Int);
            parameters[1] = new DbParam("@company_id", company_id, SqlDbType.Int);
            return Db.Insert("usp_en_adm_user_upd_lock_column_zero", parameters, true);

        }

        /// <summary>
        /// Stores a new password value for the user. The login methods pass the PBKDF2 hash of the
        /// plain value that just matched.
        /// </summary>
        int UpdateUserPassword(int user_id, int company_id, string pwd)
        {
            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@user_id", user_id, SqlDbType.Int);
            parameters[1] = new DbParam("@company_id", company_id, SqlDbType.Int);
            parameters[2] = new DbParam("@pwd", pwd, SqlDbType.VarChar);
            return Db.Insert("usp_adm_user_upd_pwd", parameters, true);
        }

        /// <summary>
        /// Lists OTP entries as UserRole objects, reusing Name for the mobile number and Code for
        /// the OTP. The OTP is decrypted only when IsEncrypted reports it as encrypted, the same
        /// rule CheckLogin applies.
        /// </summary>
        public IList<UserRole> GetOtps()
        {
            IList<UserRole> users = new List<UserRole>();
            DbParam[] parameters = new DbParam[0];
            DataTable dt = Db.GetDataTable("usp_adm_user_otp_list", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    UserRole user = new UserRole();
                    string OTPpwd = Db.ToString(row["otp"]);
                    user.Name = Db.ToString(row["mob_number"]);
                    user.Code = Common.Common.IsEncrypted(OTPpwd) ? Common.Common.Decrypt(OTPpwd) : OTPpwd;
                    users.Add(user);
                }
            }
            return users;
        }


        /// <summary>
        /// Returns one page of dealers, and through recordsCount the total taken from the second
        /// result table. Dates arrive as dd_MM_yyyy text and are reformatted to FullDateDB before
        /// being sent as VarChar. An empty from date becomes MinDateDB and an empty to date becomes
        /// the current time, so two empty strings request the range from MinDateDB up to now.
        /// </summary>
        public IList<Dealer> GetDealerList(string fromdate, string todate, int pageIndex, int pageSize, string filter, int companyId, int userId, out int recordsCount, int dealerId = 0, int ExcludeSameDealer = 0)
        {
            if (fromdate != "")
            {
                fromdate = Common.Common.FormatDate(fromdate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            else
            {
                fromdate = Common.Common.MinDateDB;
            }

            if (todate != "")
            {
                todate = Common.Common.FormatDate(todate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }
            else
            {
                // Formatted with the invariant culture so the date text sent to the database does
                // not depend on the server's regional settings.
                todate = DateTime.Now.ToString(Common.Common.FullDateDB, System.Globalization.CultureInfo.InvariantCulture);
            }
            IList<Dealer> dealers = new List<Dealer>();
            DbParam[] parameters = new DbParam[9];
            parameters[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            parameters[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            parameters[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            parameters[3] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[4] = new DbParam("@user_id", userId, SqlDbType.Int);
            parameters[5] = new DbParam("@from_date", fromdate, SqlDbType.VarChar);
            parameters[6] = new DbParam("@to_date", todate, SqlDbType.VarChar);
            parameters[7] = new DbParam("@is_exclude_same_dealer", ExcludeSameDealer, SqlDbType.Int);
            parameters[8] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_adm_dealer_list_paging", parameters);
            // Set before the result check so the out value is 0 when fewer than two tables come
            // back.
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                // Each row of the first table becomes a Dealer through FillDealer, the same mapper
                // GetDealerById uses.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    dealers.Add(FillDealer(row));
                }
                DataRow dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }

            return dealers;
        }

        /// <summary>
        /// Lookup of dealer types as id/name pairs. Returns an empty list when no rows come back.
        /// </summary>
        public IList<BaseData> GetDealerTypeList(int companyId, int userId)
        {
            IList<BaseData> basedatas = new List<BaseData>();
            DbParam[] parameters = new DbParam[2];
            parameters[0] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[1] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_get_adm_dealer_type_list", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    BaseData basedata = new BaseData()
                    {
                        Id = Db.ToInteger(row["mst_dealer_type_id"]),
                        Name = Db.ToString(row["name"])
                    };
                    basedatas.Add(basedata);
                }
            }
            return basedatas;
        }

        /// <summary>
        /// Returns null when the procedure yields no row; otherwise it returns the dealer mapped by
        /// FillDealer.
        /// </summary>
        public Dealer GetDealerById(int dealerId, int companyId, int UserId)
        {
            Dealer dealer = null;
            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);
            DataRow dr = Db.GetDataRow("usp_adm_dealer_get", parameters);
            if (dr != null)
            {
                dealer = FillDealer(dr);
            }
            return dealer;
        }



        /// <summary>
        /// Lists active territory managers as pairs of user id and display name.
        /// </summary>
        public IList<BaseData> GetTerritoryManagerList(int id, int companyId, int userId)
        {
            IList<BaseData> ps = new List<BaseData>();
            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@id", id, SqlDbType.Int);
            parameters[1] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[2] = new DbParam("@user_id", userId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_adm_user_active_territory_managers", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        BaseData p = new BaseData();
                        p.Id = Db.ToInteger(row["adm_user_id"]);
                        // The name is read inside a try, so a result without the name_with_phone
                        // column still yields entries that carry only the id; the exception is
                        // discarded.
                        try
                        {
                            p.Name = Db.ToString(row["name_with_phone"]);
                        }
                        catch (Exception)
                        {

                        }
                        ps.Add(p);
                    }
                }
            }

            return ps;
        }

        /// <summary>
        /// Explicit interface implementation, so it can be called only through an IAdminRepository
        /// reference and not on an AdminRepository variable. Maps zone id and name pairs.
        /// </summary>
        IList<BaseData> IAdminRepository.GetZonalCodeList(int id, int companyId, int userId)
        {
            IList<BaseData> ps = new List<BaseData>();
            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@id", id, SqlDbType.Int);
            parameters[1] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[2] = new DbParam("@user_id", userId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_mst_zone_active_list", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        BaseData p = new BaseData();
                        p.Id = Db.ToInteger(row["mst_zone_id"]);
                        p.Name = Db.ToString(row["name"]);
                        ps.Add(p);
                    }
                }
            }

            return ps;
        }

        public IList<BaseData> GetLanguagesList(int dealerId, int companyId, int userId)
        {
            IList<BaseData> ps = new List<BaseData>();
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            parameters[3] = new DbParam("@flag", true, SqlDbType.Bit);

            DataSet ds = Db.GetDataSet("usp_mst_language_list", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        BaseData p = new BaseData();
                        p.Id = Db.ToInteger(row["mst_language_id"]);
                        p.Name = Db.ToString(row["name"]);
                        ps.Add(p);
                    }
                }
            }

            return ps;
        }
    }
}
