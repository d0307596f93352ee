/*
 * Reads and writes finance-scheme checklist and village data, role, designation, language and
 * parent-employee lookups, and OEM employee records, always through stored procedures. Each method
 * builds a DbParam array, runs one procedure through the shared Db helper and maps the returned
 * rows column by column into BaseData, FinanceSchemeCheckList, FinanceSchemeVillage or Employee
 * objects. Checklist rows are saved as one table-valued parameter, while an employee is saved as a
 * long list of scalar parameters. List readers return an empty list when nothing comes back. The
 * single-employee readers return null or an unfilled Employee instead, and some lookups take the
 * company, dealer or user id from the Common.Common session helpers.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Master;
using System;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository : IPreSalesMasterRepository
    {
        #region Finance Scheme Check List

        /// <summary>
        /// Sends every checklist entry to usp_mst_financial_scheme_checklist_ins_upd in one call,
        /// as a single structured parameter. The method returns 1 in every case that does not
        /// throw, including a null list, in which case no procedure is called at all.
        /// </summary>
        public int SaveFinanceSchemeCheckLists(IList<FinanceSchemeCheckList> financeSchemeCheckLists)
        {

            // The column names, types and order here form the shape of the table-valued parameter.
            // The Rows.Add call below fills them by position, so any column added or moved here
            // must be matched there in the same order.
            DataTable dtFinanceSchemeCheckLists = new DataTable();
            dtFinanceSchemeCheckLists.Columns.AddRange(new DataColumn[] {
                                                                new DataColumn("mst_financial_scheme_checklist_id", typeof(int)),
                                                                new DataColumn("mst_financial_scheme_id", typeof(int)),
                                                                new DataColumn("name", typeof(string)),
                                                                new DataColumn("mile_stone_no", typeof(int)),
                                                                new DataColumn("fin_doc_code", typeof(string)),
                                                                new DataColumn("mst_finance_document_id", typeof(int)),
                                                                new DataColumn("adm_dealer_id",typeof(int)),
                                                                new DataColumn("adm_company_id",typeof(int)),
                                                                new DataColumn("c_by", typeof(int)),
                                                                  });


            // A null list skips the database call. An empty, non-null list still runs the
            // procedure, with a table that has no rows.
            if (financeSchemeCheckLists != null)
            {
                foreach (var item in financeSchemeCheckLists)
                {
                    // Values go in by position: Id, scheme id, name, milestone number, document
                    // code, document id, dealer id, company id and creator. Reading
                    // item.Dealer.Company.CompanyId throws a NullReferenceException if an item has
                    // no Dealer or its Dealer has no Company.
                    dtFinanceSchemeCheckLists.Rows.Add(item.Id,
                                                        item.FinancialSchemeId,
                                                        item.Name,
                                                        item.MileStoneNo,
                                                        item.FinDocCode,
                                                        item.FinanceDocumentId,
                                                        item.Dealer.DealerId,
                                                        item.Dealer.Company.CompanyId,
                                                        item.CBy
                                                        );
                }

                // SqlDbType.Structured makes the DataTable travel as a table-valued parameter, so
                // all rows reach the procedure in one round trip.
                DbParam[] pr = new[]
                {
                    new DbParam("@tblfinancial_scheme_checklist", dtFinanceSchemeCheckLists, SqlDbType.Structured)
                };

                DataSet result = Db.GetDataSet("usp_mst_financial_scheme_checklist_ins_upd", pr);

            }

            return 1;
        }
        /// <summary>
        /// Lists the villages linked to one finance scheme for a dealer and company. Each row
        /// becomes a FinanceSchemeVillage carrying ids, the village code and audit fields.
        /// </summary>
        public IList<FinanceSchemeVillage> GetFinanceSchemeVillageList(int financeSchemeId, int dealerId, int companyId)
        {
            IList<FinanceSchemeVillage> data = new List<FinanceSchemeVillage>();


            DbParam[] pr = new[]
            {

               new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
               new DbParam("@adm_company_id", companyId, SqlDbType.Int),
               new DbParam("@mst_financial_scheme_id",financeSchemeId, SqlDbType.Int),
            };


            DataTable dt = Db.GetDataTable("usp_mst_financial_scheme_village_list", pr);

            // A null table or one with no rows leaves the list empty, so callers get an empty list
            // and never null.
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    FinanceSchemeVillage item = new FinanceSchemeVillage();

                    item.Id = Db.ToInteger(dr["mst_financial_scheme_village_id"]);
                    item.FinancialSchemeId = Db.ToInteger(dr["mst_financial_scheme_id"]);
                    item.VillageId = Db.ToInteger(dr["mst_village_id"]);
                    item.VillageCode = Db.ToString(dr["village_code"]);

                    // These assignments write into item.Dealer and item.Dealer.Company as they
                    // stand, so both nested objects must already exist once FinanceSchemeVillage
                    // is constructed.
                    item.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    item.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);

                    item.CBy = Db.ToInteger(dr["c_by"]);
                    item.CTime = Db.ToDateTime(dr["c_time"]);
                    item.IsActive = Db.ToChar(dr["is_active"]);

                    item.UBy = Db.ToInteger(dr["u_by"]);
                    item.UTime = Db.ToDateTime(dr["u_time"]);


                    data.Add(item);
                }
            }

            return data;

        }
        /// <summary>
        /// Reads back the checklist entries of one finance scheme, with the same three filters as
        /// the village list. Rows map to FinanceSchemeCheckList objects, including mile_stone_code,
        /// which the save method's table does not carry.
        /// </summary>
        public IList<FinanceSchemeCheckList> GetFinanceSchemeCheckLists(int financeSchemeId, int dealerId, int companyId)
        {
            IList<FinanceSchemeCheckList> data = new List<FinanceSchemeCheckList>();


            DbParam[] pr = new[]
            {

               new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
               new DbParam("@adm_company_id", companyId, SqlDbType.Int),
               new DbParam("@mst_financial_scheme_id",financeSchemeId, SqlDbType.Int),
            };


            DataTable dt = Db.GetDataTable("usp_mst_financial_scheme_checklist_list", pr);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    FinanceSchemeCheckList item = new FinanceSchemeCheckList();

                    item.Id = Db.ToInteger(dr["mst_financial_scheme_checklist_id"]);
                    item.FinancialSchemeId = Db.ToInteger(dr["mst_financial_scheme_id"]);
                    item.Name = Db.ToString(dr["name"]);
                    item.MileStoneNo = Db.ToInteger(dr["mile_stone_no"]);
                    item.MileStoneCode = Db.ToString(dr["mile_stone_code"]);

                    item.FinanceDocumentId = Db.ToInteger(dr["mst_finance_document_id"]);
                    item.FinDocCode = Db.ToString(dr["fin_doc_code"]);

                    item.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    item.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);

                    item.CBy = Db.ToInteger(dr["c_by"]);
                    item.CTime = Db.ToDateTime(dr["c_time"]);
                    item.IsActive = Db.ToChar(dr["is_active"]);

                    item.UBy = Db.ToInteger(dr["u_by"]);
                    item.UTime = Db.ToDateTime(dr["u_time"]);


                    data.Add(item);
                }
            }

            return data;
        }

        /// <summary>
        /// Returns the milestone reference entries for a dealer and company as BaseData. The id
        /// comes from adm_reference_list_id, and name, code, short name and audit fields are copied
        /// as they are.
        /// </summary>
        public IList<BaseData> GetFinanceSchemeMileStoneList(int dealerId, int companyId, bool flag = false)
        {
            IList<BaseData> data = new List<BaseData>();


            // The optional flag is passed through unchanged as a bit, so a caller that leaves it
            // out sends 0.
            DbParam[] pr = {
                                new DbParam("@flag", flag, SqlDbType.Bit),
                                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
              };

            DataTable dt = Db.GetDataTable("usp_mst_finance_scheme_mile_stone_list", pr);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    BaseData item = new BaseData();



                    item.Id = Db.ToInteger(dr["adm_reference_list_id"]);
                    item.Code = Db.ToString(dr["code"]);
                    item.Description = Db.ToString(dr["description"]);
                    item.Name = Db.ToString(dr["name"]);
                    item.ShortName = Db.ToString(dr["short_name"]);
                    item.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    item.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    item.CBy = Db.ToInteger(dr["c_by"]);
                    item.CTime = Db.ToDateTime(dr["c_time"]);
                    item.IsActive = Db.ToChar(dr["is_active"]);
                    item.UBy = Db.ToInteger(dr["u_by"]);
                    item.UTime = Db.ToDateTime(dr["u_time"]);


                    data.Add(item);

                }
            }

            return data;
        }
        #endregion
        /// <summary>
        /// Looks up oem_dealer_code for an employee id and mobile number and returns it as a
        /// string.
        /// </summary>
        public string GetEmployeeDealer(int employeeId, string mobileNo)
        {
            string dealerCode = "";
            try
            {
                DbParam[] pr = {
                    new DbParam("@mst_employee_id",employeeId, SqlDbType.Int),
                    new DbParam("@Mobile",mobileNo, SqlDbType.VarChar)
                };
                // A null row leaves dealerCode at its initial empty value.
                DataRow row = Db.GetDataRow("usp_mst_employee_Dealer", pr);

                if (row != null)
                {
                    dealerCode = Db.ToString(row["oem_dealer_code"]);
                }
            }
            catch (Exception)
            {
                // Any exception, from the call or from reading the column, is swallowed here. No
                // code runs between setting dealerCode and the end of the try, so the result is
                // then the initial empty string.
                return dealerCode;
            }

            return dealerCode;
        }

        /// <summary>
        /// Fetches the roles open to a given user role within a dealer and company. Only
        /// adm_role_id, name and code are mapped, so the other BaseData fields stay at their
        /// defaults.
        /// </summary>
        public IList<BaseData> GetEmployeeRoleByUserRole(int dealerId, int companyId, string userrole)
        {
            IList<BaseData> data = new List<BaseData>();


            // These parameter names (@DealerId, @CompanyId, @userrole) differ from the
            // adm_-prefixed names the other procedures here use. They must match what
            // usp_mst_employee_role_get_new declares.
            DbParam[] pr = {
                                new DbParam("@DealerId",dealerId, SqlDbType.Int),
                                new DbParam("@CompanyId",companyId, SqlDbType.Int),
                                new DbParam("@userrole",userrole, SqlDbType.VarChar)
              };

            DataTable dt = Db.GetDataTable("[dbo].[usp_mst_employee_role_get_new]", pr);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    BaseData item = new BaseData();




                    item.Id = Db.ToInteger(dr["adm_role_id"]);
                    item.Name = Db.ToString(dr["name"]);
                    item.Code = Db.ToString(dr["code"]);



                    data.Add(item);

                }
            }

            return data;
        }

        /// <summary>
        /// Returns designation reference entries filtered by dealer, company and user role. Rows
        /// are mapped exactly as the milestone list maps its rows, including the dealer, company
        /// and audit columns.
        /// </summary>
        public IList<BaseData> GetDesignationListByUserRole(int dealerId, int companyId, string userrole, bool flag = false)
        {
            IList<BaseData> data = new List<BaseData>();


            DbParam[] pr = {
                                new DbParam("@flag",flag, SqlDbType.Bit),
                                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                new DbParam("@userrole", userrole, SqlDbType.VarChar)
              };

            DataTable dt = Db.GetDataTable("usp_mst_designation_listV1", pr);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    BaseData item = new BaseData();




                    item.Id = Db.ToInteger(dr["adm_reference_list_id"]);
                    item.Code = Db.ToString(dr["code"]);
                    item.Description = Db.ToString(dr["description"]);
                    item.Name = Db.ToString(dr["name"]);
                    item.ShortName = Db.ToString(dr["short_name"]);
                    item.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    item.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    item.CBy = Db.ToInteger(dr["c_by"]);
                    item.CTime = Db.ToDateTime(dr["c_time"]);
                    item.IsActive = Db.ToChar(dr["is_active"]);
                    item.UBy = Db.ToInteger(dr["u_by"]);
                    item.UTime = Db.ToDateTime(dr["u_time"]);



                    data.Add(item);

                }
            }

            return data;
        }

        /// <summary>
        /// Returns the languages from usp_mst_language_list as BaseData with only id, code and name
        /// filled.
        /// </summary>
        public IList<BaseData> GetLanguages(int dealerId, int companyId, string userrole, bool flag = false)
        {
            IList<BaseData> data = new List<BaseData>();


            // The dealer, company and user ids in this query are read from the session helpers,
            // and the flag parameter is always sent as true.
            DbParam[] pr = {
                                new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),
                                new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
                                new DbParam("@adm_user_id", Common.Common.Session_UserId(), SqlDbType.Int),
                                new DbParam("@flag",true, SqlDbType.Bit)
              };

            DataTable dt = Db.GetDataTable("[dbo].[usp_mst_language_list]", pr);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    BaseData item = new BaseData();
                    item.Id = Db.ToInteger(dr["mst_language_id"]);
                    item.Code = Db.ToString(dr["code"]);
                    item.Name = Db.ToString(dr["name"]);
                    data.Add(item);

                }
            }

            return data;
        }

        #region OEM EMPLOYEE

        /// <summary>
        /// Saves one OEM employee through usp_mst_oem_employee_ins_upd and returns the int from
        /// Db.Insert. Personal, communication-address, role, language, parent-employee and Aadhaar
        /// fields all travel as separate parameters.
        /// </summary>
        public int SaveOemEmployee(Employee employee)
        {
            // The join, birth and marriage dates are strings on Employee and go in as VarChar. Any
            // format conversion therefore happens inside the procedure. The dealer and company ids
            // are read through employee.Dealer.Company, so both must be set.
            DbParam[] pr = {
                                     new DbParam("@mst_employee_id", employee.Id, SqlDbType.Int),
                                     new DbParam("@code",employee.Code, SqlDbType.VarChar),
                                     new DbParam("@father_name",employee.FatherName, SqlDbType.VarChar),
                                     new DbParam("@name",employee.Name, SqlDbType.VarChar),
                                     new DbParam("@joindate",employee.JoinDate, SqlDbType.VarChar),
                                     new DbParam("@birthdate",employee.BirthDate, SqlDbType.VarChar),
                                     new DbParam("@blood_group",employee.BloodGroup, SqlDbType.VarChar),
                                     new DbParam("@image_name",employee.ImageName, SqlDbType.VarChar),
                                     new DbParam("@gender",employee.Gender, SqlDbType.VarChar),
                                     new DbParam("@marriagedate",employee.MarriageDate, SqlDbType.VarChar),
                                     new DbParam("@adm_user_id",employee.UserId, SqlDbType.Int),
                                     new DbParam("@phone",employee.PPhone, SqlDbType.VarChar),
                                     new DbParam("@email",employee.Email, SqlDbType.VarChar),
                                     new DbParam("@adm_dealer_id", employee.Dealer.DealerId, SqlDbType.Int),
                                     new DbParam("@adm_company_id", employee.Dealer.Company.CompanyId, SqlDbType.Int),
                                     new DbParam("@c_by", employee.CBy, SqlDbType.Int),
                                     new DbParam("@is_active", employee.IsActive, SqlDbType.VarChar),
                                     new DbParam("@com_address1", employee.CAddress1, SqlDbType.VarChar),
                                     new DbParam("@com_address2", employee.CAddress2, SqlDbType.VarChar),
                                     new DbParam("@com_address3", employee.CAddress3, SqlDbType.VarChar),
                                     new DbParam("@com_village_id", employee.CVillageId, SqlDbType.Int),
                                     new DbParam("@com_city", employee.CCity, SqlDbType.VarChar),
                                     new DbParam("@com_phone", employee.CPhone, SqlDbType.VarChar),
                                     new DbParam("@com_pin", employee.CPin, SqlDbType.VarChar),
                                     new DbParam("@roleid", employee.roleid, SqlDbType.Int),
                                     new DbParam("@usertype", employee.usertype, SqlDbType.VarChar),
                                     new DbParam("@language_id",employee.LanguageId, SqlDbType.Int),
                                     new DbParam("@parent_employee_id",employee.ParentEmployeeId, SqlDbType.Int), //added for Parent
                                     new DbParam("@aadhar_number",employee.AadharNumber,SqlDbType.VarChar), // added for saving aadharnumber
                                     new DbParam("@c_state_name",employee.CStateName,SqlDbType.VarChar),// added for saving state name
                                     new DbParam("@c_district_name",employee.CDistrictName,SqlDbType.VarChar),// added for saving district name
                                     new DbParam("@c_tehsil_name",employee.CTehsilName,SqlDbType.VarChar),// added for saving tehsil name
                                     new DbParam("@c_village_name",employee.CVillageName, SqlDbType.VarChar)

        };
            return Db.Insert("[dbo].[usp_mst_oem_employee_ins_upd]", pr, true);

        }



        /// <summary>
        /// Lists the roles defined for a company, mapping adm_role_id, name and code into BaseData.
        /// </summary>
        public IList<BaseData> GetOemEmployeeRoles(int companyId)
        {
            IList<BaseData> data = new List<BaseData>();


            DbParam[] pr = new[]
            {
               new DbParam("@CompanyId", companyId, SqlDbType.Int),            };


            DataTable dt = Db.GetDataTable("[dbo].[usp_mst_oem_employee_role_get]", pr);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    BaseData item = new BaseData()
                    {
                        Id = Db.ToInteger(dr["adm_role_id"]),
                        Name = Db.ToString(dr["name"]),
                        Code = Db.ToString(dr["code"])

                    };
                    data.Add(item);

                }
            }

            return data;
        }

        /// <summary>
        /// Loads one employee for editing. It returns null when the procedure gives no row.
        /// Otherwise it returns an Employee built by FillOemEmployee and then filled further from
        /// the same row.
        /// </summary>
        public Employee GetOemEmployeeById(int employeeId, int dealerId, int companyId)
        {
            DbParam[] pr = new[]
            {

               new DbParam("@mst_employee_id", employeeId, SqlDbType.Int),
               new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
               new DbParam("@adm_company_id", companyId, SqlDbType.Int),
            };


            DataRow dr = Db.GetDataRow("[dbo].[usp_mst_oem_employee_get]", pr);

            Employee data = null;

            if (dr != null)
            {
                // FillOemEmployee sets the common fields first, and the lines after it add or
                // replace fields from this procedure's extra columns.
                data = FillOemEmployee(dr);

                data.CAddress1 = Db.ToString(dr["address1"]);
                data.CAddress2 = Db.ToString(dr["address2"]);
                data.CAddress3 = Db.ToString(dr["address3"]);
                data.CVillageId = Db.ToInteger(dr["mst_village_id"]);
                data.CCity = Db.ToString(dr["city_name"]);
                // FillOemEmployee set CPhone from the phone column, and here it is replaced by
                // com_phone. Phone keeps the personal number and CPhone now holds the
                // communication one.
                data.CPhone = Db.ToString(dr["com_phone"]);
                data.CPin = Db.ToString(dr["pincode"]);

                data.ComVillageName = Db.ToString(dr["ComVillage"]);
                // roleid is a string on Employee, so the numeric role id is stored as its text.
                // For example, adm_role_id 5 becomes "5".
                data.roleid = Db.ToInteger(dr["adm_role_id"]).ToString();
                data.LanguageId = Db.ToInteger(dr["language_id"]);

                data.ParentEmployeeId = Db.ToInteger(dr["parent_employee_id"]);//Added for Parent
                data.AadharNumber = Db.ToString(dr["aadhar_number"]);
                // ImageName from FillOemEmployee holds the bare file name. It is replaced below by
                // the full retrieval path.
                string imageName = Db.ToString(dr["image_name"]);
                // Common.Common.EmployeeRetPath is formatted with this method's companyId and
                // dealerId arguments, not the row's, and then joined with the file name. An empty
                // image_name stays empty, so no bare path is returned.
                data.ImageName = imageName != "" ? string.Format(Common.Common.EmployeeRetPath, companyId, dealerId) + imageName : "";
            }

            return data;
        }

        /// <summary>
        /// Maps the columns common to the single-employee read into a new Employee, building the
        /// Dealer and Company objects itself. Phone and CPhone both start from the same phone
        /// column.
        /// </summary>
        private Employee FillOemEmployee(DataRow row)
        {
            return new Employee()
            {
                Id = Db.ToInteger(row["mst_employee_id"]),
                Code = Db.ToString(row["code"]),
                FatherName = Db.ToString(row["father_name"]),
                Name = Db.ToString(row["name"]),
                JoinDate = Db.ToString(row["joindate"]),
                BirthDate = Db.ToString(row["birthdate"]),
                BloodGroup = Db.ToString(row["blood_group"]),
                ImageName = Db.ToString(row["image_name"]),
                Gender = Db.ToString(row["gender"]),
                MarriageDate = Db.ToString(row["marriagedate"]),
                UserId = Db.ToInteger(row["adm_user_id"]),
                Phone = Db.ToString(row["phone"]),
                CPhone = Db.ToString(row["phone"]),
                Email = Db.ToString(row["email"]),
                AadharNumber = Db.ToString(row["aadhar_number"]),
                Dealer = new Dealer()
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company = new Company()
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
        /// Returns one page of employees matching a search string, scoped by dealer, company and
        /// user, and reports the total match count through recordsCount.
        /// </summary>
        public IList<Employee> GetOemEmployeeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Employee> data = new List<Employee>();


            DbParam[] pr = {
                               new DbParam("@page_index",pageIndex, SqlDbType.Int),
                               new DbParam("@page_size",pageSize, SqlDbType.Int),
                               new DbParam("@search_string",filter, SqlDbType.VarChar),
                               new DbParam("@dealer_id",dealerId, SqlDbType.Int),
                               new DbParam("@company_id",companyId, SqlDbType.Int),
                               new DbParam("@user_id", userId, SqlDbType.Int)
              };

            // The procedure is expected to return two result sets: the page rows first, then a row
            // with the total count.
            DataSet ds = Db.GetDataSet("[dbo].[usp_mst_oem_employee_list_paging]", pr);

            // recordsCount must be set before any return because it is an out parameter. It stays
            // 0 when the data set is null or has fewer than two tables.
            recordsCount = 0;


            if (ds != null)
            {
                if (ds.Tables.Count > 1)
                {


                    // Each row of the first table becomes an Employee through FillOemEmployee_1,
                    // which carries the extra list columns.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {

                        data.Add(FillOemEmployee_1(dr));


                    }

                    // The count is read from the first row of the second table, for example 137
                    // matches while a page of 10 is shown.
                    DataRow row = ds.Tables[1].Rows[0];

                    if (row != null)
                    {
                        recordsCount = Db.ToInteger(row["count"]);

                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Maps a paged-list row into an Employee. Unlike FillOemEmployee, it adds city, village
        /// name, IsActiveNew, username and employee code. It fills roleid from the RoleName column,
        /// so in list results roleid carries the role's name and not its id.
        /// </summary>
        private Employee FillOemEmployee_1(DataRow row)
        {
            return new Employee()
            {
                Id = Db.ToInteger(row["mst_employee_id"]),
                Code = Db.ToString(row["code"]),
                FatherName = Db.ToString(row["father_name"]),
                Name = Db.ToString(row["name"]),
                JoinDate = Db.ToString(row["joindate"]),
                BirthDate = Db.ToString(row["birthdate"]),
                BloodGroup = Db.ToString(row["blood_group"]),
                ImageName = Db.ToString(row["image_name"]),
                Gender = Db.ToString(row["gender"]),
                MarriageDate = Db.ToString(row["marriagedate"]),
                UserId = Db.ToInteger(row["adm_user_id"]),
                Phone = Db.ToString(row["phone"]),
                CPhone = Db.ToString(row["phone"]),
                CCity = Db.ToString(row["city_name"]),
                ComVillageName = Db.ToString(row["ComVillageName"]),
                Email = Db.ToString(row["email"]),
                Dealer = new Dealer()
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company = new Company()
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])

                    }

                },

                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                IsActiveNew = Db.ToString(row["IsActiveNew"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                roleid= Db.ToString(row["RoleName"]),
                username= Db.ToString(row["username"]),
                employeecode= Db.ToLong(row["Employee_Code"])


            };
        }
        /// <summary>
        /// Lists the employees that can be set as parent for a given role, scoped to the session's
        /// company. Id here is the employee id and RoleName is that employee's role.
        /// </summary>
        public IList<BaseData> GetParentEmployeesByRole(int roleId)
        {
            IList<BaseData> data = new List<BaseData>();

            // The company id comes from the session helper rather than from an argument.
            DbParam[] pr = new[]
            {
                new DbParam("@role_id", roleId, SqlDbType.Int),
                new DbParam("@company_id", Zalbevan.CDMS.Common.Common.Session_CompanyId(), SqlDbType.Int),
            };

            DataTable dt = Db.GetDataTable("[dbo].[usp_mst_get_parent_employee_by_role]", pr);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    BaseData item = new BaseData()
                    {
                        Id = Db.ToInteger(dr["mst_employee_id"]),
                        Name = Db.ToString(dr["name"]),
                        RoleName = Db.ToString(dr["role_name"])
                    };
                    data.Add(item);
                }
            }

            return data;
        }

        // Get employee details with credentials
        public Employee GetOemEmployeeWithCredentialsById(int employeeId, int dealerId, int companyId)
        {
            // When no row comes back, the caller gets this Employee with only its default values,
            // not null. Only a thrown exception yields null.
            Employee employee = new Employee();
            try
            {
                DbParam[] pr = new[]
                {                   
                    new DbParam("@mst_employee_id", employeeId, SqlDbType.Int),
                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                };

                // Unlike the other single-employee read, this one takes a DataTable and uses only
                // its first row.
                DataTable dt = Db.GetDataTable("[dbo].[usp_get_oem_employee_with_credentials]", pr);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Columns are read with ToString and Convert instead of the Db helpers. A
                    // DBNull in mst_employee_id, employee_code or language_id makes Convert throw,
                    // which sends control to the catch below.
                    DataRow dr = dt.Rows[0];
                    employee.Id = Convert.ToInt32(dr["mst_employee_id"]);
                    employee.Name = dr["name"].ToString();
                    employee.Code = dr["code"].ToString();
                    employee.Email = dr["email"].ToString();
                    employee.PPhone = dr["phone"].ToString();
                    employee.JoinDate = dr["joindate"].ToString();
                    employee.username = dr["username"].ToString();
                    employee.Password = dr["password"].ToString();
                    // employee_code is read as a 64-bit value. For example, a stored 1002003004
                    // fits, though it is above the Int32 limit of 2147483647.
                    employee.employeecode = Convert.ToInt64(dr["employee_code"]);
                    employee.roleid = dr["role_id"].ToString();
                    employee.RoleName = dr["role_name"].ToString();
                    employee.FatherName = dr["father_name"].ToString();
                    employee.BirthDate = dr["birthdate"].ToString();
                    employee.BloodGroup = dr["blood_group"].ToString();
                    employee.Gender = dr["gender"].ToString();
                    employee.MarriageDate = dr["marriagedate"].ToString();
                    employee.ImageName = dr["image_name"].ToString();
                    employee.LanguageId = Convert.ToInt32(dr["language_id"]);
                    employee.IsActive = Db.ToChar(dr["is_active"]);
                    employee.CAddress1 = dr["address1"].ToString();
                    employee.CAddress2 = dr["address2"].ToString();
                    employee.CAddress3 = dr["address3"].ToString();             
                    employee.CCity = dr["city_name"].ToString();                    
                    employee.CPin = dr["pincode"].ToString();
                    // CPhone comes from address_phone in this procedure, while PPhone above holds
                    // the phone column.
                    employee.CPhone = dr["address_phone"].ToString();
                }
            }
            catch (Exception)
            {
                // Any failure, whether in the call, a missing column or a failed conversion, is
                // reported to the caller only as a null Employee.
                employee = null;
            }
            return employee;
        }

        #endregion
    }
}
