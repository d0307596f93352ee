/*
 * Reads and updates dealer e-invoice settings, and lists dealers and management employees, each
 * through one stored procedure that returns a DataSet. Every method sends its parameters with
 * Common.Common.CmdTimeout, reads only the first table, and copies each row's columns into a new
 * model. Edit reports success only when the procedure's Result column holds 1. Get fills a single
 * model, and the list methods return an empty list when there are no rows. The three API-style
 * readers take no parameters and read snake_case column names. GetAllAPI passes the stored
 * password through Common.Common.Encrypt before it reaches the model.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.EInvoiceDealer;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.EInvoiceDealer;

namespace Zalbevan.CDMS.Repository.Implementations.EInvoiceDealer
{
    public class EInvoiceDealerRepository : IEInvoiceDealerRepository
    {
        /// <summary>
        /// Success depends on the first row's Result column. Edit returns true only for the value
        /// 1; a missing table, no rows, or any other value such as 0 gives false.
        /// </summary>
        public bool Edit(EInvoiceDealerModel model)
        {
            // Starting at -1 keeps the result false when the procedure returns nothing.
            int result = -1;
            DataSet ds = new DataSet();

            DbParam[] param = new DbParam[3];

            param[0] = new DbParam("dealerId", model.DealerId, SqlDbType.Int);
            param[1] = new DbParam("einvoiceUsername", model.UserName, SqlDbType.VarChar);
            param[2] = new DbParam("einvoicePassword", model.Password, SqlDbType.VarChar);

            ds = Db.GetDataSet("usp_Update_EInvoiceDealer", param, Common.Common.CmdTimeout);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(ds.Tables[0].Rows[0]["Result"]);

            }

            if (result == 1)
                return true;

            return false;

        }

        /// <summary>
        /// A model is always returned. When no row matches, all its fields keep their default
        /// values, so callers cannot tell a missing dealer from an empty one by null.
        /// </summary>
        public EInvoiceDealerModel Get(int DealerId)
        {
            EInvoiceDealerModel results = new EInvoiceDealerModel();
            DataSet ds = new DataSet();

            DbParam[] param = new DbParam[1];

            param[0] = new DbParam("dealerId", DealerId, SqlDbType.VarChar);
          

            ds = Db.GetDataSet("usp_Get_EInvoiceDealer", param, Common.Common.CmdTimeout);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Every row overwrites the same model, so if the procedure returns more than one
                // row, the last row's values are the ones returned.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    results.DealerId = Db.ToInteger(row["DealerId"]);
                    results.DealerCode = Db.ToString(row["DealerCode"]);
                    results.DealerName = Db.ToString(row["DealerName"]);
                    results.DealerLocation = Db.ToString(row["Location"]);
                    results.UserName = Db.ToString(row["EInvoiceUsername"]);
                    results.Password = Db.ToString(row["EInvoicePassword"]);
                    results.PanNumber = Db.ToString(row["PanNumber"]);
                    results.GSTNumber = Db.ToString(row["GstNumber"]);
                    results.State = Db.ToString(row["StateName"]);
                    // IsEligible is true only when the column text, upper-cased, equals the name
                    // of Enums.ActiveInd.Y. So "y" or "Y" give true, while null, empty or any
                    // other text gives false.
                    results.IsEligible = (Db.ToString(row["IsEligible"]).ToUpper() == Enums.ActiveInd.Y.ToString()) ? true : false;

                }
            }
            return results;
        }

        /// <summary>
        /// Only the filter, dealer and company values are sent to the procedure; each becomes a new
        /// list entry per row.
        /// </summary>
        public IList<EInvoiceDealerModel> GetAll(string filter,int dealerId,int companyId,int userId)
        {
            IList<EInvoiceDealerModel> results = new List<EInvoiceDealerModel>();
            DataSet ds = new DataSet();

            DbParam[] param = new DbParam[3];

            param[0] = new DbParam("filter", filter, SqlDbType.VarChar);
            param[1] = new DbParam("@dealerId", dealerId, SqlDbType.VarChar);
            param[2] = new DbParam("@companyId", companyId, SqlDbType.VarChar);

            ds = Db.GetDataSet("usp_Get_All_EInvoiceDealers", param, Common.Common.CmdTimeout);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A fresh model per row keeps list entries independent of one another.
                    EInvoiceDealerModel model = new EInvoiceDealerModel();
                    model.DealerId = Db.ToInteger(row["DealerId"]);
                    model.DealerCode = Db.ToString(row["DealerCode"]);
                    model.DealerName = Db.ToString(row["DealerName"]);
                    model.DealerLocation = Db.ToString(row["Location"]);
                    // Unlike Get, the list rows carry no password, PAN, GST or state values, so
                    // those fields stay at their defaults here.
                    model.UserName = Db.ToString(row["EInvoiceUsername"]);
                    model.IsEligible = (Db.ToString(row["IsEligible"]).ToUpper() == Enums.ActiveInd.Y.ToString()) ? true : false;
                    results.Add(model);
                }
            }
            return results;
        }

        /// <summary>
        /// Builds the full dealer record used by the API readers, including the reporting chain
        /// from territory manager up to zonal head and the sales district.
        /// </summary>
        public IList<EInvoiceDealerAPIModel> GetAllAPI()
        {
            List<EInvoiceDealerAPIModel> results = new List<EInvoiceDealerAPIModel>();
            DataSet ds = new DataSet();

            // An empty parameter array is passed because the procedure takes no inputs.
            DbParam[] param = new DbParam[0];


            ds = Db.GetDataSet("usp_api_get_all_einvoice_dealers", param, Common.Common.CmdTimeout);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    EInvoiceDealerAPIModel model = new EInvoiceDealerAPIModel();
                    model.DealerId = Db.ToInteger(row["dealer_id"]);
                    model.DealerCode = Db.ToString(row["dealer_code"]);
                    model.DealerName = Db.ToString(row["dealer_name"]);
                    model.DealerMobile = Db.ToString(row["dealer_mobile"]);
                    model.DealerEMail = Db.ToString(row["dealer_email"]);
                    model.Address1 = Db.ToString(row["address1"]);
                    model.Address2 = Db.ToString(row["address2"]);
                    model.CityName = Db.ToString(row["city_name"]);
                    model.State = Db.ToString(row["state_name"]);
                    model.PinCode = Db.ToString(row["pin_code"]);
                    model.GSTNumber = Db.ToString(row["gst_number"]);
                    model.PanNumber = Db.ToString(row["pan_number"]);
                    model.UserName = Db.ToString(row["user_name"]);
                    model.AreaManager = Db.ToString(row["area_manager"]);
                    model.AreaManagerCode = Db.ToString(row["area_manager_code"]);
                    model.StateHead = Db.ToString(row["state_head"]);
                    model.StateHeadCode = Db.ToString(row["state_head_code"]);
                    model.ZonalHead = Db.ToString(row["zonal_head"]);
                    model.ZonalHeadCode = Db.ToString(row["zonal_head_code"]);
                    model.TerritoryManager = Db.ToString(row["territory_manager"]);
                    model.TerritoryManagerCode = Db.ToString(row["territory_manager_code"]);
                    // The password read from the row is passed through Common.Common.Encrypt
                    // before being stored in the model, so the model never holds the column value
                    // as read.
                    model.Password = Common.Common.Encrypt(Db.ToString(row["password"]));
                    // Eligibility uses the same case-insensitive comparison with the name of
                    // ActiveInd.Y as the other readers.
                    model.IsEligible = (Db.ToString(row["is_eligible"]).ToUpper() == Enums.ActiveInd.Y.ToString()) ? true : false;
                    model.SaleDistrict = Db.ToString(row["sales_district"]);
                    model.SaleDistrictDescription = Db.ToString(row["Sales_District_Description"]);
                    results.Add(model);
                }
            }
            return results;
        }

        /// <summary>
        /// Matches GetAllAPI's column handling but drops the login and tax fields, adds
        /// DateOfAppointment, and maps is_active in place of eligibility.
        /// </summary>
        public IList<DealerModel> GetAllDealers()
        {
            List<DealerModel> results = new List<DealerModel>();
            DataSet ds = new DataSet();

            DbParam[] param = new DbParam[0];


            ds = Db.GetDataSet("usp_api_get_all_dealers", param, Common.Common.CmdTimeout);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    DealerModel model = new DealerModel();
                    model.DealerId = Db.ToInteger(row["dealer_id"]);
                    model.DealerCode = Db.ToString(row["dealer_code"]);
                    model.DealerName = Db.ToString(row["dealer_name"]);
                    model.DealerMobile = Db.ToString(row["dealer_mobile"]);
                    model.DealerEMail = Db.ToString(row["dealer_email"]);
                    model.Address1 = Db.ToString(row["address1"]);
                    model.Address2 = Db.ToString(row["address2"]);
                    model.CityName = Db.ToString(row["city_name"]);
                    model.State = Db.ToString(row["state_name"]);
                    model.AreaManager = Db.ToString(row["area_manager"]);
                    model.AreaManagerCode = Db.ToString(row["area_manager_code"]);
                    model.StateHead = Db.ToString(row["state_head"]);
                    model.StateHeadCode = Db.ToString(row["state_head_code"]);
                    model.ZonalHead = Db.ToString(row["zonal_head"]);
                    model.ZonalHeadCode = Db.ToString(row["zonal_head_code"]);
                    model.TerritoryManager = Db.ToString(row["territory_manager"]);
                    model.TerritoryManagerCode = Db.ToString(row["territory_manager_code"]);
                    model.IsActive = (Db.ToString(row["is_active"]).ToUpper() == Enums.ActiveInd.Y.ToString()) ? true : false;
                    model.SaleDistrict = Db.ToString(row["sales_district"]);
                    model.SaleDistrictDescription = Db.ToString(row["Sales_District_Description"]);
                    // The appointment date stays as the column's string form and is not parsed
                    // into a DateTime.
                    model.DateOfAppointment = Db.ToString(row["DateOfAppointment"]);
                    results.Add(model);
                }
            }
            return results;
        }

        /// <summary>
        /// Lists management employees with their role name and code; IsActive follows the same
        /// upper-case comparison with the name of ActiveInd.Y.
        /// </summary>
        public IList<Employee> GetEmployees()
        {
            List<Employee> results = new List<Employee>();
            DataSet ds = new DataSet();

            DbParam[] param = new DbParam[0];


            ds = Db.GetDataSet("usp_get_management_employee", param, Common.Common.CmdTimeout);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Employee model = new Employee();
                    model.Id = Db.ToInteger(row["mst_employee_id"]);
                    model.EmployeeCode = Db.ToString(row["Employee_Code"]);
                    model.Name = Db.ToString(row["employee_name"]);
                    model.Role = Db.ToString(row["role"]);
                    model.RoleCode = Db.ToString(row["code"]);
                    model.IsActive = (Db.ToString(row["is_active"]).ToUpper() == Enums.ActiveInd.Y.ToString()) ? true : false;
                    model.Email = Db.ToString(row["email"]);

                    results.Add(model);
                }
            }

            return results;
        }
    }
}
