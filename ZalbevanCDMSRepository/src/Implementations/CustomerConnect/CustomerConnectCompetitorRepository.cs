/*
 * Reads and saves a customer's competitor-ownership record, keyed by mobile number. Each method
 * calls a stored procedure through Db.GetDataSet and maps the returned tables onto business
 * models. GetCustomerConnectCompetitor fills one record from up to three result tables: the
 * customer row, the brand ids that customer selected, and the full brand list.
 * GetCustomerConnectCompetitorList maps one row per customer for a user role.
 * SaveCustomerConnectCompetitor sends the selected brand ids as a table-valued parameter and
 * returns the procedure's status row. Both readers show empty remarks and alternate numbers as
 * "N/A" and map the HaveZalbevan flag from "Y".
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Repository.Contracts.CustomerConnect;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web;

namespace Zalbevan.CDMS.Repository.Implementations.CustomerConnect
{
    public class CustomerConnectCompetitorRepository : ICustomerConnectCompetitorRepository
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region New-Implementations for customer connect
        /// <summary>
        /// When the procedure yields no data, this returns a new, unfilled object rather than null,
        /// so a missing customer can't be told apart by a null check.
        /// </summary>
        public CustomerConnectCompetitor GetCustomerConnectCompetitor(string mobileNumber)
        {
            CustomerConnectCompetitor customerConnectCompetitor = new CustomerConnectCompetitor();
            DataSet dataSet = new DataSet();
            DbParam[] dbParams = { new DbParam("@CustomerMobileNumber", mobileNumber, SqlDbType.NVarChar) };

            dataSet = Db.GetDataSet("usp_api_get_customer_connect_competitor", dbParams);

            // Nothing at all is read unless the procedure returns at least two tables, so a
            // single-table result leaves every field at its default.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    // Every row writes into the same object, so if several rows match the mobile
                    // number, the values from the last row are kept.
                    foreach (DataRow item in dataSet.Tables[0].Rows)
                    {
                        // Convert.ToInt32 throws on DBNull, so CustomerConnectCompetitorId and
                        // NumberOfTractor must be non-null in the result.
                        customerConnectCompetitor.CustomerConnectId = Convert.ToInt32(item["CustomerConnectCompetitorId"]);
                        customerConnectCompetitor.CustomerMobileNumber = Convert.ToString(item["CustomerMobileNumber"]);
                        customerConnectCompetitor.CustomerName = Convert.ToString(item["CustomerName"]);
                        customerConnectCompetitor.NumberOfTractor = Convert.ToInt32(item["NumberOfTractor"]);
                        // Convert.ToString turns DBNull into an empty string, so both NULL and
                        // blank remarks come back as "N/A". The same holds for the alternate
                        // number on the next line.
                        customerConnectCompetitor.Remarks = Convert.ToString(item["Remarks"]) == "" ? "N/A" : Convert.ToString(item["Remarks"]);
                        customerConnectCompetitor.AlternateMobileNumber = Convert.ToString(item["AlternateMobileNumber"]) == "" ? "N/A" : Convert.ToString(item["AlternateMobileNumber"]);
                        // Only "Y", in any case, sets HaveZalbevan; every other value, including
                        // empty, is false.
                        customerConnectCompetitor.HaveZalbevan = Convert.ToString(item["HaveZalbevan"]).ToUpper() == "Y" ? true : false;
                    }
                }

                // Table 1 lists the brand ids this customer picked. Only BrandId is set on each
                // entry, converted with Db.ToInteger.
                if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow item in dataSet.Tables[1].Rows)
                    {
                        CustomerConnectCompetitorBrand customerConnectCompetitorBrand = new CustomerConnectCompetitorBrand();
                        customerConnectCompetitorBrand.BrandId = Db.ToInteger(item["BrandId"]);
                        customerConnectCompetitor.SelectedBrands.Add(customerConnectCompetitorBrand);
                    }
                }

                // Table 2 is the brand list returned with the customer's data. Its is_competitor
                // and is_active columns are kept as strings, not booleans.
                if (dataSet.Tables.Count > 2 && dataSet.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow item in dataSet.Tables[2].Rows)
                    {
                        M_Customer_Connect_Competitor_Brand customerConnectCompetitorBrand = new M_Customer_Connect_Competitor_Brand();
                        customerConnectCompetitorBrand.Id = Db.ToInteger(item["Id"]);
                        customerConnectCompetitorBrand.Name = Db.ToString(item["Name"]);
                        customerConnectCompetitorBrand.IsCompetitor = Db.ToString(item["is_competitor"]);
                        customerConnectCompetitorBrand.IsActive = Db.ToString(item["is_active"]);
                        customerConnectCompetitor.Brands.Add(customerConnectCompetitorBrand);
                    }
                }
            }
            return customerConnectCompetitor;
        }

        /// <summary>
        /// Builds one list entry per row for the given role. When nothing comes back, the result is
        /// an empty list, never null.
        /// </summary>
        public List<CustomerConnectCompetitorList> GetCustomerConnectCompetitorList(int userRoleId)
        {
            List<CustomerConnectCompetitorList> customerConnectCompetitorList = new List<CustomerConnectCompetitorList>();

            DataSet dataSet = new DataSet();
            DbParam[] dbParams = { new DbParam("@UserRoleId", userRoleId, SqlDbType.Int) };

            dataSet = Db.GetDataSet("usp_api_get_all_customer_connect_competitors", dbParams);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in dataSet.Tables[0].Rows)
                {
                    CustomerConnectCompetitorList competitorList = new CustomerConnectCompetitorList();
                    competitorList.CustomerConnectId = Convert.ToInt32(item["CustomerConnectCompetitorId"]);
                    competitorList.CustomerMobileNumber = Convert.ToString(item["CustomerMobileNumber"]);
                    competitorList.CustomerName = Convert.ToString(item["CustomerName"]);
                    competitorList.NumberOfTractor = Convert.ToInt32(item["NumberOfTractor"]);
                    competitorList.Remarks = Convert.ToString(item["Remarks"]) == "" ? "N/A" : Convert.ToString(item["Remarks"]);
                    competitorList.AlternateMobileNumber = Convert.ToString(item["AlternateMobileNumber"]) == "" ? "N/A" : Convert.ToString(item["AlternateMobileNumber"]);
                    competitorList.HaveZalbevan = Convert.ToString(item["HaveZalbevan"]).ToUpper() == "Y" ? true : false;
                    // BrandsOwn takes the Brands column as one string, unlike the per-id
                    // SelectedBrands list of the single lookup.
                    competitorList.BrandsOwn = Convert.ToString(item["Brands"]);
                    customerConnectCompetitorList.Add(competitorList);
                }
            }

            return customerConnectCompetitorList;
        }

        /// <summary>
        /// Saves a customer's competitor data and returns the retval and ErrorMessage from the
        /// first row the procedure sends back.
        /// </summary>
        public CCResponseResult SaveCustomerConnectCompetitor(CustomerConnectCompetitorRequest model)
        {
            DataTable tbl_TractorBrand = new DataTable();
            CCResponseResult result = new CCResponseResult();
            // The single Int32 BrandId column is the shape sent as the @tbl_TractorBrand
            // structured parameter. An empty SelectedBrands list sends a table with no rows, and a
            // null list makes the loop throw.
            tbl_TractorBrand.Columns.AddRange(new DataColumn[] { new DataColumn("BrandId", typeof(System.Int32)) });

            foreach (var item in model.SelectedBrands)
            {
                tbl_TractorBrand.Rows.Add(item.BrandId);
            }

            DataSet dataSet = new DataSet();
            // NumberOfTractor goes as NVarChar. HaveZalbevan is sent as "Y" or "N", matching the
            // "Y" check the readers use.
            DbParam[] dbParams = { 
                new DbParam("@CustomerMobileNumber", model.CustomerMobileNumber, SqlDbType.NVarChar),
                new DbParam("@CustomerName", model.CustomerName, SqlDbType.NVarChar),
                new DbParam("@UserRoleid", model.UserRoleid, SqlDbType.Int),
                new DbParam("@UserRole", model.UserRole, SqlDbType.NVarChar),
                new DbParam("@UserName", model.UserName, SqlDbType.NVarChar),
                new DbParam("@UserMobile", model.UserMobile, SqlDbType.NVarChar),
                new DbParam("@Remarks", model.Remarks, SqlDbType.NVarChar),
                new DbParam("@AlternateMobileNumber", model.AlternateMobileNumber, SqlDbType.NVarChar),
                new DbParam("@NumberOfTractor", model.NumberOfTractor, SqlDbType.NVarChar),
                new DbParam("@HaveZalbevan", model.HaveZalbevan?"Y":"N", SqlDbType.NVarChar),
                new DbParam("@tbl_TractorBrand", tbl_TractorBrand, SqlDbType.Structured),
            };

            dataSet = Db.GetDataSet("usp_api_save_customer_connect_competitor", dbParams);
            // If no status row comes back, the returned result keeps its default retval and
            // ErrorMessage.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                result.retval = Convert.ToInt32(dataSet.Tables[0].Rows[0]["retval"]);
                result.ErrorMessage = Convert.ToString(dataSet.Tables[0].Rows[0]["ErrorMessage"]);
            }
            return result;
        }
        #endregion
    }
}
