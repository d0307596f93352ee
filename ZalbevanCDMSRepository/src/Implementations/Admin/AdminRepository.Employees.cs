/*
 * Admin data access for employees, bulk-upload validation, RCNM staff records, state dealer lists
 * and event types. Each method packs its arguments into a DbParam array, runs one stored procedure
 * through the Db helper, and maps the returned rows into business models. Paged lists read rows
 * from table 0 and a total count from table 1. The three upload validators send the uploaded file
 * as XML and read per-row verdicts from table 0 and summary counts from table 1. The methods share
 * no state beyond Db and the Common settings, and none depends on another being called first.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Configuration;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.UI.Areas.Admin.Models;
using Zalbevan.CDMS.BusinessModel.Service.Rcnm;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        #region Employee Admin

        public int SaveEmployee(EmployeeAdmin Emp)
        {
            // The array size must match the number of slots filled below; an unfilled slot would
            // leave a null entry in the parameter list passed to Db.Insert.
            var p = new DbParam[16];
            p[0] = new DbParam("@mst_employee_id", Emp.Id, SqlDbType.Int);
            p[1] = new DbParam("@code", Emp.Code, SqlDbType.VarChar);
            p[2] = new DbParam("@name", Emp.FirstName, SqlDbType.VarChar);
            p[3] = new DbParam("@lname", Emp.LastName, SqlDbType.VarChar);
            p[4] = new DbParam("@father_name", Emp.FatherName, SqlDbType.VarChar);
            // Join and birth dates go to the procedure as strings, so their format is whatever the
            // caller put in the model.
            p[5] = new DbParam("@joindate", Emp.DateofJoin, SqlDbType.VarChar);
            p[6] = new DbParam("@birthdate", Emp.DateofBirth, SqlDbType.VarChar);
            p[7] = new DbParam("@adm_company_id", Emp.CompanyId, SqlDbType.Int);
            p[8] = new DbParam("@is_active", Emp.IsActive, SqlDbType.VarChar);
            p[9] = new DbParam("@phone", Emp.MobileNo, SqlDbType.VarChar);
            p[10] = new DbParam("@aadhar_no", Emp.AdhaarNo, SqlDbType.VarChar);
            p[11] = new DbParam("@language_id1", Emp.PrimaryLng, SqlDbType.Int);
            // PrimaryLng is sent as Int but SecondaryLng as VarChar, so SecondaryLng must hold
            // text the procedure can accept for @language_id2.
            p[12] = new DbParam("@language_id2", Emp.SecondaryLng, SqlDbType.VarChar);
            p[13] = new DbParam("@username", Emp.UserName, SqlDbType.VarChar);
            // The password is trimmed before hashing, so any later check against this hash must
            // trim the typed password the same way. A null Password throws NullReferenceException
            // here, before anything reaches the database.
            p[14] = new DbParam("@password", PBKDF2.CreatePasswordHash(Emp.Password.Trim()), SqlDbType.VarChar);
            // This assignment overwrites Emp.UserType with "EMP" on the caller's object as a side
            // effect and passes "EMP" as the value, whatever the caller set.
            p[15] = new DbParam("@usertype", Emp.UserType = "EMP", SqlDbType.VarChar);
            return Db.Insert("usp_adm_employee_ins_upd", p, true);
         }

        /// <summary>
        /// Table 0 holds the page of employees, table 1 holds a row with the total count, and table
        /// 2 holds secondary-language rows keyed by employee id.
        /// </summary>
        public IList<EmployeeAdmin> GetEmployeeList(int pageIndex, int pageSize, int companyId, out int recordsCount)
        {
            IList<EmployeeAdmin> employeelist = new List<EmployeeAdmin>();
            DbParam[] p = new DbParam[3];
            p[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            p[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            p[2] = new DbParam("@company_id", companyId, SqlDbType.Int);
            var ds = Db.GetDataSet("usp_adm_employee_list_paging", p);
            // recordsCount must be assigned on every path because it is an out parameter. It stays
            // 0 when the dataset is missing or has fewer than two tables.
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    EmployeeAdmin emp = new EmployeeAdmin();
                    emp.Id = Db.ToInteger(row["mst_employee_id"]);
                    emp.Code = Db.ToString(row["code"]);
                    // Description and PrimaryLng are both filled from the Lang1 column, so in this
                    // list they carry the same text.
                    emp.Description = Db.ToString(row["Lang1"]);

                    emp.FirstName = Db.ToString(row["name"]);
                    emp.LastName = Db.ToString(row["last_name"]);
                    emp.FatherName = Db.ToString(row["father_name"]);
                    emp.DateofJoin = Db.ToString(row["joindate"]);
                    emp.DateofBirth = Db.ToString(row["birthdate"]);
                    emp.MobileNo = Db.ToString(row["phone"]);
                    emp.AdhaarNo = Db.ToString(row["aadhar_no"]);
                    emp.UserName = Db.ToString(row["username"]);
                    emp.Password = Db.ToString(row["password"]);
                    emp.PrimaryLng = Db.ToString(row["Lang1"]);
                    emp.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    emp.CBy = Db.ToInteger(row["c_by"]);
                    emp.CTime = Db.ToDateTime(row["c_time"]);
                    emp.IsActive = Db.ToString(row["is_active"]);


                    DataTable dtSecLng = ds.Tables[2];
                    // The DataTable.Select filter is built from the integer id, e.g.
                    // "mst_employee_id = 12", and returns every secondary-language row for that
                    // employee.
                    DataRow[] dr = dtSecLng.Select("mst_employee_id = " + emp.Id);
                    if (dr != null && dr.Any())
                    {
                        foreach (DataRow drLng in dr)
                        {
                            // SecondaryLng is overwritten on each pass, so after the loop it holds
                            // only the last match, while LangList collects every match. For
                            // example, rows "A" then "B" leave SecondaryLng = "B" and LangList =
                            // ["A","B"]. Add is called on LangList directly, so the model must
                            // create that list itself.
                            emp.SecondaryLng = Db.ToString(drLng["description"]);
                            emp.LangList.Add(emp.SecondaryLng);
                        }
                    }


                    employeelist.Add(emp);
                }

                // Rows[0] is read without a row-count check, so the procedure must always return
                // at least one row in the count table.
                DataRow dRow = ds.Tables[1].Rows[0];
                if (dRow != null)
                {
                    recordsCount = Db.ToInteger(dRow["count"]);
                }
            }

            return employeelist;
        }

        /// <summary>
        /// Returns null when the dataset is missing or has fewer than two tables. Returns an empty
        /// EmployeeAdmin when table 0 has no rows.
        /// </summary>
        public EmployeeAdmin GetEmployeeAdminListById(int id)
        {
            var p = new DbParam[1];
            p[0] = new DbParam("@mst_employee_id", id, SqlDbType.Int);

            EmployeeAdmin emp = null;
            var ds = Db.GetDataSet("usp_adm_employee_list_get", p);
            if (ds != null && ds.Tables.Count > 1)
            {
                // A single object is created before the loop, so if table 0 returns several rows,
                // the scalar fields end up holding the last row's values while LangList
                // accumulates languages across all rows.
                emp = new EmployeeAdmin();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    emp.Id = Db.ToInteger(row["mst_employee_id"]);
                    emp.Code = Db.ToString(row["code"]);
                    emp.Description = Db.ToString(row["Lang1"]);

                    emp.FirstName = Db.ToString(row["name"]);
                    emp.LastName = Db.ToString(row["last_name"]);
                    emp.FatherName = Db.ToString(row["father_name"]);
                    emp.DateofJoin = Db.ToString(row["joindate"]);
                    emp.DateofBirth = Db.ToString(row["birthdate"]);
                    emp.MobileNo = Db.ToString(row["phone"]);
                    emp.AdhaarNo = Db.ToString(row["aadhar_no"]);
                    emp.UserName = Db.ToString(row["username"]);
                    emp.Password = Db.ToString(row["password"]);
                    emp.PrimaryLng = Db.ToString(row["Lang1"]);
                    emp.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    emp.CBy = Db.ToInteger(row["c_by"]);
                    emp.CTime = Db.ToDateTime(row["c_time"]);
                    emp.IsActive = Db.ToString(row["is_active"]);

                    // Here the secondary languages come from table 1, not table 2 as in
                    // GetEmployeeList.
                    DataTable dtSecLng = ds.Tables[1];
                    DataRow[] dr = dtSecLng.Select("mst_employee_id = " + emp.Id);
                    if (dr != null && dr.Any())
                    {
                        foreach (DataRow drLng in dr)
                        {
                            // Unlike GetEmployeeList, this reads mst_language_id, so LangList
                            // holds language ids here rather than descriptions.
                            emp.SecondaryLng = Db.ToString(drLng["mst_language_id"]);
                            emp.LangList.Add(emp.SecondaryLng);
                        }
                    }
                    
                }
            }


            return emp;
        }

        #endregion

        #region Bulk Upload

        /// <summary>
        /// The uploaded sheet goes to the procedure as XML text. The procedure returns one row per
        /// uploaded line with its validity, duplicate flag and reason, and a summary table with
        /// duplicate, error and overall-error counts. Any part the procedure does not return keeps
        /// the response's default values.
        /// </summary>
        public CSUExcelUploadResponse ValidateCurrentStockUpdate(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId = 0)
        {
            CSUExcelUploadResponse response = new CSUExcelUploadResponse();

            DbParam[] p = new DbParam[5];
            p[0] = new DbParam("@file_content", FileContent, SqlDbType.Xml);
            p[1] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            p[2] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            p[3] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);
            p[4] = new DbParam("@adm_branch_id", BranchId, SqlDbType.Int);

            // This call passes Common.CmdTimeout as the command timeout instead of using the
            // helper's default.
            var ds = Db.GetDataSet("usp_adm_validate_csu_xl_upload", p, Common.Common.CmdTimeout);

            if (ds != null && ds.Tables.Count > 0 &&
                ds.Tables[0].Rows.Count > 0)
            {
                response.ExcelUploadList = (from row in ds.Tables[0].AsEnumerable()
                                            select new CSUExcelUpload
                                            {
                                                SupplierCode = Db.ToString(row["SupplierCode"]),
                                                PartNo = Db.ToString(row["PartNo"]),
                                                Qnty = Db.ToString(row["Quantity"]),
                                                BinNo = Db.ToString(row["BinNo"]),
                                                BinLoc = Db.ToString(row["BinLoc"]),
                                                IsValid = Db.ToInteger(row["IsValid"]),
                                                IsDuplicate = Db.ToInteger(row["IsDup"]),
                                                Reason = Db.ToString(row["Reason"])
                                            }).ToList();
                // TotalRecords counts the rows the procedure returned in table 0, not the lines in
                // the uploaded file.
                response.TotalRecords = Convert.ToInt32(ds.Tables[0].Rows.Count);
            }
            // The summary is read separately from table 1, so counts can still be filled when
            // table 0 is empty.
            if (ds != null && ds.Tables.Count > 1 &&
                ds.Tables[1].Rows.Count > 0)
            {
                response.DuplicateRecords = Db.ToInteger(ds.Tables[1].Rows[0]["DuplicateCnt"]);
                response.ErrorRecords = Db.ToInteger(ds.Tables[1].Rows[0]["ErrorCnt"]);
                response.IsError = Db.ToInteger(ds.Tables[1].Rows[0]["IsError"]);
            }

            return response;
        }

        /// <summary>
        /// Same shape as ValidateCurrentStockUpdate, except that the rows carry no bin fields and
        /// no custom timeout is passed.
        /// </summary>
        public SANExcelUploadResponse ValidateStockAdjustmentNegative(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId = 0)
        {
            SANExcelUploadResponse response = new SANExcelUploadResponse();

            DbParam[] p = new DbParam[5];
            p[0] = new DbParam("@file_content", FileContent, SqlDbType.Xml);
            p[1] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            p[2] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            p[3] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);
            p[4] = new DbParam("@adm_branch_id", BranchId, SqlDbType.Int);

            // No timeout argument is given, so this upload runs under the Db helper's default
            // timeout.
            var ds = Db.GetDataSet("usp_adm_validate_san_xl_upload", p);

            if (ds != null && ds.Tables.Count > 0 &&
                ds.Tables[0].Rows.Count > 0)
            {
                response.ExcelUploadList = (from row in ds.Tables[0].AsEnumerable()
                                            select new SANExcelUpload
                                            {
                                                // Convert.ToString turns DBNull into an empty
                                                // string. Convert.ToInt32 throws
                                                // InvalidCastException on DBNull, so IsValid, IsDup
                                                // and the summary counts must come back non-null.
                                                SupplierCode = Convert.ToString(row["SupplierCode"]),
                                                PartNo = Convert.ToString(row["PartNo"]),
                                                Qnty = Convert.ToString(row["Quantity"]),
                                                IsValid = Convert.ToInt32(row["IsValid"]),
                                                IsDuplicate = Convert.ToInt32(row["IsDup"]),
                                                Reason = Convert.ToString(row["Reason"])
                                            }).ToList();
                response.TotalRecords = Convert.ToInt32(ds.Tables[0].Rows.Count);
            }
           
            if (ds != null && ds.Tables.Count > 1 &&
                ds.Tables[1].Rows.Count > 0)
            {
                response.DuplicateRecords = Convert.ToInt32(ds.Tables[1].Rows[0]["DuplicateCnt"]);
                response.ErrorRecords = Convert.ToInt32(ds.Tables[1].Rows[0]["ErrorCnt"]);
                response.IsError = Convert.ToInt32(ds.Tables[1].Rows[0]["IsError"]);
            }

            return response;
        }

        /// <summary>
        /// BranchId has no default here, unlike the other two validators, so callers must always
        /// pass it.
        /// </summary>
        public SURPLUSExcelUploadResponse ValidateSpareSurplus(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId)
        {
            SURPLUSExcelUploadResponse response = new SURPLUSExcelUploadResponse();

            DbParam[] p = new DbParam[5];
            p[0] = new DbParam("@file_content", FileContent, SqlDbType.Xml);
            p[1] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            p[2] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            p[3] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);
            p[4] = new DbParam("@adm_branch_id", BranchId, SqlDbType.Int);

            var ds = Db.GetDataSet("usp_adm_validate_sparessurplus_xl_upload", p, Common.Common.CmdTimeout);

            if (ds != null && ds.Tables.Count > 0 &&
                ds.Tables[0].Rows.Count > 0)
            {
                response.ExcelUploadList = (from row in ds.Tables[0].AsEnumerable()
                                            select new SURPLUSExcelUpload
                                            {
                                                // PartQuantity is mapped as an integer through
                                                // Db.ToInteger, where the other validators keep
                                                // quantity as a string.
                                                PartNumber = Db.ToString(row["PartNumber"]),
                                                PartQuantity = Db.ToInteger(row["PartQuantity"]),
                                                IsValid = Db.ToInteger(row["IsValid"]),
                                                IsDuplicate = Db.ToInteger(row["IsDup"]),
                                                Reason = Db.ToString(row["Reason"])
                                            }).ToList();
                response.TotalRecords = Convert.ToInt32(ds.Tables[0].Rows.Count);
            }

            if (ds != null && ds.Tables.Count > 1 &&
                ds.Tables[1].Rows.Count > 0)
            {
                response.DuplicateRecords = Db.ToInteger(ds.Tables[1].Rows[0]["DuplicateCnt"]);
                response.ErrorRecords = Db.ToInteger(ds.Tables[1].Rows[0]["ErrorCnt"]);
                response.IsError = Db.ToInteger(ds.Tables[1].Rows[0]["IsError"]);
            }

            return response;
        }

        #endregion

        #region RCNM - Admin


        /// <summary>
        /// The filter text goes to the procedure as the search string. Result tables follow the
        /// same page-plus-count layout as GetEmployeeList, and each row is mapped by
        /// RCNMFillEmployee.
        /// </summary>
        public IList<Employee> GetRcnmList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Employee> employees = new List<Employee>();

            DbParam[] p = new DbParam[6];
            p[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            p[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            p[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            p[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            p[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            p[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            var ds = Db.GetDataSet("usp_mst_rcnm_employee_list_paging", p);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    employees.Add(RCNMFillEmployee(row));
                }

                // As in GetEmployeeList, the count table must contain at least one row because
                // Rows[0] is indexed directly.
                DataRow dRow = ds.Tables[1].Rows[0];
                if (dRow != null)
                {
                    recordsCount = Db.ToInteger(dRow["count"]);
                }
            }

            return employees;
        }

        /// <summary>
        /// Maps one list row into an Employee. It reads only the columns named here, so the list
        /// procedure must return every one of them or the DataRow indexer throws ArgumentException.
        /// </summary>
        private Employee RCNMFillEmployee(DataRow row)
        {
            // The nested "Dealer = { ... }" and "Company = { ... }" blocks set properties on
            // objects Employee already holds rather than creating new ones, so Employee must
            // construct Dealer and Dealer.Company itself or this throws NullReferenceException.
            return new Employee
            {
                Id = Db.ToInteger(row["mst_employee_id"]),
                Code = Db.ToString(row["code"]),
                FatherName = Db.ToString(row["father_name"]),
                Name = Db.ToString(row["name"]),

                DesignationId = Db.ToInteger(row["mst_designation_id"]),

                JoinDate = Db.ToString(row["joindate"]),
                BirthDate = Db.ToString(row["birthdate"]),
                BloodGroup = Db.ToString(row["blood_group"]),
                ImageName = Db.ToString(row["image_name"]),
                Gender = Db.ToString(row["gender"]),
                MarriageDate = Db.ToString(row["marriagedate"]),
                UserId = Db.ToInteger(row["adm_user_id"]),
                Phone = Db.ToString(row["phone"]),
                Email = Db.ToString(row["email"]),
                Dealer = {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company = {
                       CompanyId = Db.ToInteger(row["adm_company_id"]),
                    },
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),

                DesignationName = Db.ToString(row["designation_name"]),
                State = Db.ToString(row["State"])
            };
        }

        /// <summary>
        /// Only id, code and name are mapped for each dealer. The list is empty when the procedure
        /// returns no table. dealerId defaults to 0 and is_cdms defaults to "Y".
        /// </summary>
        public IList<Dealer2> GetStateDealerList(int stateId, int companyId, int dealerId = 0, string is_cdms = "Y")
        {
            IList<Dealer2> dealers = new List<Dealer2>();

            DbParam[] p = new DbParam[4];
            p[0] = new DbParam("@state_id", stateId, SqlDbType.Int);
            p[1] = new DbParam("@company_id", companyId, SqlDbType.Int);
            p[2] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            p[3] = new DbParam("@is_cdms", is_cdms, SqlDbType.VarChar);
            var ds = Db.GetDataSet("usp_mst_state_dealer_list", p);

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Dealer2 dealer = new Dealer2();
                    dealer.Id = Db.ToInteger(row["adm_dealer_id"]);
                    dealer.Code = Db.ToString(row["code"]);
                    dealer.Name = Db.ToString(row["name"]);
                    dealers.Add(dealer);
                }
            }

            return dealers;

        }

        /// <summary>
        /// All 29 slots are filled, from index 0 through 28. Adding a parameter means raising the
        /// array size as well.
        /// </summary>
        public int SaveRcnm(Rcnm rcnm)
        {
            DbParam[] p = new DbParam[29];
            p[0] = new DbParam("@mst_employee_id", rcnm.Id, SqlDbType.Int);
            p[1] = new DbParam("@code", rcnm.Code, SqlDbType.VarChar);
            p[2] = new DbParam("@father_name", rcnm.FatherName, SqlDbType.VarChar);
            p[3] = new DbParam("@name", rcnm.Name, SqlDbType.VarChar);
            p[4] = new DbParam("@state_id", rcnm.StateId, SqlDbType.Int);
            p[5] = new DbParam("@joindate", rcnm.JoinDate, SqlDbType.VarChar);
            p[6] = new DbParam("@birthdate", rcnm.BirthDate, SqlDbType.VarChar);
            p[7] = new DbParam("@blood_group", rcnm.BloodGroup, SqlDbType.VarChar);
            p[8] = new DbParam("@image_name", rcnm.ImageName, SqlDbType.VarChar);

            p[9] = new DbParam("@adm_dealer_id", rcnm.Dealer.DealerId, SqlDbType.Int);
            p[10] = new DbParam("@adm_company_id", rcnm.Dealer.Company.CompanyId, SqlDbType.Int);
            p[11] = new DbParam("@c_by", rcnm.CBy, SqlDbType.Int);
            p[12] = new DbParam("@is_active", rcnm.IsActive, SqlDbType.VarChar);

            //For Communication Address
            p[13] = new DbParam("@is_copy_address", rcnm.IsCopyPermAddress, SqlDbType.Bit);
            p[14] = new DbParam("@com_address1", rcnm.CAddress1, SqlDbType.VarChar);
            p[15] = new DbParam("@com_address2", rcnm.CAddress2, SqlDbType.VarChar);
            p[16] = new DbParam("@com_address3", rcnm.CAddress3, SqlDbType.VarChar);
            p[17] = new DbParam("@com_village_id", rcnm.CVillageId, SqlDbType.Int);
            p[18] = new DbParam("@com_city", rcnm.CCity, SqlDbType.VarChar);
            p[19] = new DbParam("@com_phone", rcnm.CPhone, SqlDbType.VarChar);
            p[20] = new DbParam("@com_pin", rcnm.CPin, SqlDbType.VarChar);

            //For Permanent Address
            p[21] = new DbParam("@perm_address1", rcnm.PAddress1, SqlDbType.VarChar);
            p[22] = new DbParam("@perm_address2", rcnm.PAddress2, SqlDbType.VarChar);
            p[23] = new DbParam("@perm_address3", rcnm.PAddress3, SqlDbType.VarChar);
            p[24] = new DbParam("@perm_village_id", rcnm.PVillageId, SqlDbType.Int);
            p[25] = new DbParam("@perm_city", rcnm.PCity, SqlDbType.VarChar);
            p[26] = new DbParam("@perm_phone", rcnm.PPhone, SqlDbType.VarChar);
            p[27] = new DbParam("@perm_pin", rcnm.PPin, SqlDbType.VarChar);
            // dealerid is a comma-separated string of dealer ids. GetRcnmById splits the same
            // value on commas to rebuild ListDealerID.
            p[28] = new DbParam("@dealerid", rcnm.dealerid, SqlDbType.VarChar); 

            return Db.Insert(@"[dbo].[usp_mst_rcnm_employee_ins_upd]", p, true);
        }

        /// <summary>
        /// The delete procedure is run through Db.Insert, and its integer result is returned as-is.
        /// </summary>
        public int DeleteRcnm(int Id, int companyId, int userId)
        {
            DbParam[] p = new DbParam[3];
            p[0] = new DbParam("@mst_employee_id", Id, SqlDbType.Int);
            p[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            p[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            return Db.Insert(@"[dbo].[usp_mst_rcnm_employee_delete]", p, true);
        }

        /// <summary>
        /// Returns null when the procedure yields no row. The image path prefix is built from the
        /// companyId and dealerId arguments, not from the ids stored in the row.
        /// </summary>
        public Rcnm GetRcnmById(int Id, int dealerId, int companyId)
        {
            DbParam[] p = new DbParam[3];
            p[0] = new DbParam("@mst_employee_id", Id, SqlDbType.Int);
            p[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            p[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);

            Rcnm rcnm = null;

            var row = Db.GetDataRow("usp_mst_rcnm_employee_get", p);
            if (row != null)
            {
                rcnm = new Rcnm();
                rcnm.Id = Db.ToInteger(row["mst_employee_id"]);
                rcnm.Code = Db.ToString(row["code"]);

                rcnm.FatherName = Db.ToString(row["father_name"]);
                rcnm.Name = Db.ToString(row["name"]);
                rcnm.StateId = Db.ToInteger(row["state_id"]);

                rcnm.JoinDate = Db.ToString(row["joindate"]);
                rcnm.BirthDate = Db.ToString(row["birthdate"]);
                rcnm.BloodGroup = Db.ToString(row["blood_group"]);
                rcnm.ImageName = Db.ToString(row["image_name"]);
                // ImageUrl, like ImageName below, treats EmployeeRetPath as a format string with
                // company and dealer ids.
                rcnm.ImageUrl = string.Format(Common.Common.EmployeeRetPath, companyId, dealerId) + Db.ToString(row["image_name"]);

                // Writing into rcnm.Dealer and rcnm.Dealer.Company requires Rcnm to create both
                // objects in its constructor.
                rcnm.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                rcnm.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);

                rcnm.CBy = Db.ToInteger(row["c_by"]);
                rcnm.CTime = Db.ToDateTime(row["c_time"]);
                rcnm.IsActive = Db.ToChar(row["is_active"]);
                rcnm.UBy = Db.ToInteger(row["u_by"]);
                rcnm.UTime = Db.ToDateTime(row["u_time"]);


                // The communication address is read from the plain address1, mst_village_id,
                // city_name and pincode columns, while the save call sends it as the com_*
                // parameters.
                rcnm.CAddress1 = Db.ToString(row["address1"]);
                rcnm.CAddress2 = Db.ToString(row["address2"]);
                rcnm.CAddress3 = Db.ToString(row["address3"]);
                rcnm.CVillageId = Db.ToInteger(row["mst_village_id"]);
                rcnm.CCity = Db.ToString(row["city_name"]);
                rcnm.CPhone = Db.ToString(row["com_phone"]);
                rcnm.CPin = Db.ToString(row["pincode"]);

                //For Permanent Address
                rcnm.PAddress1 = Db.ToString(row["pre_address1"]);
                rcnm.PAddress2 = Db.ToString(row["pre_address2"]);
                rcnm.PAddress3 = Db.ToString(row["pre_address3"]);
                rcnm.PVillageId = Db.ToInteger(row["pre_village_id"]);
                rcnm.PCity = Db.ToString(row["pre_city"]);
                rcnm.PPhone = Db.ToString(row["pre_phone"]);
                rcnm.PPin = Db.ToString(row["pre_pin"]);
                // is_copy must equal exactly 1 to count as true. Any other value, including 2,
                // gives false.
                rcnm.IsCopyPermAddress = Db.ToInteger(row["is_copy"]) == 1;

                //For Dealer
                rcnm.dealerid = Db.ToString(row["dealer_id"]).Trim();
                
                // Split on an empty string returns one empty element, so an employee with no
                // dealers still gets a single "" entry in ListDealerID.
                string[] dealers = rcnm.dealerid.Split(',');
                foreach (var item in dealers)
                {
                    rcnm.ListDealerID.Add(item);
                }

                string Photo = Db.ToString(row["image_name"]);
                // This replaces the bare file name set earlier with the full prefixed path. With a
                // photo, ImageName and ImageUrl end up equal. With no photo, ImageName becomes ""
                // while ImageUrl is left as the bare prefix.
                rcnm.ImageName = (Photo != "") ? string.Format(Common.Common.EmployeeRetPath, companyId, dealerId)+Photo : "";

            }

            return rcnm;
        }

        #endregion

        #region RCNM - CDMS-Admin
        /// <summary>
        /// The procedure takes no parameters, so an empty DbParam array is passed. A null table
        /// gives an empty list rather than null.
        /// </summary>
        public List<EventTypes> GetEventTypes()
        {
            List<EventTypes> ListEventTypes = new List<EventTypes>();
            DbParam[] p = new DbParam[0];
            DataTable dt = Db.GetDataTable("usp_get_event_types", p);
            
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    EventTypes et = new EventTypes();
                    et.event_type = Db.ToString(row["event_type"]);
                    et.mst_event_id = Db.ToInteger(row["mst_event_id"]);
                    ListEventTypes.Add(et);

                }
            }
            return ListEventTypes;
        }
        #endregion

    }
}
