/*
 * Data access for sales returns and dealer-to-OEM vehicle returns. Each method packs request
 * fields into a DbParam array, hands a procedure name and those parameters to Db.GetDataSet, and
 * reads only the first table of the returned DataSet. The methods that take a ref output copy a
 * status from the first row's "result" column and map rows only when it is positive. They come in
 * three pairs (chassis and fm variants of lookup, list and save) that differ only by procedure
 * name. The approval methods return a string outcome, and the class keeps no state between calls.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.SalesReturn;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.SalesReturn;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Zalbevan.CDMS.Repository.Implementations.SalesReturn
{
    /// <summary>
    /// Has no fields, so calls on one instance are independent of each other and leave nothing
    /// behind for later calls.
    /// </summary>
    public class SalesReturnRepository : ISalesReturnRepository
    {
        /// <summary>
        /// Looks up chassis that can be returned, using a search string, type and return type,
        /// scoped by user, branch, dealer and company. output is written only when the first table
        /// has at least one row, so a caller whose call returns nothing still sees the value it
        /// passed in. Rows are mapped only when that status is positive.
        /// </summary>
        public List<SalesReturnResponse> GetSalesReturnChasis(SalesReturnRequest request, ref int output)
        {
            List<SalesReturnResponse> chasisList = new List<SalesReturnResponse>();
            // Each parameter name and SqlDbType has to match what the procedure declares. Type
            // goes as Int while ReturnType goes as VarChar, so a numeric-looking return type is
            // still sent as text.
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId,SqlDbType.Int),
                new DbParam("@search_String", request.Search_string, System.Data.SqlDbType.VarChar),
                new DbParam("@type", request.Type, System.Data.SqlDbType.Int),
                new DbParam("@return_type", request.ReturnType, System.Data.SqlDbType.VarChar)

            };
            // The bracketed name is passed through unchanged. This call blocks the current thread
            // until Db.GetDataSet returns.
            DataSet ds = Db.GetDataSet("[usp_api_salertr_get_chasis_for_return]", param);
            // A null DataSet or one with no tables falls through to return an empty list, and
            // output is left untouched.
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The status is read from the first row alone and gates the whole table. For
                    // example, if the first row's result is 0, the list comes back empty even when
                    // ten rows follow.
                    output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                    if (output > 0)
                    {

                        // Every row must carry each column read below, because indexing a DataRow
                        // by a column name it lacks throws ArgumentException.
                        foreach (DataRow dt in ds.Tables[0].Rows)
                        {
                            SalesReturnResponse Obj = new SalesReturnResponse();
                            Obj.Chassis_no = Db.ToString(dt["chasis_no"]);
                            Obj.customer_name = Db.ToString(dt["customer_name"]);
                            Obj.father_name = Db.ToString(dt["father_name"]);
                            // Source column names differ from property names here: mob_number
                            // fills phone, colour fills color and name fills model_name.
                            Obj.phone = Db.ToString(dt["mob_number"]);
                            Obj.eng_no = Db.ToString(dt["eng_no"]);
                            Obj.color = Db.ToString(dt["colour"]);
                            Obj.model_name = Db.ToString(dt["name"]);
                            Obj.village = Db.ToString(dt["village"]);
                            Obj.customer_id = Db.ToInteger(dt["customer_id"]);
                            Obj.current_status = Db.ToString(dt["current_status"]);
                            // The return date is stored as whatever string Db.ToString gives and
                            // is not parsed into a DateTime.
                            Obj.sales_return_date = Db.ToString(dt["sales_return_date"]);
                            Obj.status_code = Db.ToInteger(dt["status_code"]);
                            Obj.date_delivered = Db.ToString(dt["date_delivered"]);
                            Obj.return_Type = Db.ToString(dt["return_Type"]);
                            Obj.invoice_id = Db.ToInteger(dt["invoice_id"]);
                            // date_delivered and TM_Status_Code are read only by this lookup and
                            // by GetSalesReturnFM. The two list methods read role, srv_remarks and
                            // model_image instead.
                            Obj.TM_Status_Code = Db.ToInteger(dt["TM_Status_Code"]);
                            chasisList.Add(Obj);
                        }
                    }
                }
            }
            return chasisList;
        }

        /// <summary>
        /// Submits a single chassis return. The returned object is created empty and never filled
        /// from the result set, so the outcome reaches the caller only through output. That comes
        /// from the first row's "result" column and is left unchanged when no row comes back.
        /// </summary>
        public SalesReturnResponse SaveSalesReturnChasis(SalesReturnSubmitRequest request, ref int output)
        {
            SalesReturnResponse Obj = new SalesReturnResponse();
            // srvMgr_remarks is sent as @srv_remarks, and sales_return_date goes as a DateTime
            // under the singular name @sale_return_date. Each name has to match the procedure
            // exactly.
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId,SqlDbType.Int),
                new DbParam("@customer_id", request.customer_id, System.Data.SqlDbType.Int),
                new DbParam("@chasis_no", request.Chassis_no, System.Data.SqlDbType.VarChar),
                new DbParam("@srv_remarks", request.srvMgr_remarks, System.Data.SqlDbType.VarChar),
                new DbParam("@sale_return_date", request.sales_return_date, System.Data.SqlDbType.DateTime),
                new DbParam("@return_type", request.return_type, System.Data.SqlDbType.VarChar)
            };
            // The rows of the DataSet are never mapped; only the status cell is used.
            DataSet ds = Db.GetDataSet("[usp_api_salertr_Save_chasis_for_return]", param);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                }
            }
            // Always the blank instance built at the top, whatever the procedure returned.
            return Obj;
        }

        /// <summary>
        /// Lists chassis returns between StartDate and EndDate for the caller's user, branch,
        /// dealer and company. It uses the same first-row status gate as the lookup and also builds
        /// a displayable model image path.
        /// </summary>
        public List<SalesReturnResponse> SalesReturnChasisList(SalesReturnRequest request, ref int output)
        {
            List<SalesReturnResponse> chasisList = new List<SalesReturnResponse>();
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId,SqlDbType.Int),
                new DbParam("@start_date", request.StartDate, System.Data.SqlDbType.DateTime),
                new DbParam("@end_date", request.EndDate, System.Data.SqlDbType.DateTime)
            };
            // Takes a date range instead of the lookup's search string, type and return type.
            DataSet ds = Db.GetDataSet("[usp_api_salertr_chasis_for_return_List]", param);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                    if (output > 0)
                    {
                        // Declared outside the loop but overwritten on every row before it is
                        // read, so no image name carries over from one row to the next.
                        string modelImage = "";
                        foreach (DataRow dt in ds.Tables[0].Rows)
                        {
                            SalesReturnResponse Obj = new SalesReturnResponse();

                            Obj.Chassis_no = Db.ToString(dt["chasis_no"]);
                            Obj.customer_name = Db.ToString(dt["customer_name"]);
                            Obj.father_name = Db.ToString(dt["father_name"]);
                            Obj.phone = Db.ToString(dt["mob_number"]);
                            Obj.eng_no = Db.ToString(dt["eng_no"]);
                            Obj.color = Db.ToString(dt["colour"]);
                            Obj.model_name = Db.ToString(dt["name"]);
                            Obj.village = Db.ToString(dt["village"]);
                            Obj.customer_id = Db.ToInteger(dt["customer_id"]);
                            Obj.current_status = Db.ToString(dt["current_status"]);
                            Obj.sales_return_date = Db.ToString(dt["sales_return_date"]);
                            Obj.status_code = Db.ToInteger(dt["status_code"]);
                            Obj.role = Db.ToString(dt["role"]);
                            Obj.srv_remarks = Db.ToString(dt["srv_remarks"]);
                            Obj.return_Type = Db.ToString(dt["return_Type"]);
                            Obj.invoice_id = Db.ToInteger(dt["invoice_id"]);
                            modelImage = Db.ToString(dt["model_image"]);
                            // A non-empty file name gets ModelImageGetPath put in front of it; for
                            // example, "m1.png" becomes ModelImageGetPath + "m1.png". Only an
                            // exact empty string selects DefaultModelImage, so a name that is just
                            // spaces is still joined to the path.
                            Obj.ModelImage = modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;

                            chasisList.Add(Obj);
                        }
                    }
                }
            }

            return chasisList;
        }

        /// <summary>
        /// Same parameters, gate and mapping as SalesReturnChasisList, but it runs the fm list
        /// procedure.
        /// </summary>
        public List<SalesReturnResponse> SalesReturnFMList(SalesReturnRequest request, ref int output)
        {
            List<SalesReturnResponse> chasisList = new List<SalesReturnResponse>();
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId,SqlDbType.Int),
                new DbParam("@start_date", request.StartDate, System.Data.SqlDbType.DateTime),
                new DbParam("@end_date", request.EndDate, System.Data.SqlDbType.DateTime)
            };
            // Unlike the other procedure names this one has no brackets, which makes no difference
            // because the name has no spaces or special characters.
            DataSet ds = Db.GetDataSet("usp_api_salertr_fm_for_return_List", param);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                    if (output > 0)
                    {
                        string modelImage = "";
                        foreach (DataRow dt in ds.Tables[0].Rows)
                        {
                            SalesReturnResponse Obj = new SalesReturnResponse();

                            Obj.Chassis_no = Db.ToString(dt["chasis_no"]);
                            Obj.customer_name = Db.ToString(dt["customer_name"]);
                            Obj.father_name = Db.ToString(dt["father_name"]);
                            Obj.phone = Db.ToString(dt["mob_number"]);
                            Obj.eng_no = Db.ToString(dt["eng_no"]);
                            Obj.color = Db.ToString(dt["colour"]);
                            Obj.model_name = Db.ToString(dt["name"]);
                            Obj.village = Db.ToString(dt["village"]);
                            Obj.customer_id = Db.ToInteger(dt["customer_id"]);
                            Obj.current_status = Db.ToString(dt["current_status"]);
                            Obj.sales_return_date = Db.ToString(dt["sales_return_date"]);
                            Obj.status_code = Db.ToInteger(dt["status_code"]);
                            Obj.role = Db.ToString(dt["role"]);
                            Obj.srv_remarks = Db.ToString(dt["srv_remarks"]);
                            Obj.return_Type = Db.ToString(dt["return_Type"]);
                            Obj.invoice_id = Db.ToInteger(dt["invoice_id"]);
                            modelImage = Db.ToString(dt["model_image"]);
                            // Same image rule as the chassis list: a non-empty name is prefixed
                            // with ModelImageGetPath, and an empty one falls back to
                            // DefaultModelImage.
                            Obj.ModelImage = modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;

                            chasisList.Add(Obj);
                        }
                    }
                }
            }

            return chasisList;
        }


        /// <summary>
        /// Counterpart of GetSalesReturnChasis for the fm procedure. Parameters, status gate and
        /// column mapping are identical, and only the procedure name differs.
        /// </summary>
        public List<SalesReturnResponse> GetSalesReturnFM(SalesReturnRequest request, ref int output)
        {
            List<SalesReturnResponse> chasisList = new List<SalesReturnResponse>();
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId,SqlDbType.Int),
                new DbParam("@search_String", request.Search_string, System.Data.SqlDbType.VarChar),
                new DbParam("@type", request.Type, System.Data.SqlDbType.Int),
                new DbParam("@return_type", request.ReturnType, System.Data.SqlDbType.VarChar)

            };
            DataSet ds = Db.GetDataSet("[usp_api_salertr_get_chasis_for_return_fm]", param);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Same rule as the other lookups: output changes only when a row exists, and
                    // it is the first row's value.
                    output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                    if (output > 0)
                    {

                        foreach (DataRow dt in ds.Tables[0].Rows)
                        {
                            SalesReturnResponse Obj = new SalesReturnResponse();
                            Obj.Chassis_no = Db.ToString(dt["chasis_no"]);
                            Obj.customer_name = Db.ToString(dt["customer_name"]);
                            Obj.father_name = Db.ToString(dt["father_name"]);
                            Obj.phone = Db.ToString(dt["mob_number"]);
                            Obj.eng_no = Db.ToString(dt["eng_no"]);
                            Obj.color = Db.ToString(dt["colour"]);
                            Obj.model_name = Db.ToString(dt["name"]);
                            Obj.village = Db.ToString(dt["village"]);
                            Obj.customer_id = Db.ToInteger(dt["customer_id"]);
                            Obj.current_status = Db.ToString(dt["current_status"]);
                            Obj.sales_return_date = Db.ToString(dt["sales_return_date"]);
                            Obj.status_code = Db.ToInteger(dt["status_code"]);
                            Obj.date_delivered = Db.ToString(dt["date_delivered"]);
                            Obj.return_Type = Db.ToString(dt["return_Type"]);
                            Obj.invoice_id = Db.ToInteger(dt["invoice_id"]);
                            Obj.TM_Status_Code = Db.ToInteger(dt["TM_Status_Code"]);
                            chasisList.Add(Obj);
                        }
                    }
                }
            }

            return chasisList;
        }

        /// <summary>
        /// Counterpart of SaveSalesReturnChasis for the fm procedure, with the same parameters. It
        /// also returns an unfilled response and reports the outcome only through output.
        /// </summary>
        public SalesReturnResponse SaveSalesReturnFM(SalesReturnSubmitRequest request, ref int output)
        {
            SalesReturnResponse Obj = new SalesReturnResponse();
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId,SqlDbType.Int),
                new DbParam("@customer_id", request.customer_id, System.Data.SqlDbType.Int),
                new DbParam("@chasis_no", request.Chassis_no, System.Data.SqlDbType.VarChar),
                new DbParam("@srv_remarks", request.srvMgr_remarks, System.Data.SqlDbType.VarChar),
                new DbParam("@sale_return_date", request.sales_return_date, System.Data.SqlDbType.DateTime),
                new DbParam("@return_type", request.return_type, System.Data.SqlDbType.VarChar)
            };
            // The parameters are identical to the chassis save, so the two procedures receive the
            // same inputs.
            DataSet ds = Db.GetDataSet("[usp_api_salertr_Save_chasis_for_return_fm]", param);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                }
            }
            return Obj;
        }

        /// <summary>
        /// Fetches the list of Sales Return Requests.
        /// It invokes the stored procedure "sp_Get_SalesReturnRequests".
        /// </summary>
        public Task<List<SalesReturnRequestDto>> GetSalesReturnRequestsAsync(SalesReturnRequestFilter requestFilter)
        {
            // Initialize list to hold response objects
            var returnRequests = new List<SalesReturnRequestDto>();

            // Define SQL parameters for SP
            DbParam[] param = new DbParam[]
            {
                new DbParam("@AreaManagerId", requestFilter.AreaManagerId, SqlDbType.Int),
                new DbParam("@FromDate", requestFilter.FromDate, SqlDbType.Date), 
                new DbParam("@ToDate", requestFilter.ToDate, SqlDbType.Date),
                new DbParam("@Status", requestFilter.Status, SqlDbType.VarChar)
            };

            // Execute SP and get DataSet
            DataSet ds = Db.GetDataSet("[sp_Get_SalesReturnRequests]", param);

            // Validate result
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The guard requires at least one row, so an empty result gives an empty list.
                // c_time must be non-null in every row, because Convert.ToDateTime throws on
                // DBNull. remarks goes through Convert.ToString, which turns DBNull into an empty
                // string. trn_sale_invoice_id uses Db.ToInt, while the other ids use Db.ToInteger.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Map each row to DTO
                    var request = new SalesReturnRequestDto
                    {
                        VehicleReturnCustomerId = Db.ToInteger(row["vehicle_return_customer_id"]),
                        DocNo = Db.ToString(row["doc_no"]),
                        ReturnReason = Db.ToString(row["return_reason"]),
                        TrnSaleInvoiceId = Db.ToInt(row["trn_sale_invoice_id"]),
                        InvoiceNo = Db.ToString(row["invoice_no"]),
                        CustomerName = Db.ToString(row["customer_name"]),
                        FatherName = Db.ToString(row["fathername"]),
                        SalesRep = Db.ToString(row["sales_rep"]),
                        ChassisNo = Db.ToString(row["chassis_no"]),
                        VehicleModelName = Db.ToString(row["vehicle_model_name"]),
                        AccessoryName = Db.ToString(row["accessory_name"]),
                        AccessoryTypeName = Db.ToString(row["accessory_type_name"]),
                        DealerName = Db.ToString(row["dealer_name"]),
                        Status = Db.ToString(row["status"]),
                        ColorName = Db.ToString(row["color_name"]),
                        CreatedTime = Convert.ToDateTime(row["c_time"]),
                        Remarks= Convert.ToString(row["remarks"]),
                    };

                    // Rows are added in the order the procedure returns them, with no sorting or
                    // de-duplication here.
                    returnRequests.Add(request);
                }
            }
            // All the work has finished before this line, and Task.FromResult only wraps a
            // completed list. Awaiting callers therefore never yield, and an exception from
            // Db.GetDataSet or a conversion is thrown straight out of the call instead of being
            // stored in a task.
            return Task.FromResult(returnRequests);
        }

        /// <summary>
        /// Approves or rejects a customer sales return and returns the procedure's result text.
        /// Because the method is async, the ArgumentNullException for a null request is placed on
        /// the returned task rather than thrown at the call site.
        /// </summary>
        public async Task<string> ApproveRejectSalesReturnAsync(SalesReturnApprovalRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            DbParam[] param = new DbParam[]
            {
                new DbParam("@VehicleReturnCustomerId", request.VehicleReturnCustomerId, SqlDbType.Int),
                new DbParam("@Action", request.Action, SqlDbType.VarChar),
                new DbParam("@UserId", request.UserId, SqlDbType.Int),
                new DbParam("@Remark", request.Remark, SqlDbType.NVarChar)
            };

            // If DataAccess library is synchronous, wrap in Task.Run
            DataSet ds = await Task.Run(() => Db.GetDataSet("sp_ApproveReject_SalesReturn", param));

            // Only the first row's "Result" cell is used; any further rows or tables are ignored.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The text is passed back as-is, so callers have to compare against whatever
                // strings the procedure produces.
                return Db.ToString(ds.Tables[0].Rows[0]["Result"]);
            }

            // Returned whenever there is no row to read, including a null DataSet or one with no
            // tables.
            return "Failed";
        }

        /// <summary>
        /// Lists vehicle returns sent from dealers to the OEM, filtered by user, date range, status
        /// and company. Like GetSalesReturnRequestsAsync, it does its work synchronously and hands
        /// back an already-completed task.
        /// </summary>
        public Task<List<VehicleReturnDTO>> GetDealerToOEMVehicleReturns(VehicleReturnRequest request)
        {
            var vehicleReturns = new List<VehicleReturnDTO>();

            DbParam[] param = new DbParam[]
            {
        new DbParam("@UserId", request.UserId, SqlDbType.Int),
        new DbParam("@FromDate", request.FromDate, SqlDbType.Date),
        new DbParam("@ToDate", request.ToDate, SqlDbType.Date),
        new DbParam("@Status", request.Status, SqlDbType.VarChar),
        new DbParam("@CompanyId", request.CompanyId, SqlDbType.Int)
            };

            // Blocks until Db.GetDataSet returns; nothing here is awaited.
            DataSet ds = Db.GetDataSet("[sp_VehicleReturn_ListDealerToOEM]", param);

            // With no DataSet, no table or no rows, the method returns an empty list; it never
            // returns null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Every row must contain each column named below, because a missing column makes
                // the DataRow indexer throw. return_date goes through Db.ToDateTime, while the
                // other dates in this class are kept as strings.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    var vehicleReturn = new VehicleReturnDTO
                    {
                        VehicleReturnId = Db.ToInteger(row["VehicleReturnId"]),
                        TrnInwardId = Db.ToInteger(row["trn_inward_id"]),
                        ModelName = Db.ToString(row["ModelName"]),
                        MaterialName = Db.ToString(row["MaterialName"]),
                        ReturnDate = Db.ToDateTime(row["return_date"]),
                        Status = Db.ToString(row["status"]),
                        ReasonName = Db.ToString(row["ReasonName"]),
                        ReasonDescription = Db.ToString(row["ReasonDescription"]),
                        Remarks = Db.ToString(row["remarks"]),
                        RemarkByHO = Db.ToString(row["remark_by_ho"]),
                        Condition = Db.ToString(row["condition"]),
                        UserId = Db.ToInteger(row["adm_user_id"]),
                        DealerId = Db.ToInteger(row["adm_dealer_id"]),
                        DealerName = Db.ToString(row["dealer_name"])
                    };

                    // Rows keep the procedure's order, and duplicates are kept as they come.
                    vehicleReturns.Add(vehicleReturn);
                }
            }

            // Any exception from Db.GetDataSet or the mapping is thrown directly by this call, not
            // stored in the returned task.
            return Task.FromResult(vehicleReturns);
        }

        public async Task<string> ApproveRejectSalesReturnFromDealer(SalesReturnApprovalRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Define SQL parameters for SP
            DbParam[] param = new DbParam[]
            {
                new DbParam("@VehicleReturnId", request.VehicleReturnCustomerId.ToString(),"", System.Data.SqlDbType.Int, System.Data.ParameterDirection.Input,0),
                new DbParam("@Action", request.Action,"", System.Data.SqlDbType.VarChar, System.Data.ParameterDirection.Input,10),
                new DbParam("@UserId", request.UserId.ToString(),"", System.Data.SqlDbType.Int, System.Data.ParameterDirection.Input,0),
                new DbParam("@Remark", request.Remark,"", System.Data.SqlDbType.NVarChar, System.Data.ParameterDirection.Input,500)
            };

            // Execute asynchronously
            DataSet ds = await Task.Run(() => Db.GetDataSet("sp_ApproveRejectVehicleReturnFromDealerToOEM", param));

            // Only the first row's RetVal and RetMessage are read.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Retrieve return value and message from SP result set
                int retVal = Convert.ToInt32(ds.Tables[0].Rows[0]["RetVal"]);
                // Convert.ToInt32 on RetVal throws when the cell is DBNull or not numeric, while
                // Convert.ToString turns a DBNull message into an empty string.
                string retMessage = Convert.ToString(ds.Tables[0].Rows[0]["RetMessage"]);

                // For example, RetVal 1 and RetMessage "Approved" give "1|Approved". Splitting at
                // the first '|' recovers the code even if the message itself contains a pipe.
                return $"{retVal}|{retMessage}";
            }

            // ValueTuple.ToString gives "(-99, No response from stored procedure.)", with
            // parentheses and a comma-space instead of the pipe. A caller parsing the result must
            // handle both shapes.
            return (-99, "No response from stored procedure.").ToString();
        }

    }
}
