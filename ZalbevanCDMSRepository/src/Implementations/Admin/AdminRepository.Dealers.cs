/*
 * Handles the dealer part of the admin repository: saving one dealer or a bulk table, checking OEM
 * codes and user names, deleting, changing a dealer password, and reading dealer-related lookup
 * lists. Each public method fills a DbParam array, calls one stored procedure through Db, and
 * reads the first table of the result; the password change is the one method that calls two
 * procedures in sequence. Private Fill helpers turn a DataRow into a Dealer or EmployeeAdmin with
 * different column sets. SaveDealer and BulkSaveDealer catch exceptions and report failure through
 * their return value. The remaining methods let exceptions reach the caller, and the list methods
 * return an empty list when no rows come back.
 */
using Zalbevan.CDMS.Repository.Contracts.Admin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Zalbevan.CDMS.Repository;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {

        #region Dealer

        /// <summary>
        /// Sends every dealer field to one procedure and returns its Result/Message pair. It
        /// returns null on any exception, such as a null OEMDealerCode, DistictId or TehsilId (each
        /// is trimmed without a null check), an unfilled array slot, or an empty first table. If
        /// the DataSet is null or has no tables, the caller gets a DealerResult that was never
        /// filled in.
        /// </summary>
        public DealerResult SaveDealer(Dealer dealer)
        {
            DealerResult dealerResult = new DealerResult();
            try
            {
                // The array length must equal the highest index plus one (59 + 1). Adding a
                // parameter without enlarging the array throws IndexOutOfRangeException, which the
                // catch turns into a null result.
                DbParam[] parms = new DbParam[60];
                parms[0] = new DbParam("@adm_dealer_id", dealer.Id, SqlDbType.Int);

                parms[1] = new DbParam("@file_name", dealer.FileName, SqlDbType.VarChar);
                parms[2] = new DbParam("@dealer_name", dealer.DealerName, SqlDbType.VarChar);
                parms[3] = new DbParam("@short_name", dealer.ShortName, SqlDbType.VarChar);
                parms[4] = new DbParam("@description", dealer.DealerDet, SqlDbType.VarChar);
                parms[5] = new DbParam("@house_number", dealer.HouseNumber, SqlDbType.VarChar);
                parms[6] = new DbParam("@address1", dealer.Address1, SqlDbType.VarChar);
                parms[7] = new DbParam("@address2", dealer.Address2, SqlDbType.VarChar);
                parms[8] = new DbParam("@city", dealer.City, SqlDbType.VarChar);
                parms[9] = new DbParam("@state_id", dealer.State, SqlDbType.Int);
                parms[10] = new DbParam("@phone", dealer.Phone, SqlDbType.VarChar);
                parms[11] = new DbParam("@mobile", dealer.Mobile, SqlDbType.VarChar);
                parms[12] = new DbParam("@fax", dealer.Fax, SqlDbType.VarChar);
                parms[13] = new DbParam("@email", dealer.Email, SqlDbType.VarChar);
                parms[14] = new DbParam("@pincode", dealer.Pincode, SqlDbType.VarChar);
                parms[15] = new DbParam("@tinno", dealer.TinNo, SqlDbType.VarChar);
                parms[16] = new DbParam("@vatno", dealer.VatNo, SqlDbType.VarChar);
                parms[17] = new DbParam("@gstno", dealer.GstNo, SqlDbType.VarChar);
                parms[18] = new DbParam("@panno", dealer.PanNo, SqlDbType.VarChar);
                parms[19] = new DbParam("@cinno", dealer.CinNo, SqlDbType.VarChar);
                parms[20] = new DbParam("@oem_dealer_code", dealer.OEMDealerCode, SqlDbType.VarChar);
                parms[21] = new DbParam("@territory_manager", dealer.TerritoryManager, SqlDbType.VarChar);
                parms[22] = new DbParam("@area_office_code", dealer.AreaOfficeCode, SqlDbType.VarChar);
                parms[23] = new DbParam("@zonal_code", dealer.ZonalCode, SqlDbType.VarChar);
                parms[24] = new DbParam("@area_office_name", dealer.AreaOfficeName, SqlDbType.VarChar);
                parms[25] = new DbParam("@branch_suffix", dealer.BranchSuffix, SqlDbType.VarChar);
                parms[26] = new DbParam("@firm_type_id", dealer.FirmTypeId, SqlDbType.Int);
                // The date fields arrive as strings in the dd_MM_yyyy layout and are reformatted
                // to the database layout by FormatDateNull before being sent as VarChar. The same
                // conversion is used at 55, 56, 59, 63 and 64.
                parms[27] = new DbParam("@appointment_date", Common.Common.FormatDateNull(dealer.AppointmentDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.VarChar);
                parms[28] = new DbParam("@appointment_from", Common.Common.FormatDateNull(dealer.AppointmentFrom, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.VarChar);
                parms[29] = new DbParam("@appointment_to", Common.Common.FormatDateNull(dealer.AppointmentTo, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.VarChar);
                parms[30] = new DbParam("@area_of_concentration", dealer.AreaofConcentration, SqlDbType.VarChar);
                parms[31] = new DbParam("@owner_name", dealer.OwnerName, SqlDbType.VarChar);
                parms[32] = new DbParam("@date_of_birth", Common.Common.FormatDateNull(dealer.DateofBirth, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.VarChar);
                parms[33] = new DbParam("@qualification", dealer.Qualification, SqlDbType.VarChar);
                parms[34] = new DbParam("@passport", dealer.Passport, SqlDbType.VarChar);
                parms[35] = new DbParam("@other_franchises", dealer.OtherFranchises, SqlDbType.VarChar);
                parms[36] = new DbParam("@financial_year_start", Common.Common.FormatDateNull(dealer.FinancialYearStart, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.VarChar);
                parms[37] = new DbParam("@financial_year_end", Common.Common.FormatDateNull(dealer.FinancialYearEnd, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.VarChar);
                parms[38] = new DbParam("@adm_user_id", dealer.UserId, SqlDbType.Int);
                // Company must be non-null here. A NullReferenceException on this line is
                // swallowed and the method returns null.
                parms[39] = new DbParam("@adm_company_id", dealer.Company.CompanyId, SqlDbType.Int);
                // The login user name is the trimmed OEM dealer code, and the next parameter is a
                // PBKDF2 hash of that same trimmed code. The two values are derived from one
                // field, so they change together when the code changes.
                parms[40] = new DbParam("@user_name", dealer.OEMDealerCode.Trim(), SqlDbType.VarChar);
                parms[41] = new DbParam("@password", Zalbevan.CDMS.Common.PBKDF2.CreatePasswordHash(dealer.OEMDealerCode.Trim()), SqlDbType.VarChar);
                parms[42] = new DbParam("@district_ids", dealer.DistictId.Trim(), SqlDbType.VarChar);
                parms[43] = new DbParam("@step", dealer.Step, SqlDbType.Int);
                parms[44] = new DbParam("@dealer_mobile", dealer.DealerMobile, SqlDbType.VarChar);
                parms[45] = new DbParam("@dealer_email", dealer.DealerEmail, SqlDbType.VarChar);
                parms[46] = new DbParam("@is_cdms", dealer.IsCDMS, SqlDbType.VarChar);
                parms[47] = new DbParam("@is_activedealer", dealer.IsActiveDealer, SqlDbType.VarChar);

                parms[48] = new DbParam("@SubsidyIsActivedealer", dealer.SubsidyIsActivedealer, SqlDbType.VarChar);
                parms[49] = new DbParam("@SubsidyDealerName", dealer.SubsidyDealerName, SqlDbType.VarChar);
                parms[50] = new DbParam("@SubsidyDealerCode", dealer.SubsidyDealerCode, SqlDbType.VarChar);

                parms[51] = new DbParam("@GramPanchayatIsActivedealer", dealer.GramPanchayatIsActivedealer, SqlDbType.VarChar);
                parms[52] = new DbParam("@GramPanchayatDealerName", dealer.GramPanchayatDealerName, SqlDbType.VarChar);
                parms[53] = new DbParam("@GramPanchayatDealerCode", dealer.GramPanchayatDealerCode, SqlDbType.VarChar);
                parms[54] = new DbParam("@tehsil_ids", dealer.TehsilId.Trim(), SqlDbType.VarChar);
                parms[55] = new DbParam("@language_id", dealer.SelectedLanguageId, SqlDbType.Int);
                parms[56] = new DbParam("@rate_per_hour", dealer.RatePerHour, SqlDbType.Decimal);
                // Unlike the district and tehsil ids, these two id lists are null-tolerant: a null
                // becomes an empty string instead of throwing.
                parms[57] = new DbParam("@dealer_type_ids", dealer.DealerTypeIds?.Trim() ?? "", SqlDbType.VarChar);
                parms[58] = new DbParam("@rto_ids", dealer.SelectedRtoIds?.Trim() ?? "", SqlDbType.VarChar);
                
                // Add sub-dealer support
                parms[59] = new DbParam("@parent_dealer_id", dealer.ParentDealerId, SqlDbType.Int);

                DataSet ds = Db.GetDataSet("usp_adm_dealer_ins_upd", parms);
                if (ds != null)
                    if (ds.Tables.Count > 0)
                    {
                        // Only the first row is read, and Rows[0] throws if the first table is
                        // empty; the catch then returns null.
                        DataRow dr = ds.Tables[0].Rows[0];
                        dealerResult.Result = Convert.ToInt32(dr["Result"]);
                        dealerResult.Message = Convert.ToString(dr["Message"]);
                    }

            }
            catch (Exception)
            {
                return null;
            }
            return dealerResult;
        }
        public DealerBulkResult BulkSaveDealer(DataTable dealerData, int userId, int companyId)
        {
            try
            {
                // The user and company ids are passed as strings with an Int type. @ResultMessage
                // is an NVarChar output with size -1, i.e. unbounded length.
                DbParam[] parms = new DbParam[]
                {
                    new DbParam("@adm_user_id", userId.ToString(), SqlDbType.Int, ParameterDirection.Input),
                    new DbParam("@adm_company_id", companyId.ToString(), SqlDbType.Int, ParameterDirection.Input),
                    new DbParam("@ResultMessage", null, null, SqlDbType.NVarChar, ParameterDirection.Output, -1)
                };

                DataSet ds = Db.GetDataSetBulk2("usp_adm_dealer_bulk_ins_upd_v2", dealerData, "@DealerData", parms);

                // Counts start at zero, so a call that returns neither rows nor a message yields
                // 0/0/0 with an empty message.
                DealerBulkResult result = new DealerBulkResult { AddedCount = 0, SkippedCount = 0, FailedCount = 0, Message = string.Empty };

                // Retrieve ResultMessage from output parameter
                string resultMessage = parms.FirstOrDefault(p => p.ParamName == "@ResultMessage")?.ParamValue?.ToString() ?? string.Empty;
                // Default message; the row branch below replaces it with the row's Message column.
                result.Message = resultMessage;

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    // The result column is compared case-insensitively with "success". Both
                    // branches read the same four columns, so the counts come from the row
                    // whatever its status.
                    if (dr["result"].ToString().Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        result.AddedCount = Convert.ToInt32(dr["AddedCount"]);
                        result.SkippedCount = Convert.ToInt32(dr["SkippedCount"]);
                        result.FailedCount = Convert.ToInt32(dr["FailedCount"]);
                        result.Message = dr["Message"].ToString();
                    }
                    else
                    {
                        result.AddedCount = Convert.ToInt32(dr["AddedCount"]);
                        result.SkippedCount = Convert.ToInt32(dr["SkippedCount"]);
                        result.FailedCount = Convert.ToInt32(dr["FailedCount"]);
                        result.Message = dr["Message"].ToString();
                    }
                }
                else if (!string.IsNullOrEmpty(resultMessage))
                {
                    // Normalize line endings and parse ResultMessage on failure
                    resultMessage = resultMessage.Replace("\r\n", "\n").Replace("\r", "\n");
                    // Blank lines are dropped after CRLF and lone CR have been turned into LF, so
                    // every line kind splits the same way.
                    var lines = resultMessage.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var line in lines)
                    {
                        try
                        {
                            if (line.Trim().StartsWith("Added:", StringComparison.OrdinalIgnoreCase))
                            {
                                // Takes the text after the first colon, trims it, and keeps the
                                // first space-separated token. For example, "Added: 12 rows" gives
                                // " 12 rows", then "12 rows", then "12", which is parsed as 12.
                                result.AddedCount = int.Parse(line.Split(':')[1].Trim().Split(' ')[0]);
                            }
                            else if (line.Trim().StartsWith("Skipped:", StringComparison.OrdinalIgnoreCase))
                            {
                                result.SkippedCount = int.Parse(line.Split(':')[1].Trim().Split(' ')[0]);
                            }
                            else if (line.Trim().StartsWith("Failed:", StringComparison.OrdinalIgnoreCase))
                            {
                                result.FailedCount = int.Parse(line.Split(':')[1].Trim().Split(' ')[0]);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A malformed count line leaves that count unchanged and appends the
                            // parse error to the message; the remaining lines are still processed.
                            result.Message += "\nError parsing counts: " + ex.Message;
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any failure outside the per-line parsing reports every input row as failed,
                // using the table's row count.
                return new DealerBulkResult { AddedCount = 0, SkippedCount = 0, FailedCount = dealerData.Rows.Count, Message = "Error during bulk upload: " + ex.Message };
            }
        }

        /// <summary>
        /// Asks the procedure about the trimmed OEM code for this dealer, company and user, and
        /// returns the integer Db.Insert gets back. A null oemcode throws before any call is made.
        /// </summary>
        public int CheckOEMDealerCode(string oemcode, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] parms = new DbParam[4];
            parms[0] = new DbParam("@oem_code", oemcode.Trim(), SqlDbType.VarChar);
            parms[1] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);
            parms[2] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            parms[3] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);

            // The meaning of the returned integer is set by the procedure. The same pattern is
            // used by CheckUserName and DeleteDealer.
            return Db.Insert("usp_adm_dealer_check_oem_code", parms, true);
        }

        /// <summary>
        /// Same pattern as CheckOEMDealerCode, but with a trimmed user name and no dealer id.
        /// </summary>
        public int CheckUserName(string UserName, int CompanyId, int UserId)
        {
            DbParam[] parms = new DbParam[3];
            parms[0] = new DbParam("@user_name", UserName.Trim(), SqlDbType.VarChar);
            parms[1] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);
            parms[2] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);

            return Db.Insert("usp_adm_dealer_check_user_name", parms, true);
        }



        public int DeleteDealer(int DealerId, int CompanyId, int UserId)
        {
            DbParam[] parms = new DbParam[3];

            parms[0] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            parms[1] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);
            parms[2] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);

            return Db.Insert("usp_adm_dealer_delete", parms, true);

        }

        /// <summary>
        /// Builds the full Dealer edit model from one row. Dates come back as "dd/MM/yyyy" strings,
        /// and the stored file name gets the DealerRetPath prefix. Every column read outside the
        /// Aadhaar block must exist, or DataRow throws.
        /// </summary>
        private Dealer FillDealer_1(DataRow row)
        {
            Dealer dealer = new Dealer();
            dealer.Id = Db.ToInteger(row["adm_dealer_id"]);
            dealer.Code = Db.ToString(row["code"]);
            // The result is the prefix followed by the stored name, so an empty file_name still
            // yields the bare DealerRetPath.
            dealer.FileName = Common.Common.DealerRetPath + Db.ToString(row["file_name"]);
            dealer.DealerDet = Db.ToString(row["description"]);
            dealer.DealerName = Db.ToString(row["name"]);
            dealer.ShortName = Db.ToString(row["short_name"]);
            dealer.HouseNumber = Db.ToString(row["house_number"]);
            dealer.Address1 = Db.ToString(row["address1"]);
            dealer.Address2 = Db.ToString(row["address2"]);
            dealer.City = Db.ToString(row["city_name"]);
            dealer.State = Db.ToInteger(row["mst_state_id"]);
            dealer.Phone = Db.ToString(row["phone"]);
            dealer.Mobile = Db.ToString(row["mobile"]);
            dealer.Fax = Db.ToString(row["fax"]);
            dealer.Email = Db.ToString(row["email"]);
            dealer.DealerMobile = Db.ToString(row["dealer_mobile"]);
            dealer.DealerEmail = Db.ToString(row["dealer_email"]);
            dealer.Pincode = Db.ToString(row["pincode"]);
            dealer.TinNo = Db.ToString(row["tinnumber"]);
            dealer.VatNo = Db.ToString(row["vatnumber"]);
            dealer.GstNo = Db.ToString(row["gstnumber"]);
            dealer.PanNo = Db.ToString(row["pannumber"]);
            dealer.CinNo = Db.ToString(row["cinnumber"]);
            dealer.OEMDealerCode = Db.ToString(row["oem_dealer_code"]);
            dealer.TerritoryManager = Db.ToString(row["territory_manager"]);
            dealer.AreaOfficeCode = Db.ToString(row["area_office_code"]);
            dealer.ZonalCode = Db.ToString(row["zonal_office"]);
            dealer.AreaOfficeName = Db.ToString(row["area_office_name"]);
            dealer.BranchSuffix = Db.ToString(row["branch_suffix"]);
            dealer.FirmTypeId = Db.ToInteger(row["firmtype_id"]);
            // An empty column string gives an empty date. Otherwise the value is parsed with
            // Convert.ToDateTime and re-rendered, so a stored 2020-04-01 becomes "01/04/2020". The
            // same rule applies at 251, 252, 255, 259 and 260.
            dealer.AppointmentDate = (Db.ToString(row["appoint_date"]) != "" ? Convert.ToDateTime(row["appoint_date"]).ToString("dd/MM/yyyy") : "");
            dealer.AppointmentFrom = (Db.ToString(row["agreement_from_date"]) != "" ? Convert.ToDateTime(row["agreement_from_date"]).ToString("dd/MM/yyyy") : "");
            dealer.AppointmentTo = (Db.ToString(row["agreement_to_date"]) != "" ? Convert.ToDateTime(row["agreement_to_date"]).ToString("dd/MM/yyyy") : "");
            dealer.AreaofConcentration = Db.ToString(row["area_of_concentration"]);
            dealer.OwnerName = Db.ToString(row["owner_name"]);
            dealer.DateofBirth = (Db.ToString(row["birth_date"]) != "" ? Convert.ToDateTime(row["birth_date"]).ToString("dd/MM/yyyy") : "");
            dealer.Qualification = Db.ToString(row["qualification"]);
            dealer.Passport = Db.ToString(row["passport"]);
            dealer.OtherFranchises = Db.ToString(row["other_franchisee"]);
            dealer.FinancialYearStart = (Db.ToString(row["start_date"]) != "" ? Convert.ToDateTime(row["start_date"]).ToString("dd/MM/yyyy") : "");
            dealer.FinancialYearEnd = (Db.ToString(row["end_date"]) != "" ? Convert.ToDateTime(row["end_date"]).ToString("dd/MM/yyyy") : "");
            dealer.IsCDMS = Db.ToString(row["is_cdms"]);
            dealer.IsActiveDealer = Db.ToString(row["is_active"]);
            dealer.SubsidyDealerCode = Db.ToString(row["oem_subsidy_dealer_code"]);
            dealer.SubsidyDealerName = Db.ToString(row["SubsidyDealerName"]);
            dealer.SubsidyIsActivedealer = Db.ToString(row["IsSubsidyActive"]);
            dealer.GramPanchayatDealerCode = Db.ToString(row["oem_grampanchayat_dealer_code"]);
            dealer.GramPanchayatDealerName = Db.ToString(row["GramPanchayatDealerName"]);
            dealer.GramPanchayatIsActivedealer = Db.ToString(row["IsGramPanchayatActive"]);
            dealer.SVMGRMobile = Db.ToString(row["SVMGRMobile"]);
            dealer.DealerLocation = Db.ToString(row["DealerLocation"]);

            dealer.SelectedLanguageId = Db.ToInteger(row["language_id"]);
            dealer.RatePerHour = Db.ToDecimal(row["rate_per_hour"]);
            dealer.DealerTypeIds = Db.ToString(row["dealer_type_ids"]);
            dealer.SelectedRtoIds = Db.ToString(row["rto_ids"]);
            dealer.AdmDealerOwnerDetailId= Db.ToInt(row["adm_dealer_owner_dtl_id"]);

            // Aadhaar Details
            try
            {
                // Both Aadhaar fields sit in a try block with an empty catch. A result set without
                // these columns leaves them at their defaults instead of failing the mapping.
                dealer.AadhaarNumber = Db.ToString(row["aadhaar_number"]);
                dealer.AadharImage = Db.ToString(row["aadhaar_image"]);
            }
            catch (Exception) { }

            // Parent Dealer ID for sub-dealer hierarchy
            dealer.ParentDealerId = Db.ToInteger(row["parent_dealer_id"]);

            return dealer;
        }
        /// <summary>
        /// Maps the list/grid shape of a dealer, which includes audit fields, location names and
        /// the OEM code in OEMCode rather than OEMDealerCode.
        /// </summary>
        private Dealer FillDealer(DataRow row)
        {
            Dealer dealer = new Dealer();
            dealer.Id = Db.ToInteger(row["adm_dealer_id"]);
            dealer.Code = Db.ToString(row["code"]);
            dealer.Description = Db.ToString(row["description"]);
            dealer.DealerName = Db.ToString(row["name"]);
            dealer.ShortName = Db.ToString(row["short_name"]);
            dealer.DealerGroupId = Db.ToInteger(row["adm_dealer_group_id"]);
            // Writes into the existing Company object, so Dealer must create Company itself.
            dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
            dealer.CBy = Db.ToInteger(row["c_by"]);
            dealer.CTime = Db.ToDateTime(row["c_time"]);
            dealer.IsActive = Db.ToChar(row["is_active"]);
            dealer.UBy = Db.ToInteger(row["u_by"]);
            dealer.UTime = Db.ToDateTime(row["u_time"]);
            dealer.UserId = Db.ToInteger(row["adm_user_id"]);
            dealer.City = Db.ToString(row["city_name"]);
            dealer.OEMCode = Db.ToString(row["oem_dealer_code"]);
            dealer.Phone = Db.ToString(row["phone"]);
            dealer.Address1 = Db.ToString(row["address1"]);
            dealer.Address2 = Db.ToString(row["address2"]);
            dealer.Address3 = Db.ToString(row["address3"]);
            dealer.Mobile = Db.ToString(row["mobile"]);
            dealer.Fax = Db.ToString(row["fax"]);
            dealer.Email = Db.ToString(row["email"]);
            dealer.Pincode = Db.ToString(row["pincode"]);
            dealer.GstNo = Db.ToString(row["gstnumber"]);
            dealer.SubsidyDealerCode = Db.ToString(row["oem_subsidy_dealer_code"]);
            dealer.SubsidyIsActivedealer = Db.ToString(row["is_subsidy_active"]);
            dealer.GramPanchayatDealerCode = Db.ToString(row["oem_grampanchayat_dealer_code"]);
            dealer.GramPanchayatIsActivedealer = Db.ToString(row["is_grampanchayat_active"]);
            dealer.DistictId = Db.ToString(row["district_ids"]);
            dealer.TehsilId = Db.ToString(row["tehsil_ids"]);
            dealer.StateName = Db.ToString(row["state_name"]);
            dealer.StateId = Db.ToInteger(row["mst_state_id"]);
            dealer.TehsilName = Db.ToString(row["tehsil_names"]);
            dealer.DistrictName = Db.ToString(row["district_names"]);
            // These four columns are optional. If one is missing, the exception stops the block at
            // that line: fields assigned before it keep their values and later ones stay at
            // defaults.
            try
            {
                dealer.firm_type = Db.ToString(row["firm_type"]);
                dealer.territory_manager = Db.ToString(row["territory_manager"]);
                // Any positive deactivation-days id counts as deactivated, and 0 means not
                // deactivated.
                dealer.IsDeactivated = Db.ToInteger(row["mst_dealer_deactivation_days_id"]) > 0;
                dealer.ExpactedDeactivationDate = Db.ToString(row["deactivation_date"]);
            }
            catch (Exception)
            {

            }

            return dealer;
        }
        /// <summary>
        /// Minimal mapping that covers only identity, group, company, active flag and audit
        /// columns.
        /// </summary>
        private Dealer FillDealer_Get(DataRow row)
        {
            Dealer dealer = new Dealer();
            dealer.Id = Db.ToInteger(row["adm_dealer_id"]);
            dealer.Code = Db.ToString(row["code"]);
            dealer.Description = Db.ToString(row["description"]);
            dealer.DealerName = Db.ToString(row["name"]);
            dealer.ShortName = Db.ToString(row["short_name"]);
            dealer.DealerGroupId = Db.ToInteger(row["adm_dealer_group_id"]);
            dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
            dealer.CBy = Db.ToInteger(row["c_by"]);
            dealer.CTime = Db.ToDateTime(row["c_time"]);
            dealer.IsActive = Db.ToChar(row["is_active"]);
            dealer.UBy = Db.ToInteger(row["u_by"]);
            dealer.UTime = Db.ToDateTime(row["u_time"]);
            dealer.UserId = Db.ToInteger(row["adm_user_id"]);
            return dealer;
        }
        /// <summary>
        /// Returns every district for the state, with IsSelected as the integer flag the procedure
        /// reports for this dealer. The list is empty, never null, when the procedure returns
        /// nothing.
        /// </summary>
        public IList<District> GetDealerDistrictList(int StateId, int DealerId, int CompanyId, int UserId)
        {
            IList<District> districts_list = new List<District>();

            DbParam[] parms = new DbParam[4];
            parms[0] = new DbParam("@state_id", StateId, SqlDbType.Int);
            parms[1] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            parms[2] = new DbParam("@company_id", CompanyId, SqlDbType.Int);
            parms[3] = new DbParam("@user_id", UserId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_adm_dealer_districts_list_get", parms);
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    // A returned table with zero rows simply skips the loop.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        District district = new District();
                        district.Id = Db.ToInteger(dr["mst_district_id"]);
                        district.Name = Db.ToString(dr["name"]);
                        district.Code = Db.ToString(dr["code"]);
                        district.IsSelected = Db.ToInteger(dr["isselected"]);
                        districts_list.Add(district);
                    }

                }
            }
            return districts_list;
        }
        /// <summary>
        /// Lists entries keyed by mst_vendor_id as BaseData items, returning an empty list when
        /// there are no rows.
        /// </summary>
        public IList<BaseData> GetNonSBList(int DealerId, int CompanyId, int UserId)
        {
            IList<BaseData> GetNonSB_list = new List<BaseData>();

            DbParam[] parms = new DbParam[3];

            parms[0] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            parms[1] = new DbParam("@company_id", CompanyId, SqlDbType.Int);
            parms[2] = new DbParam("@user_id", UserId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_adm_dealer_non_sb_list_get", parms);
            if (ds != null)
            {
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        BaseData dealer = new BaseData();
                        dealer.Id = Db.ToInteger(dr["mst_vendor_id"]);
                        dealer.Name = Db.ToString(dr["name"]);
                        dealer.Code = Db.ToString(dr["code"]);

                        GetNonSB_list.Add(dealer);
                    }
                }
            }
            return GetNonSB_list;
        }
        /// <summary>
        /// Returns -2 when the procedure returns no password row. It returns -1 when a row exists
        /// but the current password doesn't match. Otherwise it returns the integer from the change
        /// procedure.
        /// </summary>
        public int ChangeDelaerPassword(string CurrentPwd, string NewPwd, int DealerId, int CompanyId, int UserId)
        {
            // First verify current password
            DbParam[] verifyParms = new DbParam[4];
            // The new password is trimmed and hashed once, and this same array is sent to both the
            // read and the change procedure.
            verifyParms[0] = new DbParam("@new_pwd", Zalbevan.CDMS.Common.PBKDF2.CreatePasswordHash(NewPwd.Trim()), SqlDbType.VarChar);
            verifyParms[1] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            verifyParms[2] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);
            verifyParms[3] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_adm_dealer_pwd_get", verifyParms);
            int value = -1;
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The first row's password column may hold either a PBKDF2 hash or a value stored
                // as-is; the next check decides which comparison applies.
                string storedPassword = Db.ToString(ds.Tables[0].Rows[0]["password"]);

                // Check if stored password is hashed or plaintext
                bool isCurrentPasswordValid = false;

                if (PBKDF2.IsHashed(storedPassword))
                {
                    // New user: verify hashed password
                    isCurrentPasswordValid = PBKDF2.VerifyPassword(CurrentPwd, storedPassword);
                }
                else
                {
                    // Old user: compare plaintext password
                    isCurrentPasswordValid = string.Equals(CurrentPwd, storedPassword, StringComparison.Ordinal);
                }

                if (isCurrentPasswordValid)
                {
                    // The change only runs after a successful match, so a wrong current password
                    // never reaches this procedure.
                    value = Db.Insert("usp_adm_dealer_pwd_change", verifyParms, true);
                }
            }
            else
            {
                value = -2; // no stored password found
            }

            return value;
        }
        /// <summary>
        /// Returns the financial-year bounds through two out strings. Both stay empty when no row
        /// comes back.
        /// </summary>
        public void GetFinancialYear(int DealerId, int CompanyId, int UserId, out string FinancialYearStart, out string FinancialYearEnd)
        {
            FinancialYearStart = "";
            FinancialYearEnd = "";
            // An empty array: the procedure is called without any parameters.
            DbParam[] parms = new DbParam[0];

            DataSet ds = Db.GetDataSet("usp_adm_financial_year_get", parms);
            if (ds != null)
            {
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Convert.ToString renders the column in its default string form, without the
                    // dd/MM/yyyy formatting used in FillDealer_1.
                    FinancialYearStart = Convert.ToString(ds.Tables[0].Rows[0]["fy_start_date"]);
                    FinancialYearEnd = Convert.ToString(ds.Tables[0].Rows[0]["fy_end_date"]);
                }
            }
        }
        /// <summary>
        /// Loads all states as id/name pairs into an empty-by-default list.
        /// </summary>
        public IList<State> GetStateMaster()
        {
            IList<State> state_list = new List<State>();

            DbParam[] parms = new DbParam[0];

            DataSet ds = Db.GetDataSet("usp_adm_states_master_get", parms);
            if (ds != null)
            {
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        State state = new State();
                        state.Id = Db.ToInteger(dr["mst_state_id"]);
                        state.Name = Db.ToString(dr["name"]);
                        state_list.Add(state);
                    }
                }
            }
            return state_list;
        }

        /// <summary>
        /// Fills an EmployeeAdmin from a language row, with Id taken from mst_language_id.
        /// </summary>
        private EmployeeAdmin FillEmployee(DataRow row)
        {
            EmployeeAdmin employee = new EmployeeAdmin();
            employee.Id = Db.ToInteger(row["mst_language_id"]);
            employee.Code = Db.ToString(row["code"]);
            employee.Description = Db.ToString(row["description"]);
            employee.CompanyId = Db.ToInteger(row["adm_company_id"]);
            employee.CBy = Db.ToInteger(row["c_by"]);
            employee.CTime = Db.ToDateTime(row["c_time"]);
            return employee;
        }

        /// <summary>
        /// Builds the company's language list by mapping each row through FillEmployee. It returns
        /// an empty list for a null or empty table.
        /// </summary>
        public IList<EmployeeAdmin> GetPrimaryLanguageList(int companyId)
        {
            IList<EmployeeAdmin> list = new List<EmployeeAdmin>();
            DbParam[] parms = new DbParam[1];
            parms[0] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            DataTable dt = Db.GetDataTable("usp_adm_language_get", parms);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    list.Add(FillEmployee(dr));
                }
            }
            return list;
        }

        #endregion 
    }
}
