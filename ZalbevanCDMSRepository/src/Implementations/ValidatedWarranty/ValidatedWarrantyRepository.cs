/*
 * Reads validated warranty records one page at a time, sends an uploaded XML warranty file to the
 * database for validation, and changes a user's password after checking the current one. Each
 * method builds a DbParam array, calls one stored procedure through Db and maps result tables by
 * position. The first table holds the main rows or status; the second holds a total count or
 * per-row errors. The password change hashes the new password with PBKDF2 before the check and
 * reuses the same parameters for the check and the update.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.BusinessModel.ValidatedWarranty;
using Zalbevan.CDMS.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Zalbevan.CDMS.Repository.Implementations.ValidatedWarranty
{
    public class ValidatedWarrantyRepository : IValidatedWarrantyRepository
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public List<M_ValidatedWarranty> GetValidatedWarranty(int pageIndex, int pageSize, string fromdate, string todate, string search, int adm_user_id, out int totalRecords)
        {

            List<M_ValidatedWarranty> lstOrderRej = new List<M_ValidatedWarranty>();
            DataSet ds = new DataSet();

            // The from and to dates and the search string go through as NVarChar text, with no
            // parsing here.
            DbParam[] pars = {
                                new  DbParam("@page_index", pageIndex,SqlDbType.Int),
                                new  DbParam("@page_size", pageSize,SqlDbType.Int),
                                new  DbParam("@from_date", fromdate,SqlDbType.NVarChar),
                                new  DbParam("@to_date", todate,SqlDbType.NVarChar),
                                new  DbParam("@adm_user_id", adm_user_id,SqlDbType.Int),
                                new  DbParam("@search_string", search,SqlDbType.NVarChar),
                             };

            ds = Db.GetDataSet("usp_get_validated_warranty_list_paging", pars);

            totalRecords = 0;

            // With no data set or no tables, the result is an empty list and totalRecords stays 0.
            // Otherwise the first table gives one model per row, and the pager total comes from
            // the first row of the second table, so totalRecords can exceed the list length.
            if (ds != null && ds.Tables.Count > 0)
            {

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_ValidatedWarranty objRelocList = new M_ValidatedWarranty();
                    objRelocList.SrNo = Db.ToInteger(dr["SrNo"]);
                    objRelocList.SaleInstallProcessId = Db.ToInteger(dr["SaleInstallProcessId"]);
                    objRelocList.CustomerMobileNo = Db.ToString(dr["CustomerMobileNo"]);
                    objRelocList.CustomerName = Db.ToString(dr["CustomerName"]);
                    objRelocList.StateName = Db.ToString(dr["StateName"]);
                    objRelocList.DistrictName = Db.ToString(dr["DistrictName"]);
                    objRelocList.CityName = Db.ToString(dr["CityName"]);
                    objRelocList.ModelName = Db.ToString(dr["ModelName"]);
                    objRelocList.DeliveryDate = Db.ToString(dr["DeliveryDate"]);
                    objRelocList.ChassisNumber = Db.ToString(dr["ChassisNumber"]);
                    objRelocList.WarrentyActivateDate = Db.ToString(dr["WarrentyActivateDate"]);
                    objRelocList.DealerCode = Db.ToString(dr["DealerCode"]);
                    objRelocList.DealerName = Db.ToString(dr["DealerName"]);
                    lstOrderRej.Add(objRelocList);
                }

                DataRow dr1 = ds.Tables[1].Rows[0];
                if (dr1 != null)
                {
                    totalRecords = Db.ToInteger(dr1["totalRecords"]);
                }

            }
            return lstOrderRej;


        }
        /// <summary>
        /// Any exception is logged and then passed on to the caller.
        /// </summary>
        public VWExcelUploadResponse ValidateValidatedWarranty(string FileContent, int dealerId, int CompanyId, int adm_user_id, int BranchId)
        {
            VWExcelUploadResponse returnResult = new VWExcelUploadResponse();
            returnResult.IssueLog = new List<ErrorLogs>();
            try
            {
                DbParam[] pars = {
                    new  DbParam("@file_content", FileContent ,SqlDbType.Xml),
                    new  DbParam("@adm_user_id", adm_user_id,SqlDbType.Int ),
                };

                // The XML is sent as is in an Xml-typed parameter. A result with no first table or
                // no row leaves ReturnValue and ErrorMessage at their defaults, and IssueLog stays
                // empty but not null.
                var result_query_response = Db.GetDataSet("usp_validate_Warranty_xml_upload", pars);

                if (result_query_response != null && result_query_response.Tables.Count > 0 && result_query_response.Tables[0].Rows.Count > 0)
                {
                    returnResult.ReturnValue = Db.ToInteger(result_query_response.Tables[0].Rows[0]["retval"]);
                    returnResult.ErrorMessage = Db.ToString(result_query_response.Tables[0].Rows[0]["ErrorMessage"]);
                }


                if (result_query_response != null && result_query_response.Tables.Count > 1 && result_query_response.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow dr in result_query_response.Tables[1].Rows)
                    {
                        // This local named log hides the static logger only inside the loop body.
                        // The catch block below still uses the class logger.
                        var log = new ErrorLogs();
                        log.RowNo = Db.ToInteger(dr["row_no"]);
                        log.Message = Db.ToString(dr["error_msg"]);
                        returnResult.IssueLog.Add(log);
                    }

                }

            }
            catch (Exception ex)
            {
                // Only the message is logged. The bare throw keeps the original stack trace for
                // the caller.
                log.Info("STEP 5  Error -02 : - " + ex.Message);
                throw;
            }

            return returnResult;
        }


        public int ChangePassword(string CurrentPwd, string NewPwd, int DealerId, int CompanyId, int UserId)
        {
            // The new password is trimmed and hashed up front, and this same parameter set is sent
            // to both the check procedure and the change procedure.
            DbParam[] pars = {
                new  DbParam("@new_pwd", PBKDF2.CreatePasswordHash(NewPwd.Trim()), SqlDbType.VarChar),
                new  DbParam("@adm_dealer_id",DealerId,SqlDbType.Int),
                new  DbParam("@adm_user_id",UserId ,SqlDbType.Int),
                new  DbParam("@adm_company_id", CompanyId,SqlDbType.Int)
            };
            var dsdatat = Db.GetDataSet("usp_adm_DSE_check_password", pars);
            int res = -1;
            // Result codes: -2 when the check returns no row, -1 when a row exists but the current
            // password does not match, and otherwise whatever Db.Insert returns for the change.
            if (dsdatat != null && dsdatat.Tables.Count > 0 && dsdatat.Tables[0].Rows.Count > 0)
            {
                var dbPwd = Db.ToString(dsdatat.Tables[0].Rows[0]["password"]);
                var verified = false;
                // A stored value recognised as a PBKDF2 hash is verified against that hash. Any
                // other stored value is compared as plain text with an exact, case-sensitive
                // ordinal match. CurrentPwd is not trimmed here, unlike the new password.
                if (PBKDF2.IsHashed(dbPwd))
                {
                    verified = PBKDF2.VerifyPassword(CurrentPwd, dbPwd);
                }
                else
                {
                    verified = string.Equals(CurrentPwd, dbPwd, StringComparison.Ordinal);
                }

                if (verified)
                    res = Db.Insert("usp_adm_DSE_change_password", pars, isSP: true);
            }
            else
            {
                res = -2;
            }
            return res;
        }


    }
}
