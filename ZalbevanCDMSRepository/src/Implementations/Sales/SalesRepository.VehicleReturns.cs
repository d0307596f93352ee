/*
 * Implements the vehicle-return part of the sales repository and two paged reports. Each method
 * builds an array of DbParam values, runs one stored procedure through Db.GetDataSet and maps the
 * returned tables onto model objects. Saving and cancelling a return turn optional id lists into
 * comma-separated strings or DBNull, then read a result flag and message from the first returned
 * row. The lookup methods read a header row from the first table and detail rows from later
 * tables, while the search and report methods read rows plus a total count from a second table.
 * The save, cancel, search and detail methods turn exceptions into a Message;
 * GetReturnDetailsForEmail rethrows them, and the two report methods have no handler.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Save vehicle return - saves return of vehicles, accessories, and colors (usp_api_save_return_customer)
        /// </summary>
        public M_VehicleReturnResult SaveVehicleReturn(M_VehicleReturnRequest request)
        {
            // Starts as a failure with a placeholder message, so any path that does not reach the
            // result row, including the catch, returns Success false.
            M_VehicleReturnResult result = new M_VehicleReturnResult
            {
                Success = false,
                Message = "Initializing vehicle return save"
            };

            // Exceptions from building parameters or from the database call are not rethrown; the
            // caller sees them only as text in Message, with Success still false.
            try
            {
                // Convert lists to comma-separated strings
                // If no vehicles/accessories/colors selected, pass NULL so SP knows to skip that return type
                string selectedVehicleIds = (request.SelectedVehicleIds != null && request.SelectedVehicleIds.Count > 0) 
                    ? string.Join(",", request.SelectedVehicleIds) 
                    : null;
                
                // Same rule as the vehicle ids: a null or empty list becomes null, and a list
                // holding 4, 9 and 11 becomes "4,9,11" with no spaces, using each element's
                // ToString.
                string selectedAccessoryIds = (request.SelectedAccessoryIds != null && request.SelectedAccessoryIds.Count > 0) 
                    ? string.Join(",", request.SelectedAccessoryIds) 
                    : null;
                
                // Colors follow the same null-or-joined rule, so each of the three lists can be
                // sent or skipped independently of the others.
                string selectedColorIds = (request.SelectedColorIds != null && request.SelectedColorIds.Count > 0) 
                    ? string.Join(",", request.SelectedColorIds) 
                    : null;

                #region Parameters

                // The three id strings are sent as DBNull.Value when null. A salesperson id of
                // zero or below is also sent as DBNull.Value, so the procedure receives NULL
                // rather than 0 for an unassigned salesperson. All other ids are passed through
                // unchecked.
                var dbParam = new DbParam[]
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int),
                    new DbParam("@customer_id", request.CustomerId, SqlDbType.Int),
                    new DbParam("@sales_person_id", request.SalesPersonId > 0 ? (object)request.SalesPersonId : DBNull.Value, SqlDbType.Int),
                    new DbParam("@return_reason_id", request.ReturnReasonId, SqlDbType.Int),
                    new DbParam("@selected_vehicle_ids", selectedVehicleIds ?? (object)DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@selected_accessory_ids", selectedAccessoryIds ?? (object)DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@selected_color_ids", selectedColorIds ?? (object)DBNull.Value, SqlDbType.VarChar)
                };

                #endregion

                // Call the stored procedure
                DataSet ds = Db.GetDataSet("usp_api_save_return_customer", dbParam);

                // Only the first row of the first table is read; a null DataSet, no tables or an
                // empty first table all leave Success false with a fixed message.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds.Tables[0].Rows[0];
                    // Any result above zero counts as success, so 1 or 2 both give true while 0 or
                    // a negative value gives false. The message is copied either way, so a failure
                    // reason from the procedure reaches the caller.
                    result.Success = Db.ToInteger(row["result"]) > 0;
                    result.Message = Db.ToString(row["message"]);
                    // DocNo and ReturnId are read on failure too, so callers should check Success
                    // before using them. These columns must exist in the row, or the indexer
                    // throws and the catch replaces the message.
                    result.DocNo = Db.ToString(row["doc_no"]);
                    result.ReturnId = Db.ToInteger(row["return_id"]);
                }
                else
                {
                    result.Message = "No response from database";
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept; the stack trace and inner exceptions are not part of
                // the result.
                result.Message = "Error occurred while saving vehicle return: " + ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Get return details for email generation
        /// </summary>
        public M_ReturnDetailsForEmail GetReturnDetailsForEmail(int invoiceId, int dealerId, int companyId)
        {
            // Returned even when no rows come back; in that case the header fields keep their
            // defaults and this method never assigns the detail lists.
            M_ReturnDetailsForEmail returnDetails = new M_ReturnDetailsForEmail();

            // The catch only rethrows, so unlike the save, search and cancel methods this one lets
            // database and column errors reach the caller.
            try
            {
                #region Parameters

                // Looks up by invoice id scoped to dealer and company; no user or branch id is
                // sent, unlike the other procedures in this file.
                var dbParam = new DbParam[]
                {
                    new DbParam("@invoice_id", invoiceId, SqlDbType.Int),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int)
                };

                #endregion

                // Call the stored procedure
                DataSet ds = Db.GetDataSet("usp_api_get_return_details_for_email", dbParam);

                // The detail tables are read only when the first table has a header row, so an
                // empty header table skips them even if later tables have rows.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Header information from first table
                    DataRow headerRow = ds.Tables[0].Rows[0];
                    // Header columns are read by their mixed-case names. A missing column makes
                    // the indexer throw, and the rethrow passes that exception on.
                    returnDetails.InvoiceNo = Db.ToString(headerRow["InvoiceNo"]);
                    returnDetails.ReturnReason = Db.ToString(headerRow["ReturnReason"]);
                    returnDetails.CustomerName = Db.ToString(headerRow["CustomerName"]);
                    returnDetails.CustomerMobile = Db.ToString(headerRow["CustomerMobile"]);
                    returnDetails.CustomerCode = Db.ToString(headerRow["CustomerCode"]);
                    returnDetails.SalesPerson = Db.ToString(headerRow["SalesPerson"]);

                    // Vehicle details from second table
                    if (ds.Tables.Count > 1)
                    {
                        // The list is created only when a second table exists. A result with only
                        // a header table leaves VehicleDetails unassigned here, while an empty
                        // second table gives an empty list.
                        returnDetails.VehicleDetails = new List<M_VehicleDetailForEmail>();
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            // Each vehicle row maps to one item in the table's row order, with
                            // numeric columns converted through Db.ToInteger and Db.ToDecimal.
                            returnDetails.VehicleDetails.Add(new M_VehicleDetailForEmail
                            {
                                ModelName = Db.ToString(row["ModelName"]),
                                VariantName = Db.ToString(row["VariantName"]),
                                ColorName = Db.ToString(row["ColorName"]),
                                ChassisNo = Db.ToString(row["ChassisNo"]),
                                EngineNo = Db.ToString(row["EngineNo"]),
                                Qty = Db.ToInteger(row["Qty"]),
                                GrandTotal = Db.ToDecimal(row["GrandTotal"])
                            });
                        }
                    }

                    // Accessories details from third table
                    if (ds.Tables.Count > 2)
                    {
                        // Accessories follow the same pattern as vehicles: the list is created
                        // only when a third table exists, with one item per row.
                        returnDetails.AccessoriesDetails = new List<M_AccessoryDetailForEmail>();
                        foreach (DataRow row in ds.Tables[2].Rows)
                        {
                            // Accessory rows carry the full price breakdown (MRP, discount, total,
                            // tax, grand total), whereas the vehicle rows above read only
                            // GrandTotal.
                            returnDetails.AccessoriesDetails.Add(new M_AccessoryDetailForEmail
                            {
                                Name = Db.ToString(row["Name"]),
                                Qty = Db.ToInteger(row["Qty"]),
                                MRP = Db.ToDecimal(row["MRP"]),
                                Discount = Db.ToDecimal(row["Discount"]),
                                TotalAmount = Db.ToDecimal(row["TotalAmount"]),
                                TaxAmount = Db.ToDecimal(row["TaxAmount"]),
                                GrandTotal = Db.ToDecimal(row["GrandTotal"])
                            });
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace.
                throw;
            }

            return returnDetails;
        }

        /// <summary>
        /// Get return search list based on filters and pagination
        /// </summary>
        public ReturnSearchResult GetReturnSearchList(M_Lead_Request request, InvoiceSearchFilters filters, string role, int pageNo, int pageSize)
        {
            // ReturnList starts empty and TotalRecords at zero, so every early return and error
            // path hands back a usable empty result rather than nulls.
            ReturnSearchResult result = new ReturnSearchResult
            {
                ReturnList = new List<ReturnSearchItem>(),
                TotalRecords = 0,
                Message = "Initializing return search"
            };

            // As in SaveVehicleReturn, failures end up in Message and are not rethrown.
            try
            {
                // Get role code of the requesting user
                string Role_Id = "";
                #region Get Role
                {
                    // The role code is looked up from the requesting user's id on each call. A
                    // null code becomes an empty string, so @role is never sent as NULL.
                    string roleCode = GetRoleCodeFromUserId(request.UserId);
                    Role_Id = roleCode ?? string.Empty;
                }
                #endregion

                #region Parameters

                // Null or empty filter strings are sent as DBNull.Value. Dates stay strings typed
                // as VarChar for the procedure to interpret, and pageNo and pageSize are passed as
                // received, with no check here.
                var dbParam = new DbParam[]
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@role", Role_Id, SqlDbType.VarChar),
                    new DbParam("@from_date", !string.IsNullOrEmpty(filters.FromDate) ? filters.FromDate : (object)DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@to_date", !string.IsNullOrEmpty(filters.ToDate) ? filters.ToDate : (object)DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@customer_name", !string.IsNullOrEmpty(filters.CustomerName) ? filters.CustomerName : (object)DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@mobile", !string.IsNullOrEmpty(filters.Mobile) ? filters.Mobile : (object)DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@page_index", pageNo, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int)
                };

                #endregion

                // Call the stored procedure
                DataSet ds = Db.GetDataSet("usp_api_get_return_search_list", dbParam);

                // A null DataSet or one with no tables gives the no-data message. The first table
                // both signals validation and holds the result rows.
                if (ds != null && ds.Tables.Count > 0)
                {
                    // First table contains validation result and return data
                    DataTable dt0 = ds.Tables[0];

                    // An empty first table is treated as no matches, not as an error.
                    if (dt0.Rows.Count > 0)
                    {
                        // The result and message columns of the first row act as the validation
                        // flag for the whole call.
                        DataRow firstRow = dt0.Rows[0];
                        
                        // Check if validation passed
                        if (Db.ToInteger(firstRow["result"]) <= 0)
                        {
                            // A failed validation returns at once with the procedure's message, an
                            // empty list and TotalRecords of zero.
                            result.Message = Db.ToString(firstRow["message"]);
                            return result;
                        }

                        // Parse the return data from first table
                        foreach (DataRow row in dt0.Rows)
                        {
                            // Every row of the first table, including the first, becomes a list
                            // item. The return date is copied as the string that Db.ToString
                            // produces, with no date parsing here.
                            ReturnSearchItem item = new ReturnSearchItem
                            {
                                DocNo = Db.ToString(row["doc_no"]),
                                CustomerName = Db.ToString(row["customer_name"]),
                                Mobile = Db.ToString(row["mobile"]),
                                Date = Db.ToString(row["return_date"])
                            };
                            result.ReturnList.Add(item);
                        }

                        // Get total count from second table
                        if (ds.Tables.Count > 1)
                        {
                            // The total comes from the first row of the second table and counts
                            // matches across all pages, not ReturnList.Count. That row is indexed
                            // without a row check, so an empty second table raises an exception
                            // that the catch turns into an error message. Without a second table,
                            // TotalRecords stays zero.
                            result.TotalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalRecords"]);
                        }

                        // The message uses the overall total. With 37 matches it reads "Found 37
                        // return records", even though ReturnList holds only the rows the first
                        // table returned.
                        result.Message = string.Format("Found {0} return records", result.TotalRecords);
                    }
                    else
                    {
                        result.Message = "No return records found";
                    }
                }
                else
                {
                    result.Message = "No data returned from search";
                }
            }
            catch (Exception ex)
            {
                result.Message = "Error occurred while searching returns: " + ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Get invoice/return details by doc_no
        /// </summary>
        public M_InvoiceDetailsForReturnView GetReturnDetails(string docNo, M_InvoiceRequest request)
        {
            // Both detail lists start empty, so callers can enumerate them even after an early
            // return.
            M_InvoiceDetailsForReturnView returnView = new M_InvoiceDetailsForReturnView
            {
                VehicleDetails = new List<M_VehicleDetailForReturn>(),
                AccessoriesDetails = new List<M_AccessoryDetailForReturn>(),
                Message = "Initializing return details"
            };

            try
            {
                #region Parameters

                // A null or empty docNo is sent as DBNull.Value; the user, branch, dealer and
                // company ids come from the request unchecked.
                var dbParam = new DbParam[]
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@doc_no", !string.IsNullOrEmpty(docNo) ? docNo : (object)DBNull.Value, SqlDbType.VarChar)
                };

                #endregion

                // Call the stored procedure
                DataSet ds = Db.GetDataSet("usp_api_get_return_details", dbParam);

                // All three tables must be present. With fewer, nothing is parsed and only the
                // message changes, even if the header table alone has data.
                if (ds != null && ds.Tables.Count >= 3)
                {
                    // First table contains header information
                    DataTable dt0 = ds.Tables[0]; // Return Header
                    DataTable dt1 = ds.Tables[1]; // Vehicle Details
                    DataTable dt2 = ds.Tables[2]; // Accessories Details

                    // Parse header information from first row of first table
                    if (dt0.Rows.Count > 0)
                    {
                        // The header row's result column gates everything after it. A value of
                        // zero or below returns the procedure's message, with the header fields
                        // unset and both lists empty.
                        DataRow headerRow = dt0.Rows[0];
                        
                        // Check if result is valid
                        if (Db.ToInteger(headerRow["result"]) <= 0)
                        {
                            returnView.Message = Db.ToString(headerRow["message"]);
                            return returnView;
                        }

                        // InvoiceId, CustomerId and SalesPersonId go through Db.ToInteger, while
                        // the dates stay strings in whatever form the procedure returns.
                        returnView.InvoiceId = Db.ToInteger(headerRow["InvoiceId"]);
                       returnView.InvoiceNo = Db.ToString(headerRow["InvoiceNo"]);
                                returnView.InvoiceDate = Db.ToString(headerRow["InvoiceDate"]);
                                // The return date is read from the header row; only when that
                                // column is absent does it fall back to the server's current date.
                                returnView.ReturnDate = headerRow.Table.Columns.Contains("ReturnDate")
                                    ? Db.ToString(headerRow["ReturnDate"])
                                    : DateTime.Now.ToString("dd/MM/yyyy"); // Current date
                               returnView.VehicleDeliveryFrom = Db.ToString(headerRow["VehicleDeliveryFrom"]);
                       returnView.SalesPerson = Db.ToString(headerRow["SalesPerson"]);
                       returnView.CustomerId = Db.ToInteger(headerRow["CustomerId"]);
                       returnView.CustomerCode = Db.ToString(headerRow["CustomerCode"]);
                       returnView.CustomerType = Db.ToString(headerRow["CustomerType"]);
                       returnView.FirstName = Db.ToString(headerRow["FirstName"]);
                       returnView.Mobile = Db.ToString(headerRow["Mobile"]);
                       returnView.Email = Db.ToString(headerRow["Email"]);
                       returnView.AdharCardNo = Db.ToString(headerRow["AdharCardNo"]);
                       returnView.PanCardNo = Db.ToString(headerRow["PanCardNo"]);
                       returnView.Address1 = Db.ToString(headerRow["Address1"]);
                       returnView.City = Db.ToString(headerRow["City"]);
                       returnView.Tehsil = Db.ToString(headerRow["Tehsil"]);
                       returnView.Locality = Db.ToString(headerRow["Locality"]);
                       returnView.PinCode = Db.ToString(headerRow["PinCode"]);
                       returnView.State = Db.ToString(headerRow["State"]);
                       returnView.Country = Db.ToString(headerRow["Country"]);
                       returnView.ReturnReason = Db.ToString(headerRow["ReturnReason"]);
                       returnView.SalesPersonId = Db.ToInteger(headerRow["SalesPersonId"]);
                       returnView.Status = Db.ToString(headerRow["Status"]);
                       returnView.Remarks = Db.ToString(headerRow["Remarks"]);
                    }
                    else
                    {
                        // A missing header row stops parsing, so vehicle and accessory rows are
                        // never read without a header.
                        returnView.Message = "No return header details found";
                        return returnView;
                    }

                    // Parse vehicle details from dt1
                    foreach (DataRow row in dt1.Rows)
                    {
                        // Row-specific vehicle values use a VehicleDetail column prefix, while
                        // ModelId, MaterialId, MaterialTypeId, ColorId and the name columns are
                        // read unprefixed.
                        returnView.VehicleDetails.Add(new M_VehicleDetailForReturn
                        {
                            Srl = Db.ToInteger(row["VehicleDetailSrl"]),
                            ModelId = Db.ToInteger(row["ModelId"]),
                            MaterialId = Db.ToInteger(row["MaterialId"]),
                            MaterialTypeId = Db.ToInteger(row["MaterialTypeId"]),
                            ColorId = Db.ToInteger(row["ColorId"]),
                            ModelName = Db.ToString(row["ModelName"]),
                            VariantName = Db.ToString(row["VariantName"]),
                            ColorName = Db.ToString(row["ColorName"]),
                            ChassisNo = Db.ToString(row["ChassisNo"]),
                            EngineNo = Db.ToString(row["EngineNo"]),
                            Qty = Db.ToInteger(row["VehicleDetailQty"]),
                            MRP = Db.ToDecimal(row["VehicleDetailMRP"]),
                            Discount = Db.ToDecimal(row["VehicleDetailDiscount"]),
                            TotalAmount = Db.ToDecimal(row["VehicleDetailTotalAmount"]),
                            TaxDescription = Db.ToString(row["VehicleDetailTaxDescription"]),
                            TaxAmount = Db.ToDecimal(row["VehicleDetailTaxAmount"]),
                            GrandTotal = Db.ToDecimal(row["VehicleDetailGrandTotal"])
                        });
                    }

                    // Parse accessories details from dt2
                    foreach (DataRow row in dt2.Rows)
                    {
                        // Accessory values use an AccessoryDetail prefix in the same way.
                        // MaterialId and MaterialTypeId are unprefixed in both tables, so the
                        // procedure must keep these exact column names.
                        returnView.AccessoriesDetails.Add(new M_AccessoryDetailForReturn
                        {
                            Srl = Db.ToInteger(row["AccessoryDetailSrl"]),
                            MaterialId = Db.ToInteger(row["MaterialId"]),
                            MaterialTypeId = Db.ToInteger(row["MaterialTypeId"]),
                            Name = Db.ToString(row["AccessoryDetailName"]),
                            Qty = Db.ToInteger(row["AccessoryDetailQty"]),
                            MRP = Db.ToDecimal(row["AccessoryDetailMRP"]),
                            Discount = Db.ToDecimal(row["AccessoryDetailDiscount"]),
                            TotalAmount = Db.ToDecimal(row["AccessoryDetailTotalAmount"]),
                            TaxDescription = Db.ToString(row["AccessoryDetailTaxDescription"]),
                            TaxAmount = Db.ToDecimal(row["AccessoryDetailTaxAmount"]),
                            GrandTotal = Db.ToDecimal(row["AccessoryDetailGrandTotal"])
                        });
                    }

                    // The success message is set only after both loops finish. A column error
                    // inside either loop ends in the catch message instead, and any rows added
                    // before the error stay in the lists.
                    returnView.Message = "Return details retrieved successfully";
                }
                else
                {
                    // Reached when ds is null or has fewer than three tables.
                    returnView.Message = "No data returned from database";
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept, and the view returns with whatever fields were set
                // before the failure.
                returnView.Message = "Error occurred while retrieving return details: " + ex.Message;
            }

            return returnView;
        }

        /// <summary>
        /// Cancel vehicle return - cancels return of vehicles, accessories, and colors (usp_api_cancel_return_customer)
        /// </summary>
        public M_VehicleReturnCancelResult CancelVehicleReturn(M_VehicleReturnCancelRequest request)
        {
            // Same failure-first initialisation as SaveVehicleReturn.
            M_VehicleReturnCancelResult result = new M_VehicleReturnCancelResult
            {
                Success = false,
                Message = "Initializing vehicle return cancellation"
            };

            try
            {
                // Convert lists to comma-separated strings
                // If no vehicles/accessories/colors selected, pass NULL so SP knows to skip that return type
                string selectedVehicleIds = (request.SelectedVehicleIds != null && request.SelectedVehicleIds.Count > 0) 
                    ? string.Join(",", request.SelectedVehicleIds) 
                    : null;
                
                // The id lists follow the same null-or-joined rule as in SaveVehicleReturn and
                // select which parts of the return to cancel.
                string selectedAccessoryIds = (request.SelectedAccessoryIds != null && request.SelectedAccessoryIds.Count > 0) 
                    ? string.Join(",", request.SelectedAccessoryIds) 
                    : null;
                
                string selectedColorIds = (request.SelectedColorIds != null && request.SelectedColorIds.Count > 0) 
                    ? string.Join(",", request.SelectedColorIds) 
                    : null;

                #region Parameters

                // Unlike the save call, this identifies the return by DocNo and adds a constant
                // @action of CANCEL; no invoice, customer or reason ids are sent.
                var dbParam = new DbParam[]
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@doc_no", request.DocNo, SqlDbType.VarChar),
                    new DbParam("@selected_vehicle_ids", selectedVehicleIds ?? (object)DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@selected_accessory_ids", selectedAccessoryIds ?? (object)DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@selected_color_ids", selectedColorIds ?? (object)DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@action", "CANCEL", SqlDbType.VarChar)
                };

                #endregion

                // Call the stored procedure
                DataSet ds = Db.GetDataSet("usp_api_cancel_return_customer", dbParam);

                // Only result and message are read; the cancel result carries no document number
                // or return id.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds.Tables[0].Rows[0];
                    // A result above zero means success, the same rule as the save.
                    result.Success = Db.ToInteger(row["result"]) > 0;
                    result.Message = Db.ToString(row["message"]);
                }
                else
                {
                    result.Message = "No response from database";
                }
            }
            catch (Exception ex)
            {
                result.Message = "Error occurred while cancelling vehicle return: " + ex.Message;
            }

            return result;
        }

        #region Reports
        /// <summary>
        /// Returns one page of warranty coupon rows and a total row count as a tuple, for a paged
        /// table driven by model.Start and model.Length.
        /// </summary>
        public (IList<WarrantyCouponReport>, int) GetWarrantyCouponReportList(RequestModel model)
        {
            List<WarrantyCouponReport> lstRecords = new List<WarrantyCouponReport>();
            int totalRecords = 0;
            // The role code is resolved for the id returned by Common.Common.Session_UserId(), not
            // from model. That same id is sent again as @LoginUserId.
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // Filters.ZoneId is sent as @RegionId and Filters.AreaOfficeId as @AreaId. The page
            // number turns an offset into a 1-based page: Start 20 with Length 10 gives 20 / 10 +
            // 1 = 3, and Start 25 also gives 3 because integer division rounds down. Length must
            // be nonzero; zero makes the division throw DivideByZeroException.
            var dbParams = new List<DbParam>()
            {
                new DbParam("@FromDate", model.Filters.StartDate, SqlDbType.Date),
                new DbParam("@ToDate", model.Filters.EndDate, SqlDbType.Date),
                new DbParam("@DealerId", model.Filters.DealerId, SqlDbType.Int),
                new DbParam("@StateId", model.Filters.StateId, SqlDbType.Int),
                new DbParam("@RegionId", model.Filters.ZoneId, SqlDbType.Int),
                new DbParam("@AreaId", model.Filters.AreaOfficeId, SqlDbType.Int),
                new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
                new DbParam("@LoginRole", roleCode, SqlDbType.NVarChar),
                new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int),
                new DbParam("@PageSize", model.Length, SqlDbType.Int),
                new DbParam("@Search", model.SearchText, SqlDbType.NVarChar),
                new DbParam("@BranchId", model.Filters.BranchId, SqlDbType.Int),
                new DbParam("@FinancialYearId", model.Filters.FinancialYearId, SqlDbType.Int),
                new DbParam("@ModelId", model.Filters.ModelId, SqlDbType.Int),
                new DbParam("@VariantId", model.Filters.VariantId, SqlDbType.Int)
            };

            // No try/catch surrounds the call, so database errors propagate to the caller.
            DataSet ds = Db.GetDataSet("usp_GetWarrantyCouponReport0", dbParams.ToArray());

            // The ?. operator makes a null DataSet compare as false, leaving an empty list and a
            // total of zero.
            if (ds?.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Each row is mapped through FillWarrantyCouponReport in table order.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        lstRecords.Add(FillWarrantyCouponReport(row));
                    }
                }

               
                // The total is taken from the TotalRecords column of the second table only when
                // that table has at least one row and the column. Convert.ToInt32 throws if that
                // value is DBNull.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0 && ds.Tables[1].Columns.Contains("TotalRecords"))
                {
                    totalRecords = Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"]);
                }
                else
                {
                    // Otherwise the total falls back to the number of rows on this page.
                    totalRecords = ds.Tables[0].Rows.Count;
                }
            }

            return (lstRecords, totalRecords);
        }
        /// <summary>
        /// Maps one report row by column name. Every column except TotalRecords must be present;
        /// TotalRecords defaults to 0 when the table lacks it.
        /// </summary>
        private WarrantyCouponReport FillWarrantyCouponReport(DataRow row)
        {
            // Ids go through Db.ToInt and RowNum through Db.ToLong, while dates and flags such as
            // IsUsed go through Db.ToString, so they reach the model as text.
            return new WarrantyCouponReport
            {
                WarrantyCouponId = Db.ToInt(row["WarrantyCouponId"]),
                CouponNo = Db.ToString(row["CouponNo"]),
                IssueDate = Db.ToString(row["IssueDate"]),
                ChassisNo = Db.ToString(row["ChassisNo"]),
                VehicleNo = Db.ToString(row["VehicleNo"]),
                CustomerName = Db.ToString(row["CustomerName"]),
                MobileNo = Db.ToString(row["MobileNo"]),
                Address1 = Db.ToString(row["Address1"]),
                Pincode = Db.ToString(row["Pincode"]),
                City = Db.ToString(row["City"]),
                ModelName = Db.ToString(row["ModelName"]),
                VariantName = Db.ToString(row["VariantName"]),
                VehicleColor = Db.ToString(row["VehicleColor"]),
                WarrantyStartDate = Db.ToString(row["WarrantyStartDate"]),
                WarrantyEndDate = Db.ToString(row["WarrantyEndDate"]),
                WarrantyType = Db.ToString(row["WarrantyType"]),
                WarrantyCoverage = Db.ToString(row["WarrantyCoverage"]),
                ServiceNetwork = Db.ToString(row["ServiceNetwork"]),
                IsUsed = Db.ToString(row["IsUsed"]),
                WarrantyPeriodMonths = Db.ToInt(row["WarrantyPeriodMonths"]),
                Remarks = Db.ToString(row["Remarks"]),
                RowNum = Db.ToLong(row["RowNum"]),
                TotalRecords = row.Table.Columns.Contains("TotalRecords") ? Db.ToInt(row["TotalRecords"]) : 0

            };
        }


        /// <summary>
        /// Uses the same paging, role lookup and parameter mapping as the warranty coupon report,
        /// but runs a different procedure and maps rows with FillVehicleInTransitReport.
        /// </summary>
        public (IList<VehicleInTransitReport>, int) GetVehicleInTransitReportList(RequestModel model)
        {
            List<VehicleInTransitReport> lstRecords = new List<VehicleInTransitReport>();
            int totalRecords = 0;
            // As in the warranty report, both the role lookup and @LoginUserId use the id from
            // Common.Common.Session_UserId() rather than from model.
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // The parameters match the warranty report's list, including the ZoneId-to-@RegionId
            // mapping and the Start / Length + 1 page number, so a zero Length throws here too.
            var dbParams = new List<DbParam>()
            {
                new DbParam("@FromDate", model.Filters.StartDate, SqlDbType.Date),
                new DbParam("@ToDate", model.Filters.EndDate, SqlDbType.Date),
                new DbParam("@DealerId", model.Filters.DealerId, SqlDbType.Int),
                new DbParam("@StateId", model.Filters.StateId, SqlDbType.Int),
                new DbParam("@RegionId", model.Filters.ZoneId, SqlDbType.Int),
                new DbParam("@AreaId", model.Filters.AreaOfficeId, SqlDbType.Int),
                new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
                new DbParam("@LoginRole", roleCode, SqlDbType.NVarChar),
                new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int),
                new DbParam("@PageSize", model.Length, SqlDbType.Int),
                new DbParam("@Search", model.SearchText, SqlDbType.NVarChar),
                new DbParam("@BranchId", model.Filters.BranchId, SqlDbType.Int),
                new DbParam("@FinancialYearId", model.Filters.FinancialYearId, SqlDbType.Int),
                new DbParam("@ModelId", model.Filters.ModelId, SqlDbType.Int),
                new DbParam("@VariantId", model.Filters.VariantId, SqlDbType.Int)
            };

            DataSet ds = Db.GetDataSet("usp_GetInTransitPurchaseOrderReport0", dbParams.ToArray());

            // A null DataSet or one with no tables returns an empty list with a total of zero.
            if (ds?.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        lstRecords.Add(FillVehicleInTransitReport(row));
                    }
                }

               
                // The total-count rules match the warranty report: use TotalRecords from the
                // second table when present, otherwise the first table's row count.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0 && ds.Tables[1].Columns.Contains("TotalRecords"))
                {
                    totalRecords = Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"]);
                }
                else
                {
                    totalRecords = ds.Tables[0].Rows.Count;
                }
            }

            return (lstRecords, totalRecords);
        }


        /// <summary>
        /// Maps one in-transit purchase order row; Amount is kept as a string, while Quantity and
        /// PurchaseOrderTractorId are converted with Db.ToInt.
        /// </summary>
        private VehicleInTransitReport FillVehicleInTransitReport(DataRow row)
        {
            // Each item's TotalRecords is read only when the first table carries that column and
            // is otherwise 0. It is set separately from the total that
            // GetVehicleInTransitReportList returns.
            return new VehicleInTransitReport
            {
                PurchaseOrderTractorId = Db.ToInt(row["PurchaseOrderTractorId"]),
                Amount = Db.ToString(row["Amount"]),
                OrderDate = Db.ToString(row["OrderDate"]),
                ModelCode = Db.ToString(row["ModelCode"]),
                VariantName = Db.ToString(row["VariantName"]),
                VariantDescription = Db.ToString(row["VariantDescription"]),
                ModelName = Db.ToString(row["ModelName"]),
                ModelShortName = Db.ToString(row["ModelShortName"]),
                Quantity = Db.ToInt(row["Quantity"]),
                Color = Db.ToString(row["Color"]),
                PartyName = Db.ToString(row["PartyName"]),
                BankName = Db.ToString(row["BankName"]),
                PaymentMode = Db.ToString(row["PaymentMode"]),
                BillTo = Db.ToString(row["BillTo"]),
                ShipTo = Db.ToString(row["ShipTo"]),
                DispatchDate = Db.ToString(row["DispatchDate"]),
                StatusName = Db.ToString(row["StatusName"]),
                DealerName = Db.ToString(row["DealerName"]),
                BranchName = Db.ToString(row["BranchName"]),
                DocNo = Db.ToString(row["DocNo"]),
                Remark = Db.ToString(row["Remark"]),
                RowNum = Db.ToLong(row["RowNum"]),
                TotalRecords = row.Table.Columns.Contains("TotalRecords") ? Db.ToInt(row["TotalRecords"]) : 0

            };
        }
        #endregion

    }
}
