/*
 * Maps employee master data, and lookups tied to employees, between stored procedures and business
 * objects. The lookups are designations, roles, branches, sales managers, buyer types, commission
 * agents and village–salesman relations. Each method builds a DbParam array, runs one procedure
 * through the Db helper, and copies each returned DataRow column by column into a model. The two
 * paged readers expect two result tables: the page's rows first, then a single row carrying the
 * record count. Employee rows share the private mappers FillEmployee and FillEmployeeListItem.
 * GetEmployeeById starts from FillEmployee and then adds address, role and image fields, while
 * SaveEmployee sends the whole model back in one call.
 */
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;
using System.Data;
using Zalbevan.CDMS.Repository.Contracts.Master;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository : IPreSalesMasterRepository
    {
        #region for employee

        /// <summary>
        /// Returns designations as BaseData, reading every audit and dealer/company column of each
        /// row. The flag argument goes to the procedure unchanged as a bit; this method does not
        /// inspect it.
        /// </summary>
        public IList<BaseData> GetDesignationList(int dealerId, int companyId, bool flag = false)
        {
            IList<BaseData> DesignationList = new List<BaseData>();
            DbParam[] objParam = new DbParam[3] {
                new DbParam("@flag", flag, SqlDbType.Bit),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)};
            DataTable designationTable = Db.GetDataTable("usp_mst_designation_list", objParam);
            // A null table and a table with no rows both give an empty list, never null, so
            // callers can iterate the result directly.
            if (designationTable != null && designationTable.Rows.Count > 0)
            {
                foreach (DataRow row in designationTable.Rows)
                {
                    BaseData designation = new BaseData();
                    designation.Id = Db.ToInteger(row["adm_reference_list_id"]);
                    designation.Code = Db.ToString(row["code"]);
                    designation.Description = Db.ToString(row["description"]);
                    designation.Name = Db.ToString(row["name"]);
                    designation.ShortName = Db.ToString(row["short_name"]);
                    // Writes through Dealer and Dealer.Company rather than assigning new objects,
                    // so it relies on a fresh BaseData already holding a Dealer with a Company; if
                    // either were null this line would throw.
                    designation.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    designation.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    designation.CBy = Db.ToInteger(row["c_by"]);
                    designation.CTime = Db.ToDateTime(row["c_time"]);
                    designation.IsActive = Db.ToChar(row["is_active"]);
                    designation.UBy = Db.ToInteger(row["u_by"]);
                    designation.UTime = Db.ToDateTime(row["u_time"]);
                    DesignationList.Add(designation);
                }
            }
            return DesignationList;
        }

        /// <summary>
        /// Paged employee search. The page index, page size and free-text filter go to the paging
        /// procedure together with the dealer, company and user ids. It returns one page of
        /// list-shaped employees and reports a count through recordsCount.
        /// </summary>
        public IList<Employee> GetEmployeeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Employee> _employeeList = new List<Employee>();
            DbParam[] objParam = new DbParam[6] {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)};
            DataSet employeeDataSet = Db.GetDataSet("usp_mst_employee_list_paging", objParam);
            // Set to zero before any check so that the out value is defined on every path. It
            // stays 0 when the data set is null or has fewer than two tables.
            recordsCount = 0;

            // Needs at least two tables: table 0 holds the employee rows and table 1 holds the row
            // whose count column fills recordsCount. With only one table, no rows are mapped at
            // all and the method returns an empty list.
            if (employeeDataSet != null && employeeDataSet.Tables.Count > 1)
            {
                foreach (DataRow row in employeeDataSet.Tables[0].Rows)
                {
                    // FillEmployeeListItem also reads city_name, branch_name and IsActiveNew. The
                    // paging procedure must return those columns, because a DataRow indexer throws
                    // when asked for a column the table does not have.
                    _employeeList.Add(FillEmployeeListItem(row));
                }

                //#records
                DataRow drcount = employeeDataSet.Tables[1].Rows[0];
                if (drcount != null)
                {
                    recordsCount = Db.ToInteger(drcount["count"]);
                }
            }
            return _employeeList;
        }

        /// <summary>
        /// Loads one employee with full detail, or returns null when the procedure yields no row.
        /// The dealer and company ids narrow the lookup and are reused below to build the image
        /// path.
        /// </summary>
        public Employee GetEmployeeById(int employeeId, int dealerId, int companyId)
        {
            DbParam[] objParam = new DbParam[3] {
                new DbParam("@mst_employee_id", employeeId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)};

            Employee _Employee = null;
            DataRow drItem = Db.GetDataRow("usp_mst_employee_get", objParam);
            if (drItem != null)
            {
                // FillEmployee supplies the common fields. The lines after it add the columns that
                // only this procedure returns: two address blocks, branch, roles, manager,
                // language, village names and image.
                _Employee = FillEmployee(drItem);
                // The C-prefixed properties take the unprefixed address columns (address1,
                // city_name, com_phone, pincode), while the P-prefixed ones below take the
                // pre_-prefixed columns.
                _Employee.CAddress1 = Db.ToString(drItem["address1"]);
                _Employee.CAddress2 = Db.ToString(drItem["address2"]);
                _Employee.CAddress3 = Db.ToString(drItem["address3"]);
                _Employee.CVillageId = Db.ToInteger(drItem["mst_village_id"]);
                _Employee.CCity = Db.ToString(drItem["city_name"]);
                _Employee.CPhone = Db.ToString(drItem["com_phone"]);
                _Employee.CPin = Db.ToString(drItem["pincode"]);
                _Employee.BranchId = Db.ToInteger(drItem["branch_id"]);

                _Employee.PAddress1 = Db.ToString(drItem["pre_address1"]);
                _Employee.PAddress2 = Db.ToString(drItem["pre_address2"]);
                _Employee.PAddress3 = Db.ToString(drItem["pre_address3"]);
                _Employee.PVillageId = Db.ToInteger(drItem["pre_village_id"]);
                _Employee.PCity = Db.ToString(drItem["pre_city"]);
                _Employee.PPhone = Db.ToString(drItem["pre_phone"]);
                _Employee.PPin = Db.ToString(drItem["pre_pin"]);
                // Only an is_copy value of exactly 1 sets IsCopyPermAddress; 0, 2 or any other
                // integer leaves it false.
                _Employee.IsCopyPermAddress = Db.ToInteger(drItem["is_copy"]) == 1 ? true : false;

                // Trimmed before splitting, so spaces at the ends of the whole role string do not
                // end up in the first or last role id.
                _Employee.roleid = Db.ToString(drItem["adm_role_id"]).Trim();
                _Employee.SalesManagerId = Db.ToInteger(drItem["parent_id"]);
                _Employee.LanguageId = Db.ToInteger(drItem["language_id"]);
                // Splits on commas without trimming the pieces: "3,5" gives "3" and "5", but "3,
                // 5" gives "3" and " 5". An empty role string still gives one entry, the empty
                // string, so ListroleID gets one blank item.
                string[] rolearry = _Employee.roleid.Split(',');
                foreach (string s in rolearry)
                {
                    _Employee.ListroleID.Add(s);
                }
                // When the permanent address is marked as copied, both village names come from the
                // ComVillage column and PermVillage is not read. Otherwise each name comes from
                // its own column. ComVillageName is read the same way in both branches.
                if (_Employee.IsCopyPermAddress)
                {
                    _Employee.ComVillageName = Db.ToString(drItem["ComVillage"]);
                    _Employee.PermVillageName = Db.ToString(drItem["ComVillage"]);
                }
                else
                {
                    _Employee.ComVillageName = Db.ToString(drItem["ComVillage"]);
                    _Employee.PermVillageName = Db.ToString(drItem["PermVillage"]);
                }
                string _image = Db.ToString(drItem["image_name"]);
                // With an image name present, String.Format fills EmployeeRetPath with companyId
                // as argument 0 and dealerId as argument 1, then appends the stored name. An empty
                // name gives an empty ImageName instead of a bare folder path.
                _Employee.ImageName = _image != "" ? String.Format(CDMS.Common.Common.EmployeeRetPath, companyId, dealerId) + _image : "";
            }

            return _Employee;
        }

        public int SaveEmployee(Employee employee)
        {
            // The join, birth and marriage dates are strings on the model and go over as VarChar,
            // and IsActive goes as VarChar too. A SalesManagerId of 0 is sent as null rather than
            // 0. Both address blocks go with their village ids and, at the end, the state,
            // district, tehsil and village names.
            DbParam[] objParams = new DbParam[46] {
                new DbParam("@mst_employee_id", employee.Id, SqlDbType.Int),
                new DbParam("@code", employee.Code, SqlDbType.VarChar),
                new DbParam("@father_name", employee.FatherName, SqlDbType.VarChar),
                new DbParam("@name", employee.Name, SqlDbType.VarChar),
                new DbParam("@mst_designation_id", employee.DesignationId, SqlDbType.Int),
                new DbParam("@joindate", employee.JoinDate, SqlDbType.VarChar),
                new DbParam("@birthdate", employee.BirthDate, SqlDbType.VarChar),
                new DbParam("@blood_group", employee.BloodGroup, SqlDbType.VarChar),
                new DbParam("@image_name", employee.ImageName, SqlDbType.VarChar),
                new DbParam("@gender", employee.Gender, SqlDbType.VarChar),
                new DbParam("@marriagedate",employee.MarriageDate, SqlDbType.VarChar),
                new DbParam("@adm_user_id",employee.UserId, SqlDbType.Int),
                new DbParam("@phone",employee.Phone, SqlDbType.VarChar),
                new DbParam("@email", employee.Email, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", employee.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", employee.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", employee.CBy, SqlDbType.Int),
                new DbParam("@is_active", employee.IsActive, SqlDbType.VarChar),
                new DbParam("@is_copy_address", employee.IsCopyPermAddress, SqlDbType.Bit),
                new DbParam("@com_address1", employee.CAddress1, SqlDbType.VarChar),
                new DbParam("@com_address2", employee.CAddress2, SqlDbType.VarChar),
                new DbParam("@com_address3", employee.CAddress3, SqlDbType.VarChar),
                new DbParam("@com_village_id", employee.CVillageId, SqlDbType.Int),
                new DbParam("@com_city", employee.CCity, SqlDbType.VarChar),
                new DbParam("@com_phone", employee.CPhone, SqlDbType.VarChar),
                new DbParam("@com_pin", employee.CPin, SqlDbType.VarChar),
                new DbParam("@perm_address1", employee.PAddress1, SqlDbType.VarChar),
                new DbParam("@perm_address2", employee.PAddress2, SqlDbType.VarChar),
                new DbParam("@perm_address3", employee.PAddress3, SqlDbType.VarChar),
                new DbParam("@perm_village_id", employee.PVillageId, SqlDbType.Int),
                new DbParam("@perm_city", employee.PCity, SqlDbType.VarChar),
                new DbParam("@perm_phone", employee.PPhone, SqlDbType.VarChar),
                new DbParam("@perm_pin", employee.PPin, SqlDbType.VarChar),
                new DbParam("@roleid", employee.roleid, SqlDbType.VarChar),
                new DbParam("@usertype", employee.usertype, SqlDbType.VarChar),
                new DbParam("@sales_manager_id", employee.SalesManagerId == 0 ? null : employee.SalesManagerId, SqlDbType.Int),
                new DbParam("@branch_id", employee.BranchId, SqlDbType.Int),
                new DbParam("@language_id", employee.LanguageId, SqlDbType.Int),

                new DbParam("@c_state_name", employee.CStateName, SqlDbType.VarChar),
                new DbParam("@c_district_name", employee.CDistrictName, SqlDbType.VarChar),
                new DbParam("@c_tehsil_name", employee.CTehsilName, SqlDbType.VarChar),
                new DbParam("@c_village_name", employee.CVillageName, SqlDbType.VarChar),
                new DbParam("@p_state_name", employee.PStateName, SqlDbType.VarChar),
                new DbParam("@p_district_name", employee.PDistrictName, SqlDbType.VarChar),
                new DbParam("@p_tehsil_name", employee.PTehsilName, SqlDbType.VarChar),
                new DbParam("@p_village_name", employee.PVillageName, SqlDbType.VarChar),
            };

            // Whatever Db.Insert returns is passed straight back to the caller; this method
            // neither checks nor changes it.
            return Db.Insert("[dbo].[usp_mst_employee_ins_upd]", objParams, true);
        }

        /// <summary>
        /// Unpaged employee list for one dealer and company. Each row is mapped with FillEmployee,
        /// so city, branch name and IsActiveNew stay unset. Returns an empty list when there are no
        /// rows.
        /// </summary>
        public IList<Employee> GetEmployeeList(int dealerId, int companyId, bool flag = false)
        {
            IList<Employee> employeeList = new List<Employee>();
            DbParam[] dbParams = new DbParam[3] {               
               new DbParam("@flag", flag, SqlDbType.Bit),
               new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
               new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            DataTable dtEmployeeList = Db.GetDataTable("usp_mst_employee_list", dbParams);
            if (dtEmployeeList != null && dtEmployeeList.Rows.Count > 0)
            {
                foreach (DataRow row in dtEmployeeList.Rows)
                {
                    employeeList.Add(FillEmployee(row));
                }
            }

            return employeeList;
        }
        
        /// <summary>
        /// Lists employees by role code within a company, with no dealer filter. The flag goes to
        /// the procedure unchanged. Only Id, Code and Name are filled; every other property of each
        /// Employee keeps its default.
        /// </summary>
        public IList<Employee> GetEmployeeList(string roleCode, int companyId, bool flag = false)
        {
            IList<Employee> employeeList = new List<Employee>();
            DbParam[] dbParams = new DbParam[3] {               
               new DbParam("@flag", flag, SqlDbType.Bit),
               new DbParam("@role_code", roleCode, SqlDbType.VarChar),
               new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            DataTable dtEmployeeList = Db.GetDataTable("usp_mst_employee_list_by_role", dbParams);
            if (dtEmployeeList != null && dtEmployeeList.Rows.Count > 0)
            {
                foreach (DataRow row in dtEmployeeList.Rows)
                {
                    // Builds a bare Employee rather than calling FillEmployee, because this
                    // procedure's rows are only read for the three columns below.
                    Employee _emp = new Employee();
                    _emp.Id = Db.ToInteger(row["mst_employee_id"]);
                    _emp.Code = Db.ToString(row["code"]);
                    _emp.Name = Db.ToString(row["name"]);
                    employeeList.Add(_emp);
                }
            }

            return employeeList;
        }

        /// <summary>
        /// Maps a row from the paging procedure. It extends FillEmployee's field set with CCity,
        /// BranchName and IsActiveNew. The nested Dealer = { ... } initializer sets properties on
        /// the Dealer and Company the new Employee already holds, so both must be non-null after
        /// construction.
        /// </summary>
        private Employee FillEmployeeListItem(DataRow row)
        {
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
                CCity = Db.ToString(row["city_name"]),
                Email = Db.ToString(row["email"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                DesignationName = Db.ToString(row["designation_name"]),
                BranchName = Db.ToString(row["branch_name"]),
                IsActiveNew = Db.ToString(row["IsActiveNew"])
            };
        }
        
        /// <summary>
        /// Shared mapper for full employee rows, used by the unpaged list and as the first step of
        /// GetEmployeeById. It does not touch addresses, roles, branch or image path, so those keep
        /// their defaults unless the caller sets them.
        /// </summary>
        private Employee FillEmployee(DataRow row)
        {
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
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                DesignationName = Db.ToString(row["designation_name"])
            };
        }

        #endregion

        #region for commission agent

        /// <summary>
        /// Reads the roles available for a dealer and company, keeping only Id (from adm_role_id),
        /// Name and Code for each role. Returns an empty list when there are no rows.
        /// </summary>
        public IList<BaseData> GetEmployeeRole(int dealerId, int companyId)
        {
            IList<BaseData> roleList = new List<BaseData>();
            DbParam[] dbParams = new DbParam[2] {               
              new DbParam("@DealerId", dealerId, SqlDbType.Int),                     
              new DbParam("@CompanyId", companyId, SqlDbType.Int)
            };

            DataTable dtRoleList = Db.GetDataTable("[dbo].[usp_mst_employee_role_get]", dbParams);
            if (dtRoleList != null && dtRoleList.Rows.Count > 0)
            {
                foreach (DataRow row in dtRoleList.Rows)
                {
                    BaseData role = new BaseData();
                    role.Id = Db.ToInteger(row["adm_role_id"]);
                    role.Name = Db.ToString(row["name"]);
                    role.Code = Db.ToString(row["code"]);
                    roleList.Add(role);
                }
            }
            return roleList;
        }

        /// <summary>
        /// Lists candidate sales managers for a dealer branch. The employeeId is also passed to the
        /// procedure, which handles it. Each result carries only Id, Code, FatherName and Name.
        /// </summary>
        public IList<Employee> GetDealerSalesManagers(int dealerId, int companyId, int branchId, int employeeId)
        {
            IList<Employee> _SalesManagerList = new List<Employee>();
            DbParam[] objParam = new DbParam[4] {
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@branch_id", branchId, SqlDbType.Int),
                new DbParam("@employee_id",employeeId, SqlDbType.Int)};
            DataTable SalesManagerCodeTable = Db.GetDataTable("usp_mst_dealer_sales_managers_get", objParam);
            if (SalesManagerCodeTable != null && SalesManagerCodeTable.Rows.Count > 0)
            {
                foreach (DataRow row in SalesManagerCodeTable.Rows)
                {
                    Employee _have = new Employee();
                    _have.Id = Db.ToInteger(row["mst_employee_id"]); ;
                    _have.Code = Db.ToString(row["code"]);
                    _have.FatherName = Db.ToString(row["father_name"]);
                    _have.Name = Db.ToString(row["name"]);

                    _SalesManagerList.Add(_have);
                }
            }
            return _SalesManagerList;
        }

        /// <summary>
        /// Returns the dealer's branches as Id, Name and Code. Returns an empty list when the
        /// procedure yields no rows.
        /// </summary>
        public IList<BaseData> GetDealerBranchList(int dealerId, int companyId)
        {
            IList<BaseData> branchCodeList = new List<BaseData>();
            DbParam[] objParam = new DbParam[2] {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)};
            DataTable branchDataTable = Db.GetDataTable("usp_mst_dealer_branch_list_get", objParam);
            if (branchDataTable != null && branchDataTable.Rows.Count > 0)
            {
                foreach (DataRow row in branchDataTable.Rows)
                {
                    BaseData branchCode = new BaseData();
                    // The branch Id comes from the mst_vendor_id column, so this is the value
                    // callers must use as the branch id.
                    branchCode.Id = Db.ToInteger(row["mst_vendor_id"]);
                    branchCode.Name =  Db.ToString(row["name"]);
                    branchCode.Code = Db.ToString(row["code"]);
                    branchCodeList.Add(branchCode);
                }
            }
            return branchCodeList;
        }

        /// <summary>
        /// Maps buyer types with the same audit and dealer/company fields as designations, plus
        /// RefCode. The flag goes to the procedure unchanged, and an empty result gives an empty
        /// list.
        /// </summary>
        public IList<BuyerType> GetBuyerTypeList(int dealerId, int companyId, bool flag = false)
        {
            IList<BuyerType> buyerTypeList = new List<BuyerType>();
            DbParam[] objParam = new DbParam[3] {
                new DbParam("@flag", flag, SqlDbType.Bit),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)};
            DataTable refTable = Db.GetDataTable("usp_mst_buyer_type_list", objParam);

            if (refTable != null && refTable.Rows.Count > 0)
            {
                foreach (DataRow row in refTable.Rows)
                {
                    BuyerType bt = new BuyerType();
                    bt.Id = Db.ToInteger(row["mst_buyer_type_id"]);
                    bt.Code = Db.ToString(row["code"]);
                    bt.Description = Db.ToString(row["description"]);
                    bt.Name = Db.ToString(row["name"]);
                    bt.ShortName = Db.ToString(row["short_name"]);
                    bt.RefCode = Db.ToString(row["ref_code"]);
                    bt.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    bt.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    bt.CBy = Db.ToInteger(row["c_by"]);
                    bt.CTime = Db.ToDateTime(row["c_time"]);
                    bt.IsActive = Db.ToChar(row["is_active"]);
                    bt.UBy = Db.ToInteger(row["u_by"]);
                    bt.UTime = Db.ToDateTime(row["u_time"]);
                    buyerTypeList.Add(bt);
                }
            }

            return buyerTypeList;
        }
        /// <summary>
        /// Maps commission agents into CommissionAgent objects using the same column set as
        /// designations. Like those, it writes through the Dealer and Company that each new object
        /// must already hold.
        /// </summary>
        public IList<CommissionAgent> GetCommissionAgentList(int dealerId, int companyId, bool flag = false)
        {
            IList<CommissionAgent> commissionagentList = new List<CommissionAgent>();
            DbParam[] objParam = new DbParam[3] {
                new DbParam("@flag", flag, SqlDbType.Bit),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)};
            DataTable refTable = Db.GetDataTable("usp_mst_commission_agent_list", objParam);

            if (refTable != null && refTable.Rows.Count > 0)
            {
                foreach (DataRow row in refTable.Rows)
                {
                    CommissionAgent ca = new CommissionAgent();
                    // The agent Id is taken from the mst_employee_id column, so it is an employee
                    // id.
                    ca.Id = Db.ToInteger(row["mst_employee_id"]);
                    ca.Code = Db.ToString(row["code"]);
                    ca.Description = Db.ToString(row["description"]);
                    ca.Name = Db.ToString(row["name"]);
                    ca.ShortName = Db.ToString(row["short_name"]);
                    ca.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    ca.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    ca.CBy = Db.ToInteger(row["c_by"]);
                    ca.CTime = Db.ToDateTime(row["c_time"]);
                    ca.IsActive = Db.ToChar(row["is_active"]);
                    ca.UBy = Db.ToInteger(row["u_by"]);
                    ca.UTime = Db.ToDateTime(row["u_time"]);
                    commissionagentList.Add(ca);
                }
            }

            return commissionagentList;
        }
        #endregion
        #region for VillageSalesmanRelation

        /// <summary>
        /// Paged list of village–salesman relations filtered by the salesman id, mirroring the
        /// paged employee search. Table 0 supplies the rows, mapped by FillVillageSalesmanRelation.
        /// The count column of table 1's first row fills recordsCount, which stays 0 if fewer than
        /// two tables come back.
        /// </summary>
        public IList<VillageSalesmanRelation> GetVillageSalesmanRelationList(int pageIndex, int pageSize, int salesman, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<VillageSalesmanRelation> _villageSalesmanRelationList = new List<VillageSalesmanRelation>();
            DbParam[] objParam = new DbParam[6] {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@salesman", salesman, SqlDbType.Int),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)};
            DataSet villageSalesmanRelationDataSet = Db.GetDataSet("usp_mst_village_salesman_relation_list_paging", objParam);
            recordsCount = 0;

            if (villageSalesmanRelationDataSet != null && villageSalesmanRelationDataSet.Tables.Count > 1)
            {
                foreach (DataRow row in villageSalesmanRelationDataSet.Tables[0].Rows)
                {
                    _villageSalesmanRelationList.Add(FillVillageSalesmanRelation(row));
                }

                //#records
                DataRow drcount = villageSalesmanRelationDataSet.Tables[1].Rows[0];
                if (drcount != null)
                {
                    recordsCount = Db.ToInteger(drcount["count"]);
                }
            }
            return _villageSalesmanRelationList;
        }
        /// <summary>
        /// Explicit interface implementation, so it can only be called through an
        /// IPreSalesMasterRepository reference. Unlike the other lists here, it returns null rather
        /// than an empty list when the table is null or has no rows, so callers must check for null
        /// before iterating.
        /// </summary>
        IList<VillageSalesmanRelation> IPreSalesMasterRepository.GetVillageSalesmanRelationList(int dealerId, int companyId, int employeeId)
        {
            IList<VillageSalesmanRelation> villageSalesmanRelationList = null;
            DbParam[] objParam = new DbParam[3] {        
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@mst_employee_id", employeeId, SqlDbType.Int)};
            DataTable villageSalesmanRelationTable = Db.GetDataTable("usp_mst_village_salesman_relation_list", objParam);
            if (villageSalesmanRelationTable != null && villageSalesmanRelationTable.Rows.Count > 0)
            {
                villageSalesmanRelationList = new List<VillageSalesmanRelation>();
                foreach (DataRow row in villageSalesmanRelationTable.Rows)
                {
                    villageSalesmanRelationList.Add(FillVillageSalesmanRelation(row));
                }
            }
            return villageSalesmanRelationList;
        }
        /// <summary>
        /// Explicit interface implementation that fetches one relation by id within a dealer and
        /// company. It returns null when the procedure yields no row; otherwise the row is mapped
        /// by FillVillageSalesmanRelation.
        /// </summary>
        VillageSalesmanRelation IPreSalesMasterRepository.GetVillageSalesmanRelationById(int villageSalesmanRelationId, int dealerId, int companyId)
        {
            DbParam[] objParam = new DbParam[3] {
                new DbParam("@mst_village_salesman_relation_id", villageSalesmanRelationId, SqlDbType.Int),        
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)};
            VillageSalesmanRelation villageSalesmanRelation = null;
            DataRow drItem = Db.GetDataRow("usp_mst_village_salesman_relation_get", objParam);
            if (drItem != null)
            {
                villageSalesmanRelation = FillVillageSalesmanRelation(drItem);
            }
            return villageSalesmanRelation;
        }
        #endregion
    }
}
