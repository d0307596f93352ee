/*
 * Calls one stored procedure to fetch tracking data for a spare-parts order and maps its result
 * sets into a single response object. The first table's first row carries a result code and the
 * order's header totals. The code is written back through the ref parameter. When it is positive,
 * the later tables fill the confirmed, not-confirmed, invoice and dispatch lists. Invoice and
 * dispatch rows each pull their part lines from a companion table, matched on invoice number.
 */
namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    using System;
    using System.Data;
    using System.Linq;
    using Zalbevan.CDMS.BusinessModel.Base;
    using Zalbevan.CDMS.BusinessModel.Master;
    using Zalbevan.CDMS.BusinessModel.Spares;
    using Zalbevan.CDMS.BusinessModel.User;
    using Zalbevan.CDMS.Common;
    using Zalbevan.CDMS.Repository.Contracts.Spares;
    public partial class SparesRepository : ISparesRepository
    {
        #region Order Track
        /// <summary>
        /// Returns null unless the procedure returns a first row whose result is above zero. Output
        /// is assigned only when that first row exists. If the call returns no tables or no rows,
        /// output keeps whatever value the caller passed in, so callers should set it before
        /// calling.
        /// </summary>
        public M_Order_Track_Response FM_OrderTrack(M_Order_Track_Request request, ref int output)
        {
            // Stays null for every path except a positive result code.
            M_Order_Track_Response response = null;

            // Each identifier from the request is sent as an Int parameter named after the
            // procedure's argument.
            DbParam[] dbParameters = new DbParam[5];
            dbParameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParameters[4] = new DbParam("@order_id", request.OrderId, SqlDbType.Int);
            DataSet dataSet = Db.GetDataSet("usp_api_spare_order_track_fm", dbParameters);


            // A null DataSet, no tables, or an empty first table skips all mapping, so the method
            // returns null and leaves output untouched.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                DataRow dataRow = dataSet.Tables[0].Rows[0];
                // The result column is the status signal for the whole call. Db.ToInteger turns it
                // into the code that decides whether anything else is read.
                output = Db.ToInteger(dataRow["result"]);
                // A result of 0 or -1 still reaches the caller through output, but the response
                // stays null and no further tables are read.
                if (output > 0)
                {
                    response = new M_Order_Track_Response();
                    response.OrderId = Db.ToInteger(dataRow["order_id"]);
                    response.OrderNo = Db.ToString(dataRow["order_no"]);
                    response.OrderDate = Db.ToString(dataRow["order_date"]);
                    response.OrderStatus = Db.ToString(dataRow["order_status"]);
                    response.SAPOrderNo = Db.ToString(dataRow["sap_order_no"]);
                    response.TotalQty = Db.ToInteger(dataRow["total_qty"]);
                    // The TotalItems property is filled from the total_lines column, so the
                    // property and column names differ here.
                    response.TotalItems = Db.ToInteger(dataRow["total_lines"]);
                    response.ConfirmItems = Db.ToInteger(dataRow["confirm_items"]);
                    response.NotConfirmItems = Db.ToInteger(dataRow["not_confirm_items"]);
                    response.NotConfirmQty = Db.ToInteger(dataRow["not_confirm_qty"]);
                    response.InvoiceItems = Db.ToInteger(dataRow["invoice_items"]);
                    response.InvoiceQty = Db.ToInteger(dataRow["invoice_qty"]);
                    response.DispatchItems = Db.ToInteger(dataRow["dispatch_items"]);
                    response.DispatchQty = Db.ToInteger(dataRow["dispatch_qty"]);
                    response.ConfirmQty = Db.ToInteger(dataRow["confirm_qty"]);

                    // Tables are read by position: 1 holds confirmed parts, 2 not-confirmed parts,
                    // 3 invoice headers, 4 invoice lines, 5 dispatch headers and 6 dispatch lines.
                    // Each list is filled only when its table exists and has rows.
                    if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow sqlRow in dataSet.Tables[1].Rows)
                        {
                            M_Confirm_Item confirmItem = new M_Confirm_Item();
                            confirmItem.PartNo = Db.ToString(sqlRow["part_no"]);
                            confirmItem.PartDescription = Db.ToString(sqlRow["part_desc"]);
                            confirmItem.Qty = Db.ToInteger(sqlRow["qty"]);

                            response.ConfirmList.Add(confirmItem);
                        }
                    }
                    if (dataSet.Tables.Count > 2 && dataSet.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow sqlRow in dataSet.Tables[2].Rows)
                        {
                            M_Not_Confirm_Item notConfirmItem = new M_Not_Confirm_Item();
                            notConfirmItem.PartNo = Db.ToString(sqlRow["part_no"]);
                            notConfirmItem.PartDescription = Db.ToString(sqlRow["part_desc"]);
                            notConfirmItem.Qty = Db.ToInteger(sqlRow["qty"]);
                            // Not-confirmed rows differ from confirmed rows only by the extra
                            // reason column.
                            notConfirmItem.Reason = Db.ToString(sqlRow["reason"]);

                            response.NotConfirmList.Add(notConfirmItem);
                        }
                    }
                    if (dataSet.Tables.Count > 3 && dataSet.Tables[3].Rows.Count > 0)
                    {
                        foreach (DataRow sqlRow in dataSet.Tables[3].Rows)
                        {
                            M_Invoice_Item invoiceItem = new M_Invoice_Item();
                            invoiceItem.InvoiceNo = Db.ToString(sqlRow["invoice_no"]);
                            invoiceItem.InvoiceDate = Db.ToString(sqlRow["invoice_date"]);
                            invoiceItem.Items = Db.ToInteger(sqlRow["items"]);
                            invoiceItem.Qty = Db.ToInteger(sqlRow["qty"]);

                            // The invoice number is placed inside a quoted DataTable filter, so
                            // any single quote is doubled. For example, AB'1 becomes the filter
                            // invoice_no = 'AB''1'. A null invoice number is matched as an empty
                            // string.
                            DataRow[] dataRows = dataSet.Tables[4].Select("invoice_no = '" + (invoiceItem.InvoiceNo ?? string.Empty).Replace("'", "''") + "'");
                            // Select returns an empty array when nothing matches. In that case the
                            // invoice keeps an empty ItemList but is still added below.
                            if (dataRows != null && dataRows.Any())
                            {
                                foreach (DataRow row in dataRows)
                                {
                                    M_Confirm_Item sqlRecord = new M_Confirm_Item();
                                    sqlRecord.PartNo = Db.ToString(row["part_no"]);
                                    sqlRecord.PartDescription = Db.ToString(row["part_desc"]);
                                    sqlRecord.Qty = Db.ToInteger(row["qty"]);

                                    // Invoice line rows reuse the confirmed-item model, carrying
                                    // only part number, description and quantity.
                                    invoiceItem.ItemList.Add(sqlRecord);
                                }
                            }
                            
                            response.InvoiceList.Add(invoiceItem);
                        }
                    }
                    // Dispatch headers start at index 5 because index 4 is taken by the invoice
                    // lines.
                    if (dataSet.Tables.Count > 5 && dataSet.Tables[5].Rows.Count > 0)
                    {
                        foreach (DataRow sqlRow in dataSet.Tables[5].Rows)
                        {
                            M_Dispatch_Item dispatch = new M_Dispatch_Item();
                            dispatch.DeliveryNo = Db.ToString(sqlRow["delivery_no"]);
                            dispatch.DeliveryDate = Db.ToString(sqlRow["delivery_date"]);
                            dispatch.InvoiceNo = Db.ToString(sqlRow["invoice_no"]);
                            dispatch.InvoiceDate = Db.ToString(sqlRow["invoice_date"]);
                            // DispatchDate is read from the dispatched_date column.
                            dispatch.DispatchDate = Db.ToString(sqlRow["dispatched_date"]);
                            dispatch.Transporter = Db.ToString(sqlRow["transporter_name"]);
                            dispatch.LRNo = Db.ToString(sqlRow["lr_no"]);
                            dispatch.LRDate = Db.ToString(sqlRow["lr_date"]);
                            dispatch.Items = Db.ToInteger(sqlRow["items"]);
                            dispatch.Qty = Db.ToInteger(sqlRow["qty"]);

                            // Dispatch lines are matched on invoice number, not delivery number.
                            // Two dispatch rows with the same invoice number therefore receive the
                            // same set of part lines. The filter uses the same quote doubling as
                            // the invoice lookup.
                            DataRow[] dataRows = dataSet.Tables[6].Select("invoice_no = '" + (dispatch.InvoiceNo ?? string.Empty).Replace("'", "''") + "'");
                            if (dataRows != null && dataRows.Any())
                            {
                                foreach (DataRow row in dataRows)
                                {
                                    M_Confirm_Item sqlRecord = new M_Confirm_Item();
                                    sqlRecord.PartNo = Db.ToString(row["part_no"]);
                                    sqlRecord.PartDescription = Db.ToString(row["part_desc"]);
                                    sqlRecord.Qty = Db.ToInteger(row["qty"]);

                                    dispatch.ItemList.Add(sqlRecord);
                                }
                            }

                            // Each dispatch is added whether or not any part lines matched.
                            response.DispatchList.Add(dispatch);
                        }
                    }
                }
            }

            // The caller gets either null or a response with its header totals filled and any
            // lists that had rows.
            return response;
        }

        #endregion Order Track
    }
}
