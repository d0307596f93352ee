/*
 * Reads and writes product, variant and sales data through stored procedures called with
 * Db.GetDataSet, and maps result rows onto business models by column name. Each method fills a
 * DbParam array, runs one procedure and copies each row of the first table into a new object. The
 * paged methods also read a total count from the first row of the second table. SaveLog writes
 * text to a logging procedure. GetSalesProductDetails calls it around its query, and the
 * try-wrapped list methods log to log4net and rethrow.
 */
using Zalbevan.CDMS.BusinessModel.ProductDetails;
using Zalbevan.CDMS.Repository.Contracts.ProductDetails;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web;
using log4net;

namespace Zalbevan.CDMS.Repository.Implementations.ProductDetails
{
    /// <summary>
    /// Holds no instance state; each call builds its own parameters and result objects, and the
    /// only shared member is the static logger.
    /// </summary>
    public class ProductDetailsRepository : IProductDetailsRepository
    {
        /// <summary>
        /// The logger is named after the declaring type, so log4net entries from every method here
        /// appear under this class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Looks up one variant for a dealer and returns null when the procedure yields no rows, so
        /// callers must check for null rather than rely on output.
        /// </summary>
        public VariantDetails GetDetails(string variantcode, int dealerid, ref int output)
        {


            VariantDetails variantDetail = new VariantDetails();
            DbParam[] sqlParams = new DbParam[4];
            sqlParams[0] = new DbParam("@variantcode", variantcode, SqlDbType.VarChar);
            // @result and @message go in with placeholder values, and this method never reads them
            // back.
            sqlParams[1] = new DbParam("@result", 0, SqlDbType.Int);
            sqlParams[2] = new DbParam("@message", "", SqlDbType.VarChar);
            sqlParams[3] = new DbParam("@dealerid", dealerid, SqlDbType.Int);
            DataSet dataSet = Zalbevan.CDMS.Repository.Db.GetDataSet("usp_api_get_variant_details", sqlParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                output = 200;
                // Every row writes into the same variantDetail object, so if the procedure returns
                // two rows, the second row's values are the ones returned.
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    variantDetail.RearType = row["RareType"].ToString();
                    variantDetail.Steering =row["Steering"].ToString();
                    variantDetail.Clutch = row["Clutch"].ToString();
                    variantDetail.GearBox = row["GearBox"].ToString();
                    variantDetail.Shiftingpattern = row["Shiftingpattern"].ToString();
                    variantDetail.WD = row["WD"].ToString();
                    variantDetail.Fronttyre = row["FrontType"].ToString();
                    variantDetail.Speedapplicability = row["Speedapplicability"].ToString();
                    // A DBNull price turns into an empty string, which Double.Parse rejects with a
                    // FormatException. Parsing also follows the current culture's decimal
                    // separator.
                    variantDetail.Price =Double.Parse(row["Price"].ToString());
                }

            }
            else
            {
                // output is 200 on both branches, so only the null return marks the not-found
                // case.
                output = 200;
                variantDetail = null;
            }
            return variantDetail;
        }

        /// <summary>
        /// The page number and size go to the procedure unchanged, and every row it returns becomes
        /// one list entry. rowcount carries the total that the procedure reports in its second
        /// table.
        /// </summary>
        public List<GetDetails> GetProductDetails(int pagenumber, int pagesize, out int rowcount, string model, int? stateid)
        {
            List<GetDetails> getDetailsList = new List<GetDetails>();
            DbParam[] sqlParams = new DbParam[4];
            // rowcount is set before the query, so it stays 0 when no count row comes back.
            rowcount = 0;
            sqlParams[0] = new DbParam("@PageNumber", pagenumber, SqlDbType.Int);
            sqlParams[1] = new DbParam("@PageSize", pagesize, SqlDbType.Int);
            sqlParams[2] = new DbParam("@Model", model, SqlDbType.VarChar);
            sqlParams[3] = new DbParam("@Stateid", stateid, SqlDbType.Int);
            try
            {
                DataSet dataSet = Zalbevan.CDMS.Repository.Db.GetDataSet("sp_Get_Product_Details", sqlParams);
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        GetDetails getDetailsEntity = new GetDetails();
                        // int.Parse throws if Id is null or not numeric, and the catch below then
                        // logs the exception and rethrows it.
                        getDetailsEntity.Id = int.Parse(row["Id"].ToString());
                        getDetailsEntity.statename = row["state_name"].ToString();
                        getDetailsEntity.model = row["model"].ToString();
                        getDetailsEntity.rearTyre = row["rear_tyre"].ToString();
                        getDetailsEntity.varientCode = row["varient_code"].ToString();
                        getDetailsEntity.brake = row["brake"].ToString();
                        getDetailsEntity.dic = row["dic"].ToString();
                        getDetailsEntity.speedApplicability = row["speed_applicability"].ToString();
                        getDetailsEntity.shiftingPattern = row["shifting_pattern"].ToString();
                        getDetailsEntity.clutch = row["clutch"].ToString();
                        getDetailsEntity.msrPto = row["msrpto"].ToString();
                        getDetailsEntity.allIndiaSouthSpeed = row["allindiasouthspeed"].ToString();
                        getDetailsEntity.steering = row["steering"].ToString();
                        getDetailsEntity.dcv = row["dcv"].ToString();
                        getDetailsEntity.frontTyre = row["front_tyre"].ToString();
                        getDetailsEntity.liftcapacity = row["liftcapacity"].ToString();
                        getDetailsEntity.wd = row["wd"].ToString();
                        getDetailsEntity.price = Double.Parse(row["price"].ToString());
                        getDetailsEntity.isactive = row["is_active"].ToString();

                        getDetailsList.Add(getDetailsEntity);

                    }

                }
                // The count sits in a separate result table, so a page can hold 10 rows while
                // rowcount is, for example, 57.
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[1].Rows.Count > 0)
                {
                    rowcount = int.Parse(dataSet.Tables[1].Rows[0]["RecordsCount"].ToString());
                }
            }
            catch (Exception ex)
            {
                log.Error("GetProductDetails ", ex);
                // The exception is rethrown after logging, so callers still see the failure
                // instead of an empty list.
                throw ex;

            }
            return getDetailsList;
        }

        /// <summary>
        /// fromdate and enddate stay strings here and are passed as varchar, so their format must
        /// be one the procedure can read.
        /// </summary>
        public List<GetSlaesProductDetails> GetSalesProductDetails(int pagenumber, int pagesize, out int rowcount, string fromdate, string enddate)
        {
            List<GetSlaesProductDetails> getDetailsList = new List<GetSlaesProductDetails>();
            DbParam[] sqlParams = new DbParam[4];
            rowcount = 0;
            sqlParams[0] = new DbParam("@PageNumber", pagenumber, SqlDbType.Int);
            sqlParams[1] = new DbParam("@PageSize", pagesize, SqlDbType.Int);
            sqlParams[2] = new DbParam("@FromDate", fromdate, SqlDbType.VarChar);
            sqlParams[3] = new DbParam("@ToDate", enddate, SqlDbType.VarChar);
            try
            {
                // This logging call runs inside the try, so a failure while writing the log entry
                // is also caught, logged and rethrown.
                SaveLog("fromdate " + fromdate + " enddate " + enddate, " GetSalesProductDetails");

                DataSet dataSet = Zalbevan.CDMS.Repository.Db.GetDataSet("sp_Get_Slaes_Product_Details", sqlParams);
                // Records only that the query returned, not its size or content.
                SaveLog("dataSet ", "GetSalesProductDetails");
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        GetSlaesProductDetails getDetailsEntity = new GetSlaesProductDetails();
                        getDetailsEntity.varientCode = row["varient_code"].ToString();
                        // Month and Qty use int.Parse and BillingDocument uses long.Parse, so an
                        // empty or non-numeric value in any of them aborts the whole call.
                        getDetailsEntity.Month = int.Parse(row["month"].ToString());
                        getDetailsEntity.Fy = row["fy"].ToString();
                        getDetailsEntity.DealerCode = row["dealercode"].ToString();
                        // VehicleSerialNo is filled from the chassisno column, and NetBill below
                        // from ndp.
                        getDetailsEntity.VehicleSerialNo = row["chassisno"].ToString();
                        getDetailsEntity.BillingDocument = long.Parse(row["billingdocument"].ToString());
                        getDetailsEntity.Zone = row["zone"].ToString();
                        getDetailsEntity.State = row["state"].ToString();
                        getDetailsEntity.District = row["district"].ToString();
                        getDetailsEntity.ModelFamily = row["modelfamily"].ToString();
                        getDetailsEntity.model = row["model"].ToString();
                        getDetailsEntity.rearTyre = row["rear_tyre"].ToString();
                        getDetailsEntity.brake = row["brake"].ToString();
                        getDetailsEntity.dic = row["dic"].ToString();
                        getDetailsEntity.speedApplicability = row["speed_applicability"].ToString();
                        getDetailsEntity.shiftingPattern = row["shifting_pattern"].ToString();
                        getDetailsEntity.clutch = row["clutch"].ToString();
                        getDetailsEntity.msrPto = row["msrpto"].ToString();
                        getDetailsEntity.allIndiaSouthSpeed = row["allindiasouthspeed"].ToString();
                        getDetailsEntity.steering = row["steering"].ToString();
                        getDetailsEntity.dcv = row["dcv"].ToString();
                        getDetailsEntity.liftcapacity = row["liftcapacity"].ToString();
                        getDetailsEntity.frontTyre = row["front_tyre"].ToString();
                        getDetailsEntity.wd = row["wd"].ToString();
                        getDetailsEntity.isactive = row["is_active"].ToString();
                        getDetailsEntity.W4AxleType = row["4waxletype"].ToString();
                        getDetailsEntity.NetBill = Double.Parse(row["ndp"].ToString());
                        getDetailsEntity.HorsePower = row["hp"].ToString();
                        getDetailsEntity.Qty = int.Parse(row["qty"].ToString());
                        getDetailsList.Add(getDetailsEntity);

                    }

                }
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[1].Rows.Count > 0)
                {
                    rowcount = int.Parse(dataSet.Tables[1].Rows[0]["RecordsCount"].ToString());
                }
            }
            catch (Exception ex)
            {
                log.Error("GetSalesProductDetails ", ex);
                // If this database log call throws inside the catch, its exception propagates in
                // place of ex.
                SaveLog("Error GetSalesProductDetails ", ex.Message);
                throw ex;

            }
            return getDetailsList;
        }


        /// <summary>
        /// Runs the report procedure with no parameters and fills only model, variant code, state
        /// name and price. Every other GetDetails field keeps its default.
        /// </summary>
        public List<GetDetails> GetReport()
        {
            List<GetDetails> getDetailsList = new List<GetDetails>();
         
            try
            {
                DataSet dataSet = Zalbevan.CDMS.Repository.Db.GetDataSet("sp_Get_Product_Details_Report",null);
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        GetDetails getDetailsEntity = new GetDetails();
                       
                        getDetailsEntity.model = row["model"].ToString();
                        getDetailsEntity.varientCode = row["varient_code"].ToString();
                        getDetailsEntity.statename = row["state_name"].ToString();
                        getDetailsEntity.price = Double.Parse(row["price"].ToString());
                        getDetailsList.Add(getDetailsEntity);

                    }

                }
                
            }
            catch (Exception ex)
            {
                log.Error("GetSalesProductDetails ", ex);
                throw ex;

            }
            return getDetailsList;
        }



        /// <summary>
        /// Filters variants by the five search fields and reports the procedure's status through
        /// output.
        /// </summary>
        public IList<Variant> GetVariant(SearchProduct searchProduct, ref int output)
        {
            List<Variant> variantList = new List<Variant>();
            DbParam[] sqlParams = new DbParam[7];
            sqlParams[0] = new DbParam("@model", searchProduct.Model, SqlDbType.VarChar);
            sqlParams[1] = new DbParam("@speed", searchProduct.Speed, SqlDbType.VarChar);
            sqlParams[2] = new DbParam("@raretyresize", searchProduct.RareTyreSize, SqlDbType.VarChar);
            sqlParams[3] = new DbParam("@clutch", searchProduct.Clutch, SqlDbType.VarChar);
            sqlParams[4] = new DbParam("@wd", searchProduct.WD, SqlDbType.VarChar);
            sqlParams[5] = new DbParam("@result", 0, SqlDbType.Int);
            sqlParams[6] = new DbParam("@message", "", SqlDbType.VarChar);
            
            DataSet dataSet =  Db.GetDataSet("usp_api_get_variant", sqlParams);
            // The status comes from the first row of the second table and is read before the rows
            // are mapped, so the procedure must always return at least two tables.
            output = Db.ToInteger(dataSet.Tables[1].Rows[0]["result"]);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {

                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    Variant variantEntity = new Variant();
                    variantEntity.VariantCode = row["VariantCode"].ToString();
                    // Image is always set to an empty string, and only VariantCode comes from the
                    // data.
                    variantEntity.Image = "";
                  

                    variantList.Add(variantEntity);

                }

            }
            return variantList;



        }

        /// <summary>
        /// Sends the whole DataTable as one table-valued parameter, so its columns must match the
        /// procedure's table type in order and type. Returns the result value from the first row of
        /// the first table.
        /// </summary>
        public int UploadProductDetail(DataTable tbl)
        {
            int result = 0;
            DbParam[] sqlParams = new DbParam[2];
            sqlParams[0] = new DbParam("@ttp_product_details_bulk_upload", tbl, SqlDbType.Structured);
            // @retval is never read back, and the result comes from the returned table instead.
            sqlParams[1] = new DbParam("@retval", 0, SqlDbType.VarChar);
            DataSet dataSet = Db.GetDataSet("usp_Product_Detail", sqlParams);
            result =  Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);
            return result;

        }


        /// <summary>
        /// Maps every row of the first table to an Id and Name pair, with no check for a missing
        /// table or zero rows.
        /// </summary>
        public List<ModelList> GetModel()
        {

            DataSet ds = Db.GetDataSet("usp_Get_Model", null);
            List<ModelList> modelLists = new List<ModelList>();
            foreach(DataRow rod in ds.Tables[0].Rows)
            {

                ModelList modelList = new ModelList();
                // This is a direct cast rather than a parse, so the Id column must come back as an
                // int, or an InvalidCastException is thrown.
                modelList.Id = (int)rod["Id"];
                modelList.Name = rod["Name"].ToString();
                modelLists.Add(modelList);
            }
            return modelLists;
        }


        /// <summary>
        /// Writes a message and a function label through the logging procedure and discards the
        /// returned DataSet.
        /// </summary>
        public void SaveLog(string error, string functionname)
        {
            DbParam[] sqlParams = new DbParam[2];
            sqlParams[0] = new DbParam("@errormessage", error, SqlDbType.VarChar);
            sqlParams[1] = new DbParam("@errorprocedure", functionname, SqlDbType.VarChar);
            Db.GetDataSet("usp_common_log_error", sqlParams);
        }

    }
}
