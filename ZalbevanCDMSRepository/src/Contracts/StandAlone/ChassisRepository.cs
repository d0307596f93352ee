/*
 * Lists, inserts or updates, and deletes chassis master records through stored procedures called
 * with Db.GetDataSet. Each method maps the procedure's StatusCode onto the boolean Status of an
 * ApiResponse and carries the procedure's message through. On any exception it returns Status
 * false with the exception text instead of throwing. The database calls run synchronously, and
 * Task.FromResult only wraps the already finished result. No state is shared between methods.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.StandAlone;
using Zalbevan.CDMS.Repository.Implementations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Contracts.StandAlone
{
    public class ChassisRepository : IChassisRepository
    {
        /// <summary>
        /// Starts from a failure response and replaces it once the procedure returns. Blank
        /// strings, zero ids and DateTime.MinValue dates are sent as SQL NULL. Paging values of
        /// zero or less fall back to page 1 and a page size of 20, so PageNo 0 with PageSize -5 is
        /// sent as 1 and 20. The result is read as up to three tables: the page rows, the total
        /// count and a status row.
        /// </summary>
        public async Task<ApiResponse<List<ChassisDTO>>> GetChassisList(ChassisFilterRequest request)
        {
            var response = new ApiResponse<List<ChassisDTO>>
            {
                Status = false,
                Data = new List<ChassisDTO>(),
                Message = "Something went wrong.",
                TotalCount = 0
            };

            try
            {
                // The (object) cast gives both branches of each conditional a common type, since
                // DBNull has none with string or int otherwise. The status and message this method
                // reports come from the third result table below, not from the output parameters
                // declared here.
                var parms = new[]
                {
                    new DbParam("@PlantCode",     string.IsNullOrWhiteSpace(request.PlantCode) ? (object)DBNull.Value : request.PlantCode, SqlDbType.VarChar),
                    new DbParam("@Status",        string.IsNullOrWhiteSpace(request.Status)    ? (object)DBNull.Value : request.Status,    SqlDbType.VarChar),
                    new DbParam("@ModelId",       request.ModelId    == 0 ? (object)DBNull.Value : request.ModelId,    SqlDbType.Int),
                    new DbParam("@VariantId",     request.VariantId  == 0 ? (object)DBNull.Value : request.VariantId,  SqlDbType.Int),
                    new DbParam("@ColorId",       request.ColorId    == 0 ? (object)DBNull.Value : request.ColorId,    SqlDbType.Int),
                    new DbParam("@FuelId",        request.FuelId     == 0 ? (object)DBNull.Value : request.FuelId,     SqlDbType.Int),
                    new DbParam("@FromDate",      request.FromDate   == DateTime.MinValue ? (object)DBNull.Value : request.FromDate, SqlDbType.Date),
                    new DbParam("@ToDate",        request.ToDate     == DateTime.MinValue ? (object)DBNull.Value : request.ToDate,   SqlDbType.Date),
                    new DbParam("@PageNo",        request.PageNo     <= 0 ? 1 : request.PageNo,   SqlDbType.Int),
                    new DbParam("@PageSize",      request.PageSize   <= 0 ? 20 : request.PageSize, SqlDbType.Int),
                    new DbParam("@StatusCode",    0,       SqlDbType.Int,     ParameterDirection.Output),
                    new DbParam("@Message",       "",      SqlDbType.NVarChar, ParameterDirection.Output)
                };

                DataSet ds = Db.GetDataSet("[sp_ChassisMaster_List]", parms);

                var list = new List<ChassisDTO>();
                int totalCount = 0;
                int statusCode = 0;
                // Kept as the message when no status table comes back.
                string message = "No data found.";

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        list.Add(new ChassisDTO
                        {
                            ChassisId = Db.ToInteger(row["chassis_id"]),
                            ChassisNo = Db.ToString(row["chassis_no"]),
                            EngineNo = Db.ToString(row["engine_no"]),
                            ModelName = Db.ToString(row["model_name"]),
                            VariantName = Db.ToString(row["variant_name"]),
                            FuelName = Db.ToString(row["fuel_name"]),
                            Colour = Db.ToString(row["colour"]),
                            PlantCode = Db.ToString(row["plant_code"]),
                            Status = Db.ToString(row["status"]),
                            ManufacturingMonth = Db.ToInteger(row["manufacturing_month"]),
                            ManufacturingYear = Db.ToInteger(row["manufacturing_year"])
                        });
                    }
                }

                // The second table's first row supplies TotalCount; without that table the count
                // stays 0.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    totalCount = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);

                if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                {
                    statusCode = Db.ToInteger(ds.Tables[2].Rows[0]["StatusCode"]);
                    message = Db.ToString(ds.Tables[2].Rows[0]["Message"]);
                }

                // Only StatusCode 1 counts as success, so a missing status table leaves Status
                // false even when rows were returned in table 0.
                response.Status = statusCode == 1;
                response.Message = message;
                response.Data = list;
                response.TotalCount = totalCount;
            }
            catch (Exception ex)
            {
                response.Status = false;
                response.Message = "Error: " + ex.Message;
            }

            // The awaited task is already complete; the method has done all of its work
            // synchronously before this line.
            return await Task.FromResult(response);
        }

        /// <summary>
        /// Sends every chassis field, plus the color map and fuel mapping ids, in one procedure
        /// call. It reads ChassisId, StatusCode and Message from the first row of table 0. On an
        /// exception the response carries Status false, Data 0 and the exception message.
        /// </summary>
        public Task<ApiResponse<long>> UpsertChassis(ChassisRequest request)
        {
            try
            {
                var parms = new[]
                {
                    new DbParam("@chassis_id",          request.ChassisId,          SqlDbType.BigInt),
                    new DbParam("@model_id",            request.ModelId,            SqlDbType.Int),
                    new DbParam("@material_id",         request.MaterialId,         SqlDbType.Int),
                    new DbParam("@mst_fuel_id",         request.FuelId,             SqlDbType.Int),
                    new DbParam("@plant_code",          request.PlantCode,          SqlDbType.VarChar),
                    new DbParam("@manufacturing_year",  request.ManufacturingYear,  SqlDbType.Int),
                    new DbParam("@manufacturing_month", request.ManufacturingMonth, SqlDbType.Int),
                    new DbParam("@variant_color_id",    request.VariantColorId,     SqlDbType.Int),
                    new DbParam("@key_number",          request.KeyNumber,          SqlDbType.VarChar),
                    new DbParam("@hsn_code",            request.HsnCode,            SqlDbType.VarChar),
                    new DbParam("@status",              request.Status,             SqlDbType.VarChar),
                    new DbParam("@user_id",             request.UserId,             SqlDbType.BigInt),
                    new DbParam("@quantity",            request.Quantity,           SqlDbType.Int),
                    new DbParam("@result_chassis_id",   0,    SqlDbType.BigInt,     ParameterDirection.Output),
                    new DbParam("@StatusCode",          0,    SqlDbType.Int,        ParameterDirection.Output),
                    new DbParam("@Message",             "",   SqlDbType.NVarChar,   ParameterDirection.Output),
                    new DbParam("@ColorMapId", request.ColorMapId, SqlDbType.Int),
                    new DbParam("@FuelMappingId", request.VariantFuelMapId, SqlDbType.Int)
                };

                var ds = Db.GetDataSet("[sp_UpsertChassisMaster]", parms);

                // Defaults used when no row comes back: id 0 and status 0, which reports failure
                // with an empty message.
                long resultChassisId = 0;
                int statusCode = 0;
                string message = "";

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    var row = ds.Tables[0].Rows[0];
                    resultChassisId = Db.ToLong(row["ChassisId"]);
                    statusCode = Db.ToInteger(row["StatusCode"]);
                    message = Db.ToString(row["Message"]);
                }

                // StatusCodes 1 and 2 both count as success. For example, StatusCode 2 with
                // ChassisId 57 gives Status true and Data 57, while any other code gives Status
                // false and still passes the id through.
                return Task.FromResult(new ApiResponse<long>
                {
                    Status = statusCode == 1 || statusCode == 2,
                    Message = message,
                    Data = resultChassisId
                });
            }
            catch (Exception ex)
            {
                return Task.FromResult(new ApiResponse<long>
                {
                    Status = false,
                    Message = ex.Message,
                    Data = 0
                });
            }
        }

        /// <summary>
        /// Deletes one chassis by id on behalf of a user and reports success only when the
        /// procedure's StatusCode is 1. Data is null on every path, so the outcome is carried by
        /// Status and Message alone.
        /// </summary>
        public Task<ApiResponse<string>> DeleteChassis(DeleteChassisRequest request)
        {
            try
            {
                var parms = new[]
                {
                    new DbParam("@chassis_id", request.ChassisId, SqlDbType.BigInt),
                    new DbParam("@user_id",    request.UserId,    SqlDbType.BigInt),
                    new DbParam("@StatusCode", 0,    SqlDbType.Int,     ParameterDirection.Output),
                    new DbParam("@Message",    "",   SqlDbType.NVarChar, ParameterDirection.Output)
                };

                var ds = Db.GetDataSet("[sp_DeleteChassisMaster]", parms);

                string status = "Unexpected error occurred.";
                // -1 and the generic message are what the caller sees when the procedure returns
                // no row.
                int returnval = -1;
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    status = Db.ToString(ds.Tables[0].Rows[0]["Message"]);
                    returnval = Db.ToInteger(ds.Tables[0].Rows[0]["StatusCode"]);
                }

                return Task.FromResult(new ApiResponse<string>
                {
                    Status = returnval == 1,
                    Message = status,
                    Data = null
                });
            }
            catch (Exception ex)
            {
                return Task.FromResult(new ApiResponse<string>
                {
                    Status = false,
                    Message = ex.Message,
                    Data = null
                });
            }
        }
    }
}
