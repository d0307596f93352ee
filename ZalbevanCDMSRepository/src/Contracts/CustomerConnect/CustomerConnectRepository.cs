/*
 * Reads and writes customer connect records, each customer with its tractor models. It calls
 * stored procedures through Db.GetDataSet with arrays of DbParam and maps the returned DataSet
 * tables onto business models. The single-customer lookup matches a header table to a child table
 * of tractor models by CustomerConnectId. The save path packs the models into a table-valued
 * parameter, so one call stores the customer and all of its tractors. The paged list and the Excel
 * export map the same row shape, and the paged one also reads a record count from a second table.
 * The methods share no state apart from the static logger, so they can be called in any order.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.Repository.Implementations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Zalbevan.CDMS.Repository.Contracts.CustomerConnect
{
    public class CustomerConnectRepository : ICustomerConnectRepository
    {
        /// <summary>
        /// One logger per declaring type; only the catch block in ValidateCustomerConnect writes to
        /// it.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Looks up one customer by mobile number, taking the customer fields from table 0 and the
        /// tractor models from table 1. When fewer than two tables come back, an empty object with
        /// default values is returned. If table 0 holds several rows, each one overwrites the
        /// scalar fields, so the last row's values win. The model rows found for every header are
        /// appended to the same ModelManufacture list.
        /// </summary>
        public GetCustomerConnect GetCustomerConnect(string mobilenumber)
        {
            GetCustomerConnect _objects = new GetCustomerConnect();
            DataSet result = new DataSet();
            DbParam[] parms =
            {
                new DbParam("@CustomerMobileNumber", mobilenumber, System.Data.SqlDbType.NVarChar)
            };

            result = Db.GetDataSet("usp_api_get_customer_connect", parms);
            // Two tables are required because the child lookup below indexes Tables[1] directly.
            if (result != null && result.Tables.Count > 1)
            {
                foreach (DataRow dr in result.Tables[0].Rows)
                {
                    _objects.CustomerConnectId = Convert.ToInt32(dr["CustomerConnectId"]);
                    _objects.CustomerMobileNumber = Convert.ToString(dr["CustomerMobileNumber"]);
                    _objects.CustomerName = Convert.ToString(dr["CustomerName"]);
                    // StateId and DistrictId pass through Convert.ToString first, so a DBNull
                    // arrives as an empty string, which Convert.ToInt32 rejects with
                    // FormatException; these columns must hold digits.
                    _objects.Stateid = Convert.ToInt32(Convert.ToString(dr["StateId"]));
                    _objects.DistrictId = Convert.ToInt32(Convert.ToString(dr["DistrictId"]));
                    _objects.Tehsilid = Convert.ToInt32(dr["TehsilId"]);
                    _objects.VillageId = Convert.ToInt32(dr["VillageId"]);
                    _objects.NumberOfTractor = Convert.ToInt32(dr["NumberOfTractor"]);
                    // Convert.ToString turns DBNull into an empty string, so a null Remarks and a
                    // blank Remarks are both shown as "N/A"; the alternate mobile number on the
                    // next line follows the same rule.
                    _objects.Remarks = Convert.ToString(dr["Remarks"]) == "" ? "N/A" : Convert.ToString(dr["Remarks"]);
                    _objects.AlternateMobileNumber = Convert.ToString(dr["AlternateMobileNumber"]) == "" ? "N/A" : Convert.ToString(dr["AlternateMobileNumber"]);

                    // The filter string is built from the integer id, for example
                    // "CustomerConnectId = 42", so DataTable.Select returns only the model rows
                    // that belong to the current header row.
                    DataRow[] childRows = result.Tables[1].Select("CustomerConnectId = " + _objects.CustomerConnectId);
                    if (childRows != null && childRows.Any())
                    {
                        foreach (DataRow childrow in childRows)
                        {
                            ModelManufacture objChild = new ModelManufacture();
                            objChild.Id = Db.ToInteger(childrow["Id"]);
                            objChild.Modelid = Db.ToInteger(childrow["Modelid"]);
                            objChild.ManufactureYear = Db.ToInteger(childrow["ManufactureYear"]);
                            // Blank chassis numbers are shown as "N/A".
                            objChild.ChassisNumber = Db.ToString(childrow["ChassisNumber"]) == "" ? "N/A" : Db.ToString(childrow["ChassisNumber"]);
                            _objects.ModelManufacture.Add(objChild);
                        }
                    }
                }
            }
            return _objects;
        }

        public CCResponseResult SaveCustomerConnect(CustomerConnectRequest _objects)
        {
            DataTable dtTractorModel = new DataTable();
            // Column order and types must match the table type the procedure expects, because
            // Rows.Add below fills the columns by position, not by name.
            dtTractorModel.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("Id", typeof(Int32)),
                new DataColumn("ModelId", typeof(Int32)),
                new DataColumn("ManufactureYear", typeof(Int32)),
                new DataColumn("ChassisNumber", typeof(String))
            });

            foreach (ModelManufacture dr in _objects.ModelManufacture)
            {
                // One row per model; an empty model list sends an empty table rather than no
                // parameter.
                dtTractorModel.Rows.Add(dr.Id, dr.Modelid, dr.ManufactureYear, dr.ChassisNumber);
            }

            CCResponseResult _objResponse = new CCResponseResult();
            DataSet result = new DataSet();
            DbParam[] parms =
            {
                new DbParam("@CustomerMobileNumber", _objects.CustomerMobileNumber, System.Data.SqlDbType.NVarChar),
                new DbParam("@CustomerName", _objects.CustomerName, System.Data.SqlDbType.NVarChar),
                new DbParam("@Stateid", _objects.Stateid, System.Data.SqlDbType.Int),
                new DbParam("@DistrictId", _objects.DistrictId, System.Data.SqlDbType.Int),
                new DbParam("@Tehsilid", _objects.Tehsilid, System.Data.SqlDbType.Int),
                new DbParam("@VillageId", _objects.VillageId, System.Data.SqlDbType.Int),
                new DbParam("@DealerId", _objects.DealerId, System.Data.SqlDbType.Int),
                new DbParam("@DealerCode", _objects.DealerCode, System.Data.SqlDbType.NVarChar),
                new DbParam("@UserRoleid", _objects.UserRoleid, System.Data.SqlDbType.Int),
                new DbParam("@UserRole", _objects.UserRole, System.Data.SqlDbType.NVarChar),
                new DbParam("@UserName", _objects.UserName, System.Data.SqlDbType.NVarChar),
                new DbParam("@UserMobile", _objects.UserMobile, System.Data.SqlDbType.NVarChar),
                new DbParam("@Remarks", _objects.Remarks, System.Data.SqlDbType.NVarChar),
                new DbParam("@AlternateMobileNumber", _objects.AlternateMobileNumber, System.Data.SqlDbType.NVarChar),
                new DbParam("@NumberOfTractor", _objects.NumberOfTractor, System.Data.SqlDbType.NVarChar),
                new DbParam("@tbl_TractorModel", dtTractorModel, System.Data.SqlDbType.Structured)
            };

            result = Db.GetDataSet("usp_api_save_customer_connect", parms);
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
            {
                _objResponse.retval = Convert.ToInt32(result.Tables[0].Rows[0]["retval"]);
                _objResponse.ErrorMessage = Convert.ToString(result.Tables[0].Rows[0]["ErrorMessage"]);
            }
            return _objResponse;
        }

        /// <summary>
        /// Returns one page of customer connect rows, filtered by a date range passed as strings, a
        /// dealer id and free search text. Table 0 holds the rows for the requested page, and the
        /// first row of table 1 holds totalRecords.
        /// </summary>
        public List<M_CustomerConnect> GetCustomerConnect(int pageIndex, int pageSize, string from_date, string to_date, string search, int dealerid, out int totalRecords, out int totalCount)
        {
            List<M_CustomerConnect> _objects = new List<M_CustomerConnect>();
            DataSet result = new DataSet();
            DbParam[] parms =
            {
                new DbParam("@page_index", pageIndex, System.Data.SqlDbType.Int),
                new DbParam("@page_size", pageSize, System.Data.SqlDbType.Int),
                new DbParam("@from_date",from_date, System.Data.SqlDbType.NVarChar),
                new DbParam("@to_date",to_date, System.Data.SqlDbType.NVarChar),
                new DbParam("@dealer_Id",dealerid, System.Data.SqlDbType.Int),
                new DbParam("@search_string", search, System.Data.SqlDbType.NVarChar)
            };

            result = Db.GetDataSet("usp_get_customer_connect_list_paging", parms);
            // Out parameters must be assigned on every path; these zeros are what the caller
            // receives when the procedure returns nothing.
            totalRecords = 0;
            totalCount = 0;

            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow dr in result.Tables[0].Rows)
                {
                    M_CustomerConnect _objchild = new M_CustomerConnect();
                    _objchild.CustomerConnectId = Convert.ToInt32(dr["CustomerConnectId"]);
                    _objchild.MobileNumber = Convert.ToString(dr["MobileNumber"]);
                    _objchild.CustomerName = Convert.ToString(dr["CustomerName"]);
                    _objchild.State = Convert.ToString(dr["State"]);
                    _objchild.District = Convert.ToString(dr["District"]);
                    _objchild.Tehsil = Convert.ToString(dr["Tehsil"]);
                    _objchild.Village = Convert.ToString(dr["Village"]);
                    _objchild.NumberOfTractor = Convert.ToInt32(dr["NumberOfTractor"]);
                    _objchild.TractorModel = Convert.ToString(dr["TractorModel"]);
                    _objchild.ManufacturingYear = Convert.ToInt32(dr["ManufacturingYear"]);
                    // Blank chassis number, remarks and alternate mobile number are each shown as
                    // "N/A", matching the single-customer lookup.
                    _objchild.ChassisNumber = Db.ToString(dr["ChassisNumber"]) == "" ? "N/A" : Db.ToString(dr["ChassisNumber"]);
                    _objchild.Remarks = Convert.ToString(dr["Remarks"]) == "" ? "N/A" : Convert.ToString(dr["Remarks"]);
                    _objchild.AlternateMobileNumber = Convert.ToString(dr["AlternateMobileNumber"]) == "" ? "N/A" : Convert.ToString(dr["AlternateMobileNumber"]);
                    _objects.Add(_objchild);
                }
                // The overall count is read from the first row of the second table, separately
                // from the page rows above.
                DataRow drRecords = result.Tables[1].Rows[0];
                if (drRecords != null)
                {
                    totalRecords = Db.ToInteger(drRecords["totalRecords"]);
                }
            }
            return _objects;
        }

        /// <summary>
        /// Takes the same date, dealer and search filters as the paged list but no page index or
        /// size. It maps every row of table 0 for export.
        /// </summary>
        public List<M_CustomerConnect> GetCustomerConnectExcel(string fromdate, string todate, string search, int dealerid)
        {
            List<M_CustomerConnect> _objects = new List<M_CustomerConnect>();
            DataSet result = new DataSet();
            DbParam[] parms =
            {
                new DbParam("@from_date",fromdate, System.Data.SqlDbType.NVarChar),
                new DbParam("@to_date",todate, System.Data.SqlDbType.NVarChar),
                new DbParam("@dealer_Id",dealerid, System.Data.SqlDbType.Int),
                new DbParam("@search_string", search, System.Data.SqlDbType.NVarChar)
            };

            result = Db.GetDataSet("usp_get_customer_connect_list_excel", parms);

            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow dr in result.Tables[0].Rows)
                {
                    M_CustomerConnect _objchild = new M_CustomerConnect();

                    // SrNo is read only here; the paged list does not map it.
                    _objchild.SrNo = Convert.ToInt32(dr["SrNo"]);
                    _objchild.CustomerConnectId = Convert.ToInt32(dr["CustomerConnectId"]);
                    _objchild.MobileNumber = Convert.ToString(dr["MobileNumber"]);
                    _objchild.CustomerName = Convert.ToString(dr["CustomerName"]);
                    _objchild.State = Convert.ToString(dr["State"]);
                    _objchild.District = Convert.ToString(dr["District"]);
                    _objchild.Tehsil = Convert.ToString(dr["Tehsil"]);
                    _objchild.Village = Convert.ToString(dr["Village"]);
                    _objchild.NumberOfTractor = Convert.ToInt32(dr["NumberOfTractor"]);
                    _objchild.TractorModel = Convert.ToString(dr["TractorModel"]);
                    _objchild.ManufacturingYear = Convert.ToInt32(dr["ManufacturingYear"]);
                    _objchild.ChassisNumber = Db.ToString(dr["ChassisNumber"]) == "" ? "N/A" : Db.ToString(dr["ChassisNumber"]);
                    _objchild.Remarks = Convert.ToString(dr["Remarks"]) == "" ? "N/A" : Convert.ToString(dr["Remarks"]);
                    _objchild.AlternateMobileNumber = Convert.ToString(dr["AlternateMobileNumber"]) == "" ? "N/A" : Convert.ToString(dr["AlternateMobileNumber"]);

                    _objects.Add(_objchild);
                }
            }
            return _objects;
        }

        /// <summary>
        /// Passes uploaded file content to the database as an XML-typed parameter, together with
        /// dealer, company, user and branch ids. It returns retval and ErrorMessage from the first
        /// result row. Any exception is caught and only its message is logged, at Info level. The
        /// caller then receives a response with default values, the same as when no row comes back.
        /// </summary>
        public CCExcelUploadResponse ValidateCustomerConnect(string FileContent, int dealerid, int CompanyId, int UserId, int BranchId)
        {
            CCExcelUploadResponse response = new CCExcelUploadResponse();

            try
            {
                DbParam[] parms =
                {
                    new DbParam("@file_content", FileContent, System.Data.SqlDbType.Xml),
                    new DbParam("@adm_dealerid", dealerid, System.Data.SqlDbType.Int),
                    new DbParam("@adm_company_id", CompanyId, System.Data.SqlDbType.Int),
                    new DbParam("@adm_user_id", UserId, System.Data.SqlDbType.Int),
                    new DbParam("@adm_branch_id", BranchId, System.Data.SqlDbType.Int)
                };

                DataSet result = Db.GetDataSet("usp_validate_customerconnect_xml_upload", parms);
                if (result != null && result.Tables.Count > 0)
                {
                    // Only the first row is read, even if the procedure returns more.
                    if (result.Tables[0].Rows.Count > 0)
                    {
                        response.ReturnValue = Db.ToInteger(result.Tables[0].Rows[0]["retval"]);
                        response.ErrorMessage = Db.ToString(result.Tables[0].Rows[0]["ErrorMessage"]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the log, not its stack trace or type.
                log.Info("STEP 5  Error -02 : - " + ex.Message);
            }
            return response;
        }
    }
}
