/*
 * Reads and writes login, OTP, device, app-version, dealer and SMS-configuration data by calling
 * stored procedures through the Db helper and copying the returned columns, by name, onto business
 * objects. Each method builds a DbParam array, runs one procedure and maps the first row, plus any
 * later result sets it expects. When nothing comes back, a method returns null, zero or an empty
 * object, depending on the method. The OTP flow has two steps: a GetOTP variant returns an otp_id
 * with the current code, and a ValidateOTP variant later takes an id and the code the user entered
 * and builds the logged-in user with token, roles, permissions and dealers. The class holds no
 * fields, and GetOTP is the only method that writes shared state, the dealer id in the ASP.NET
 * application cache.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

namespace Zalbevan.CDMS.Repository.Implementations.Account
{
    /// <summary>
    /// Holds no instance state. Every method does its own database round trip, so the order in
    /// which methods are called only matters through what the stored procedures themselves record.
    /// </summary>
    public class AccountRepository : Contracts.Account.IAccountRepository
    {
        /// <summary>
        /// Creates a candidate code and sends it to the procedure, both plain and encrypted,
        /// together with the phone number. The procedure decides which code is current, so the code
        /// returned through otp comes from the result row and need not equal the generated one.
        /// Returns the row's otp_id, or 0 with otp left as an empty string when no row comes back.
        /// </summary>
        public int GetOTP(string phno, out string otp)
        {
            DbParam[] parameters = new DbParam[3];
            int otp_id = 0;
            otp = "";
            // A configured OTPLength of zero or less falls back to 6. For example, OTPLength 4
            // asks RandomNumber for length 4, while OTPLength 0 or -1 asks for length 6.
            string newOTP = Common.Common.RandomNumber(Common.Common.OTPLength > 0 ? Common.Common.OTPLength : 6);

            parameters[0] = new DbParam("@phno", phno, SqlDbType.VarChar);
            parameters[1] = new DbParam("@new_otp", newOTP, SqlDbType.NVarChar);
            parameters[2] = new DbParam("@encrypted_otp", Common.Common.Encrypt(newOTP), SqlDbType.NVarChar);

            DataRow dr = Db.GetDataRow("usp_api_get_login_otp", parameters);
            if (dr != null)
            {
                otp_id = Db.ToInteger(dr["otp_id"]);
                otp = Db.ToString(dr["otp"]);
                // The stored code may be held either encrypted or plain. IsEncrypted picks the
                // branch, so the caller gets the decrypted form whenever the column holds an
                // encrypted value.
                otp = Common.Common.IsEncrypted(otp) ? Common.Common.Decrypt(otp) : otp;

                int dealer_id = Db.ToInteger(dr["dealer_id"]);
                // HttpContext.Current is only set while an HTTP request is being handled, so this
                // line needs a request context. The ASP.NET Cache is application-wide and this key
                // is the same for every caller, so each successful call overwrites the previous
                // dealer id.
                HttpContext.Current.Cache["dealer_id"] = dealer_id;
            }

            return otp_id;
        }

        public int GetOTPCCR(string phno, out string otp)
        {
            DbParam[] parameters = new DbParam[2];
            int otp_id = 0;
            otp = "";
            // The generated code is encrypted right away, so this method never keeps the plain
            // code. The caller receives a readable code only by decrypting the otp column that
            // comes back.
            string newOTP = Common.Common.Encrypt(Common.Common.RandomNumber(Common.Common.OTPLength > 0 ? Common.Common.OTPLength : 6));

            parameters[0] = new DbParam("@phno", phno, SqlDbType.VarChar);
            parameters[1] = new DbParam("@new_otp", newOTP, SqlDbType.NVarChar);

            DataRow dr = Db.GetDataRow("usp_api_get_login_otp_for_ccr_user", parameters);
            if (dr != null)
            {
                otp_id = Db.ToInteger(dr["otp_id"]);
                otp = Db.ToString(dr["otp"]);
                otp = Common.Common.IsEncrypted(otp) ? Common.Common.Decrypt(otp) : otp;
            }

            return otp_id;
        }

        /// <summary>
        /// Checks an id and code pair through usp_api_validate_otp, passing the device type and key
        /// along. On success it returns a user built from up to five result sets: user row,
        /// permissions, roles, dealers, and dealer employees. Returns null when the first table is
        /// missing or empty.
        /// </summary>
        public LoggedInAPIUser ValidateOTP(int id, string otp, int? devicetype, string devicekey)
        {
            DbParam[] parameters = new DbParam[4];
            LoggedInAPIUser user = null;

            parameters[0] = new DbParam("@id", id, SqlDbType.Int);
            parameters[1] = new DbParam("@otp", otp, SqlDbType.VarChar);
            parameters[2] = new DbParam("@devicetype", devicetype, SqlDbType.Int);
            parameters[3] = new DbParam("@devicekey", devicekey, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_api_validate_otp", parameters);
            // A missing data set, zero tables or an empty first table all mean validation failed,
            // and user stays null. Only the first row of table 0 is read, even if there are more.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                user = new LoggedInAPIUser();

                string dealerEmail = dr["dealer_email"].ToString();

                user.UserId = Db.ToInteger(dr["adm_user_id"]);
                user.ContextId = Db.ToInteger(dr["context_id"]);
                user.UserName = Db.ToString(dr["username"]);
                user.Email = Db.ToString(dr["email"]);
                user.RoleId = Db.ToInteger(dr["adm_role_id"]);
                user.RoleCode = Db.ToString(dr["rolecode"]);
                user.RoleName = Db.ToString(dr["rolename"]);
                // These lines assign straight into user.Dealer and user.Dealer.Company. They
                // depend on LoggedInAPIUser having those nested objects already created, because a
                // null there would throw here.
                user.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                user.Dealer.Code = Db.ToString(dr["dealer_code"]);
                user.Dealer.DealerName = Db.ToString(dr["dealername"]);
                user.Dealer.DealerLocation = Db.ToString(dr["dealer_location"]);
                user.Dealer.StateId = Db.ToInteger(dr["dealer_state_id"]);
                user.Dealer.StateName = Db.ToString(dr["dealer_state_name"]);
                user.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                user.Dealer.Company.CompanyName = Db.ToString(dr["companyname"]);

                user.Token = Db.ToString(dr["token"]);
                user.EmployeeStateId = Db.ToInteger(dr["emp_state_id"]);
                user.EmployeeStateName = Db.ToString(dr["emp_state_name"]);
                user.BranchId = Db.ToInteger(dr["branch_id"]);
                user.BranchName = Db.ToString(dr["branch_name"]);
                user.isFMEnable = Db.ToBoolean(dr["isFMEnable"]);
                user.Dealer.DealerEmail = Db.ToString(dr["dealer_email"]);

                var img = Db.ToString(dr["image_name"]);

                // Builds the image path only when a file name is present. EmployeeImageGetPath is
                // formatted with {0} as the company id and {1} as the dealer id, and the file name
                // is appended after formatting. An empty name gives an empty Image rather than a
                // bare folder path.
                user.Image = (
                img != ""
                ? string.Format(Common.Common.EmployeeImageGetPath, user.Dealer.Company.CompanyId, user.Dealer.DealerId) + img
                : ""
                );

                // Table 1 holds one menu permission per row. The Can* flags are copied as strings
                // exactly as returned, with no conversion to booleans, so callers compare them in
                // whatever form the procedure produces.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow rPerm in ds.Tables[1].Rows)
                    {
                        UserPermission permission = new UserPermission();

                        permission.MenuId = Db.ToInteger(rPerm["MenuId"]);
                        permission.MenuCode = Db.ToString(rPerm["MenuCode"]);
                        permission.MenuName = Db.ToString(rPerm["MenuName"]);
                        permission.ParentId = Db.ToInteger(rPerm["MenuParentLevel"]);
                        permission.CanAdd = Db.ToString(rPerm["CanAdd"]);
                        permission.CanDelete = Db.ToString(rPerm["CanDelete"]);
                        permission.CanPrint = Db.ToString(rPerm["CanPrint"]);
                        permission.CanUpdate = Db.ToString(rPerm["CanUpdate"]);
                        permission.CanView = Db.ToString(rPerm["CanView"]);

                        user.UserPermissions.Add(permission);
                    }
                }
                // Table 2 lists every role assigned to the user. This is separate from the single
                // RoleId and RoleCode read from the first row.
                if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow rRole in ds.Tables[2].Rows)
                    {
                        UserRole role = new UserRole();

                        role.Id = Db.ToInteger(rRole["adm_role_id"]);
                        role.Code = Db.ToString(rRole["code"]);
                        role.Name = Db.ToString(rRole["name"]);

                        user.Roles.Add(role);
                    }
                }
                // Table 3 gives one row per dealer the user can act for. Each dealer's employees
                // are taken from table 4 by matching the dealer id.
                if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                {
                    foreach (DataRow rDealer in ds.Tables[3].Rows)
                    {
                        UserDealer dealer = new UserDealer();

                        dealer.DealerId = Db.ToInteger(rDealer["adm_dealer_id"]);
                        dealer.Code = Db.ToString(rDealer["code"]);
                        dealer.Name = Db.ToString(rDealer["name"]);
                        dealer.Location = Db.ToString(rDealer["city_name"]);
                        dealer.IsCDMS = Db.ToString(rDealer["is_cdms"]);


                        // DataTable.Select applies a filter expression. For dealer 12 the
                        // expression is "adm_dealer_id=12", and it returns every row of table 4
                        // for that dealer, or an empty array. That leaves the dealer with no
                        // employees.
                        DataRow[] employees = ds.Tables[4].Select(string.Format("adm_dealer_id={0}", dealer.DealerId));
                        if (employees != null && employees.Any())
                        {
                            foreach (DataRow dr1 in employees)
                            {
                                UserDealerSalesManager employee = new UserDealerSalesManager();

                                employee.EmployeeId = Db.ToInteger(dr1["mst_employee_id"]);
                                employee.UserId = Db.ToInteger(dr1["adm_user_id"]);
                                employee.Name = Db.ToString(dr1["name"]);

                                dealer.Employees.Add(employee);
                            }
                        }

                        user.Dealers.Add(dealer);
                    }
                }

            }

            return user;
        }

        /// <summary>
        /// Looks up a user by session token and fills a smaller profile than ValidateOTP: identity,
        /// role, dealer, company, token and permissions only. No roles, dealers, branch, state or
        /// image are loaded. Returns null when the procedure returns no row.
        /// </summary>
        public LoggedInAPIUser ValidateToken(string token)
        {
            DbParam[] parameters = new DbParam[1];
            LoggedInAPIUser user = null;

            parameters[0] = new DbParam("@token", token, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_api_validate_token", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                user = new LoggedInAPIUser();

                user.UserId = Db.ToInteger(dr["adm_user_id"]);
                user.UserName = Db.ToString(dr["username"]);
                user.Email = Db.ToString(dr["email"]);
                user.RoleId = Db.ToInteger(dr["adm_role_id"]);
                user.RoleName = Db.ToString(dr["rolename"]);
                user.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                user.Dealer.DealerName = Db.ToString(dr["dealername"]);
                user.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                user.Dealer.Company.CompanyName = Db.ToString(dr["companyname"]);

                user.Token = Db.ToString(dr["token"]);

                // Permissions come from table 1 in the same layout ValidateOTP reads. This keeps
                // token-based and OTP-based logins consistent for menu access checks.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow rPerm in ds.Tables[1].Rows)
                    {
                        UserPermission permission = new UserPermission();

                        permission.MenuId = Db.ToInteger(rPerm["MenuId"]);
                        permission.MenuCode = Db.ToString(rPerm["MenuCode"]);
                        permission.MenuName = Db.ToString(rPerm["MenuName"]);
                        permission.ParentId = Db.ToInteger(rPerm["MenuParentLevel"]);
                        permission.CanAdd = Db.ToString(rPerm["CanAdd"]);
                        permission.CanDelete = Db.ToString(rPerm["CanDelete"]);
                        permission.CanPrint = Db.ToString(rPerm["CanPrint"]);
                        permission.CanUpdate = Db.ToString(rPerm["CanUpdate"]);
                        permission.CanView = Db.ToString(rPerm["CanView"]);

                        user.UserPermissions.Add(permission);
                    }
                }
            }

            return user;
        }

        /// <summary>
        /// Sends the user, dealer and company ids to usp_api_upd_rcnm_dealer and returns
        /// Db.Insert's integer result unchanged. The company id is bound as VarChar even though the
        /// other two ids are Int.
        /// </summary>
        public int UpdateRCNMDealer(M_UpdateRCNMDealer_Request request)
        {
            DbParam[] parameters = new DbParam[3];

            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.VarChar);

            return Db.Insert("usp_api_upd_rcnm_dealer", parameters, true);
        }
        /// <summary>
        /// Compares the client's OS type, version id and version number against the procedure's
        /// answer. The procedure's result code is passed back through output. A response object is
        /// built only when that code is positive; otherwise the method returns null.
        /// </summary>
        public M_App_Version_Response VersionCheck(M_App_Version_Request request, ref int output)
        {
            M_App_Version_Response response = null;

            DbParam[] parameters = new DbParam[7];

            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.VarChar);
            parameters[3] = new DbParam("@os_type", request.OSType, SqlDbType.VarChar);
            parameters[4] = new DbParam("@version_id", request.VersionId, SqlDbType.VarChar);
            parameters[5] = new DbParam("@version_no", request.VersionNo, SqlDbType.Decimal);
            parameters[6] = new DbParam("@mob_number", request.MobileNumber, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_api_app_version_check", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];

                // output is written only when a row comes back. If no row is returned, the
                // caller's value passes through untouched, so callers should set it before the
                // call.
                output = Db.ToInteger(dr["result"]);

                if (output > 0)
                {
                    response = new M_App_Version_Response();

                    response.VersionId = Db.ToInteger(dr["mst_app_version_id"]);
                    response.VersionNo = Db.ToDecimal(dr["version_no"]);
                    // Matching the latest version cancels any mandatory flag. For example, a
                    // request with 2.1 against a returned 2.1 gives IsMandatory 0. A request with
                    // 2.0 against 2.1 with is_mandatory 1 gives 1.
                    response.IsMandatory = request.VersionNo == response.VersionNo ? 0 : Db.ToInteger(dr["is_mandatory"]);
                    response.IsOneTime = Db.ToInteger(dr["is_one_time"]);
                    response.Title = Db.ToString(dr["version_title"]);
                    response.Text = Db.ToString(dr["version_text"]);
                    response.IsPlaceOrder = Db.ToString(dr["IsPlaceOrder"]);
                    response.PlaceOrderMsg = Db.ToString(dr["PlaceOrderMsg"]);
                    response.ClosureDate = Db.ToString(dr["ClosureDate"]);
                    response.isFMEnable = Db.ToBoolean(dr["isFMEnable"]);
                }

            }

            return response;
        }

        /// <summary>
        /// Lists the dealers tied to a mobile number. It always returns a SubsidyDealer whose list
        /// is non-null, and the list is empty when the procedure returns no rows.
        /// </summary>
        public SubsidyDealer GetSubsidyDealer(string MobileNo)
        {
            SubsidyDealer subsidyDealer = new SubsidyDealer();
            List<SubsidyDealerDetails> subsidyDealerDetailsList = new List<SubsidyDealerDetails>();
            DbParam[] parameters = new DbParam[1];

            parameters[0] = new DbParam("@MobileNo", MobileNo, SqlDbType.VarChar);

            var ds = Db.GetDataSet("usp_enhance_get_subsidy_dealers", parameters);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    SubsidyDealerDetails subsidyDealerDetails = new SubsidyDealerDetails();

                    subsidyDealerDetails.DealerId = Db.ToInteger(dr["DealerId"]);
                    subsidyDealerDetails.DealerName = Db.ToString(dr["DealerName"]);
                    subsidyDealerDetails.DealerCode = Db.ToString(dr["DealerCode"]);
                    subsidyDealerDetails.Location = Db.ToString(dr["Location"]);
                    // object.Equals compares the boxed cell value by both type and value. So only
                    // an Int32 1 or a Boolean true gives true. DBNull, 0, false, or a 1 of another
                    // numeric type such as byte or long all give false.
                    subsidyDealerDetails.isSubsidy = (dr["isSubsidy"].Equals(1) ||dr["isSubsidy"].Equals(true)) ? true : false;
                    subsidyDealerDetails.isGramPanchayat = (dr["isGramPanchayat"].Equals(1) || dr["isGramPanchayat"].Equals(true)) ? true : false;
                    subsidyDealerDetails.EmployeeId = Db.ToInteger(dr["EmployeeId"]);
                    subsidyDealerDetails.BranchId = Db.ToInteger(dr["BranchId"]);
                    subsidyDealerDetails.ContextID = Db.ToInteger(dr["ContextID"]);

                    subsidyDealerDetailsList.Add(subsidyDealerDetails);

                }
            }

            subsidyDealer.subsidyDealers = subsidyDealerDetailsList;

            return subsidyDealer;
        }

        /// <summary>
        /// Sends the user id and new device key to the procedure and reports the outcome as one of
        /// three fixed strings: "Record Updated", "Record not updated" or "Error". Callers have to
        /// compare these strings exactly.
        /// </summary>
        public string UpdateDeviceKey(int id, string devicekey)
        {
            string output = "Record Updated";
            try
            {             
                DbParam[] parameters = new DbParam[2];

                parameters[0] = new DbParam("@UserId", id, SqlDbType.Int);
                parameters[1] = new DbParam("@devicekey", devicekey, SqlDbType.VarChar);


                DataSet ds = Db.GetDataSet("usp_api_en_UpdateDeviceKey", parameters);
                // Success is judged only by whether the procedure returns at least one row. The
                // contents of that row are not read.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    output = "Record Updated";
                }
                else
                {
                    output = "Record not updated";
                }
            }
            catch(Exception)
            {
                // Any exception from the call or the parameter setup is caught and its details are
                // discarded. Only the string "Error" reaches the caller.
                output = "Error";
            }
            return output;
        }
        /// <summary>
        /// Identifies a job-card user by mobile number alone, with no OTP or token. It fills
        /// identity, role, dealer, company, branch, state and image, but no token or permissions.
        /// Returns null when there is no row.
        /// </summary>
        public LoggedInAPIUser ValidateJobcardLogin(string mobileNo)
        {
            DbParam[] parameters = new DbParam[1];
            LoggedInAPIUser user = null;

            parameters[0] = new DbParam("@mobileNo", mobileNo, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_api_validate_jobcard_login", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                user = new LoggedInAPIUser();


                user.UserId = Db.ToInteger(dr["adm_user_id"]);
                user.UserName = Db.ToString(dr["username"]);
                user.Email = Db.ToString(dr["email"]);
                user.RoleId = Db.ToInteger(dr["adm_role_id"]);
                user.RoleCode = Db.ToString(dr["rolecode"]);
                user.RoleName = Db.ToString(dr["rolename"]);
                user.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                user.Dealer.Code = Db.ToString(dr["dealer_code"]);
                user.Dealer.DealerName = Db.ToString(dr["dealername"]);
                user.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                user.Dealer.Company.CompanyName = Db.ToString(dr["companyname"]);
                user.BranchId = Db.ToInteger(dr["branch_id"]);
                user.BranchName = Db.ToString(dr["branch_name"]);

                user.Dealer.DealerLocation = Db.ToString(dr["dealer_location"]);
                user.Dealer.StateId = Db.ToInteger(dr["dealer_state_id"]);
                user.Dealer.StateName = Db.ToString(dr["dealer_state_name"]);

                user.EmployeeStateId = Db.ToInteger(dr["emp_state_id"]);
                user.EmployeeStateName = Db.ToString(dr["emp_state_name"]);

                var img = Db.ToString(dr["image_name"]);

                user.Image = (
                    img != ""
                    ? string.Format(Common.Common.EmployeeImageGetPath, user.Dealer.Company.CompanyId, user.Dealer.DealerId) + img
                    : ""
                    );
            }

            return user;
        }

        /// <summary>
        /// Sends the username and password, exactly as given, to usp_check_CCR_login. It fills only
        /// the user id, name, email, role code and dealer id. Returns null when the procedure
        /// returns no row.
        /// </summary>
        public LoggedInAPIUser CCRLogin(GetOTPCCRRequest objGetOTPRequest)
        {
            DbParam[] parameters = new DbParam[2];
            LoggedInAPIUser user = null;

            parameters[0] = new DbParam("@Username", objGetOTPRequest.Username, SqlDbType.VarChar);
            parameters[1] = new DbParam("@Password", objGetOTPRequest.Password, SqlDbType.VarChar);

            
            DataSet ds = Db.GetDataSet("usp_check_CCR_login", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                user = new LoggedInAPIUser();

                user.UserId = Db.ToInteger(dr["adm_user_id"]);
                user.UserName = Db.ToString(dr["username"]);
                user.Email = Db.ToString(dr["email"]);
                user.RoleCode = Db.ToString(dr["rolecode"]);
                user.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
            }

            return user;
        }

        /// <summary>
        /// The CCR counterpart of ValidateOTP. The entered code is sent both plain and encrypted,
        /// so the procedure can match it whichever way the code was stored. The result sets sit one
        /// position earlier than in ValidateOTP because there is no permissions table.
        /// </summary>
        public LoggedInAPIUser ValidateOTPCCR(int id, string otp, int? devicetype, string devicekey)
        {
            DbParam[] parameters = new DbParam[5];
            LoggedInAPIUser user = null;

            parameters[0] = new DbParam("@id", id, SqlDbType.Int);
            parameters[1] = new DbParam("@otp", otp, SqlDbType.VarChar);
            // The entered code is encrypted here on the caller's side. This matches GetOTPCCR,
            // which hands only the encrypted form of a new code to the database.
            parameters[2] = new DbParam("@encrypted_otp", Common.Common.Encrypt(otp), SqlDbType.NVarChar);
            parameters[3] = new DbParam("@devicetype", devicetype, SqlDbType.Int);
            parameters[4] = new DbParam("@devicekey", devicekey, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_api_validate_otp_ccr", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                user = new LoggedInAPIUser();
                
                
                user.UserId = Db.ToInteger(dr["adm_user_id"]);
                user.ContextId = Db.ToInteger(dr["context_id"]);
                user.UserName = Db.ToString(dr["username"]);
                user.Email = Db.ToString(dr["email"]);
                user.RoleId = Db.ToInteger(dr["adm_role_id"]);
                user.RoleCode = Db.ToString(dr["rolecode"]);
                user.RoleName = Db.ToString(dr["rolename"]);
                user.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                user.Dealer.Code = Db.ToString(dr["dealer_code"]);
                user.Dealer.DealerName = Db.ToString(dr["dealername"]);
                user.Dealer.DealerLocation = Db.ToString(dr["dealer_location"]);
                user.Dealer.StateId = Db.ToInteger(dr["dealer_state_id"]);
                user.Dealer.StateName = Db.ToString(dr["dealer_state_name"]);
                user.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                user.Dealer.Company.CompanyName = Db.ToString(dr["companyname"]);

                user.Token = Db.ToString(dr["token"]);
                user.EmployeeStateId = Db.ToInteger(dr["emp_state_id"]);
                user.EmployeeStateName = Db.ToString(dr["emp_state_name"]);
                user.BranchId = Db.ToInteger(dr["branch_id"]);
                user.BranchName = Db.ToString(dr["branch_name"]);

                // Here table 1 holds roles, table 2 dealers and table 3 dealer employees. In
                // ValidateOTP the same data sits in tables 2, 3 and 4.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow rRole in ds.Tables[1].Rows)
                    {
                        UserRole role = new UserRole();

                        role.Id = Db.ToInteger(rRole["adm_role_id"]);
                        role.Code = Db.ToString(rRole["code"]);
                        role.Name = Db.ToString(rRole["name"]);

                        user.Roles.Add(role);
                    }
                }
                if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow rDealer in ds.Tables[2].Rows)
                    {
                        UserDealer dealer = new UserDealer();

                        dealer.DealerId = Db.ToInteger(rDealer["adm_dealer_id"]);
                        dealer.Code = Db.ToString(rDealer["code"]);
                        dealer.Name = Db.ToString(rDealer["name"]);
                        dealer.Location = Db.ToString(rDealer["city_name"]);
                        dealer.IsCDMS = Db.ToString(rDealer["is_cdms"]);


                        // Employees are filtered from table 3 with the same "adm_dealer_id=N"
                        // expression as in ValidateOTP.
                        DataRow[] employees = ds.Tables[3].Select(string.Format("adm_dealer_id={0}", dealer.DealerId));
                        if (employees != null && employees.Any())
                        {
                            foreach (DataRow dr1 in employees)
                            {
                                UserDealerSalesManager employee = new UserDealerSalesManager();

                                employee.EmployeeId = Db.ToInteger(dr1["mst_employee_id"]);
                                employee.UserId = Db.ToInteger(dr1["adm_user_id"]);
                                employee.Name = Db.ToString(dr1["name"]);

                                dealer.Employees.Add(employee);
                            }
                        }

                        user.Dealers.Add(dealer);
                    }
                }

            }

            return user;
        }

        /// <summary>
        /// Calls a procedure with no parameters and maps only its first row. When the table is
        /// empty or missing, the result is a new SMSEntity with default values rather than null.
        /// </summary>
        public SMSEntity GetSMSConfiguration()
        {
            SMSEntity objSMSEntity = new SMSEntity();
            DbParam[] parameters = new DbParam[0];

            DataTable dt = Db.GetDataTable("usp_Get_SMS_Configuration", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];

                objSMSEntity.SMS_Contact_No = Db.ToString(dr["SMS_Contact_No"]);
                objSMSEntity.SMS_Gateway_API = Db.ToString(dr["SMS_Gateway_API"]);
                objSMSEntity.SMS_Gateway_ID = Db.ToInteger(dr["SMS_Gateway_ID"]);
                objSMSEntity.SMS_Template_Id = Db.ToString(dr["SMS_Template_Id"]);
                objSMSEntity.SMS_Gateway_Provider_Name = Db.ToString(dr["SMS_Gateway_Provider_Name"]);
                objSMSEntity.SMS_Text = Db.ToString(dr["SMS_Text"]);
                // Is_Active is true only when the column converts to exactly 1. Any other value,
                // such as 0 or 2, gives false.
                objSMSEntity.Is_Active = Db.ToInteger(dr["Is_Active"]) == 1 ? true : false;
                objSMSEntity.Module = Db.ToString(dr["Module"]);
            }
            return objSMSEntity;
        }

        /// <summary>
        /// Fetches the template id, name and text for the given template name from
        /// usp_fetch_sms_text. It returns an object with default fields, not null, when no row
        /// matches, so callers need to check the fields before sending.
        /// </summary>
        public SMS_Text_Entity FetchSMS_DLT(string Template_name)
        {            
            SMS_Text_Entity obj = new SMS_Text_Entity();
            DbParam[] parameters = new DbParam[1];
            parameters[0] = new DbParam("@Template_name", Template_name, SqlDbType.VarChar);

            DataTable dt = Db.GetDataTable("usp_fetch_sms_text", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];

                obj.SMS_Template_Id = Db.ToString(dr["template_id"]);
                obj.SMS_Template_Name = Db.ToString(dr["template_name"]);
                obj.SMS_Text = Db.ToString(dr["sms_text"]);
            }

            return obj;
        }

        /// <summary>
        /// Identifies a sales-term user by mobile number through usp_slst_validate_salesterm_login.
        /// It maps the same columns as ValidateJobcardLogin, including the image path rule, and
        /// returns null when there is no row.
        /// </summary>
        public LoggedInAPIUser ValidateSaleOrderLogin(string mobileNo)
        {
            DbParam[] parameters = new DbParam[1];
            LoggedInAPIUser user = null;

            parameters[0] = new DbParam("@mobileNo", mobileNo, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_slst_validate_salesterm_login", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                user = new LoggedInAPIUser();


                user.UserId = Db.ToInteger(dr["adm_user_id"]);
                user.UserName = Db.ToString(dr["username"]);
                user.Email = Db.ToString(dr["email"]);
                user.RoleId = Db.ToInteger(dr["adm_role_id"]);
                user.RoleCode = Db.ToString(dr["rolecode"]);
                user.RoleName = Db.ToString(dr["rolename"]);
                user.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                user.Dealer.Code = Db.ToString(dr["dealer_code"]);
                user.Dealer.DealerName = Db.ToString(dr["dealername"]);
                user.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                user.Dealer.Company.CompanyName = Db.ToString(dr["companyname"]);
                user.BranchId = Db.ToInteger(dr["branch_id"]);
                user.BranchName = Db.ToString(dr["branch_name"]);

                user.Dealer.DealerLocation = Db.ToString(dr["dealer_location"]);
                user.Dealer.StateId = Db.ToInteger(dr["dealer_state_id"]);
                user.Dealer.StateName = Db.ToString(dr["dealer_state_name"]);

                user.EmployeeStateId = Db.ToInteger(dr["emp_state_id"]);
                user.EmployeeStateName = Db.ToString(dr["emp_state_name"]);

                var img = Db.ToString(dr["image_name"]);

                user.Image = (
                    img != ""
                    ? string.Format(Common.Common.EmployeeImageGetPath, user.Dealer.Company.CompanyId, user.Dealer.DealerId) + img
                    : ""
                    );
            }

            return user;
        }

        /// <summary>
        /// Same steps as GetOTP against the sale-portal procedure: the code is sent plain and
        /// encrypted, and the returned code is decrypted when encrypted. Unlike GetOTP, it does not
        /// write the dealer id to the application cache. Returns 0 with otp empty when no row comes
        /// back.
        /// </summary>
        public int GetOTPSalePortal(string phno, out string otp)
        {
            DbParam[] parameters = new DbParam[3];
            int otp_id = 0;
            otp = "";
            string newOTP = Common.Common.RandomNumber(Common.Common.OTPLength > 0 ? Common.Common.OTPLength : 6);

            parameters[0] = new DbParam("@phno", phno, SqlDbType.VarChar);
            parameters[1] = new DbParam("@new_otp", newOTP, SqlDbType.NVarChar);
            parameters[2] = new DbParam("@encrypted_otp", Common.Common.Encrypt(newOTP), SqlDbType.NVarChar);

            DataRow dr = Db.GetDataRow("usp_api_get_login_otp_sale_portal", parameters);
            if (dr != null)
            {
                otp_id = Db.ToInteger(dr["otp_id"]);
                otp = Db.ToString(dr["otp"]);
                otp = Common.Common.IsEncrypted(otp) ? Common.Common.Decrypt(otp) : otp;
            }

            return otp_id;
        }

    }
}
