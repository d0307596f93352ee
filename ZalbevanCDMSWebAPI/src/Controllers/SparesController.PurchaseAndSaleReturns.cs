/*
 * Web API endpoints for spare-part lapse orders, received-stock lookup, purchase returns, invoice
 * search and sale returns. Each action follows the same path: it checks the request's ids and
 * optional dates, rewrites any date string in place from DD_MM_YYYY into a database format, then
 * calls the shared _SparesService. A non-empty list or non-null object is serialized to JSON in
 * Response.Text with a success Type. Otherwise the service's ResultCode is mapped to a failure
 * message. Exceptions are written to the class's log and reported as a generic error, so every
 * action returns a Response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using log4net;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Spares;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Spares;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SparesController : ApiController
    {
        /// <summary>
        /// Lists lapse orders for a company, dealer, user and branch, optionally for one order
        /// date. The service returns no result code here, so a null list and an empty list both
        /// produce "No Orders Found." and cannot be told apart.
        /// </summary>
        [HttpPost]
        [Route("GetLapseOrders")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public Response GetLapseOrders(M_Get_LapseOrder req)
        {
            // Text is set to an empty string up front, so every failure path sends "" rather than
            // null in Text; only the success path overwrites it.
            Response response = new Response();
            response.Text = "";
            try
            {
                // All four ids must be positive. OrderDate may be null or empty, but a non-empty
                // value must pass IsValidDate for DD_MM_YYYY. Otherwise the service is never
                // called and the caller gets InvalidInput.
                if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.UserId > 0 && req.BranchId > 0
                    && (string.IsNullOrEmpty(req.OrderDate) || Common.Common.IsValidDate(req.OrderDate, Common.Common.DD_MM_YYYY)))
                {
                    // The date is converted only after validation has passed, and the request
                    // object itself is changed. An empty string becomes null, so the service only
                    // ever sees null or a FullDateDB-formatted value.
                    if (!string.IsNullOrEmpty(req.OrderDate)) req.OrderDate = Common.Common.FormatDate(req.OrderDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB); else req.OrderDate = null;
                    List<M_LapseOrder> res = _SparesService.GetLapseOrders(req);
                    if (res != null && res.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // A new serializer is built per call. MaxJsonLength is raised to
                        // int.MaxValue so that large result lists are not rejected by the
                        // serializer's default length limit.
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = int.MaxValue;
                        response.Text = serializer.Serialize(res);
                    }
                    else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Orders Found.");
                }
                else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                // Any exception, including one from FormatDate or serialization, gives
                // ResponseCode.Error instead of Fail. That separates server faults from bad input.
                // The exception goes only to the log; the client sees the generic ErrorOccured
                // text.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetLapseOrders", ex);
            }
            // The outcome is carried in Type, not in the HTTP status, so callers must inspect Type
            // on every reply.
            return response;
        }

        /// <summary>
        /// Searches received spares. Besides the four positive ids, at least one of InvoiceNo or
        /// Supplier must be non-empty; either alone is enough.
        /// </summary>
        [HttpPost]
        [Route("SearchSparesReceived")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public Response SearchSparesReceived(M_Get_Spare_Received_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && (!string.IsNullOrEmpty(req.InvoiceNo) || !string.IsNullOrEmpty(req.Supplier)))
                {
                    // ResultCode starts at 0 and is passed by ref for the service to set. If the
                    // service leaves it at 0 and finds nothing, the chain below falls through to
                    // "No Record Found".
                    int ResultCode = 0;
                    List<M_Spare_Received> m = _SparesService.SearchSparesReceived(req, ref ResultCode);
                    // A non-empty list wins regardless of ResultCode. Only when the list is null
                    // or empty are the codes checked: -99 maps to ErrorOccured, -1 to InvalidUser
                    // and -2 to the missing-criteria message. Any other code means no data.
                    if (m != null && m.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = int.MaxValue;
                        response.Text = serializer.Serialize(m);
                    }
                    else if (ResultCode == -99) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (ResultCode == -1) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else if (ResultCode == -2) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Enter Invoice No. (or) Supplier");
                    else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                }
                else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SearchSparesReceived", ex);
            }
            return response;
        }

        /// <summary>
        /// Saves a purchase return against a GRN. Header ids, ReturnType, GRNId, TotalItems and
        /// TotalQty must all be positive. Items must be non-null, and no item may have a zero
        /// GRNItemId, MaterialId or Qty. For example, an item with GRNItemId 5, MaterialId 9 and
        /// Qty 0 makes the whole request InvalidInput.
        /// </summary>
        [HttpPost]
        [Route("SavePurchaseReturn")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public Response SavePurchaseReturn(M_Purchase_Return_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Per-item fields are rejected only when they equal zero. The header totals are
                // tested for being positive but are not compared with Items here, so count and
                // quantity consistency is left to the service, whose -4 code reports it.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && req.ReturnType > 0 && req.GRNId > 0 && req.TotalItems > 0 && req.TotalQty > 0
                    && (string.IsNullOrEmpty(req.ReturnDate) || Common.Common.IsValidDate(req.ReturnDate, Common.Common.DD_MM_YYYY))
                    && req.Items != null && !req.Items.Any(ri => ri.GRNItemId == 0 || ri.MaterialId == 0 || ri.Qty == 0))
                {
                    // ReturnDate is optional. When present it is rewritten to FullDateDB, the same
                    // format GetLapseOrders uses, and an empty value is passed on as null.
                    if (!string.IsNullOrEmpty(req.ReturnDate)) req.ReturnDate = Common.Common.FormatDate(req.ReturnDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB); else req.ReturnDate = null;
                    int ResultCode = 0;
                    // The service returns a single response object. Success depends only on it
                    // being non-null, not on ResultCode.
                    M_Purchase_Return_Response m = _SparesService.SavePurchaseReturn(req, ref ResultCode);
                    // When the object is null, codes -99 and -1 through -7 each map to their own
                    // message. These meanings belong to purchase returns only. Any other value,
                    // including an untouched 0, ends in "Some issue occured".
                    if (m != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = int.MaxValue;
                        response.Text = serializer.Serialize(m);
                    }
                    else if (ResultCode == -99) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (ResultCode == -1) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else if (ResultCode == -2) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid GRN for Purchase Return");
                    else if (ResultCode == -3) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Purchase Return Type");
                    else if (ResultCode == -4) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Return Item Count/Quantity");
                    else if (ResultCode == -5) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some Item(s) are Invalid");
                    else if (ResultCode == -6) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some Item(s) are less in quantity (or) not available in stock");
                    else if (ResultCode == -7) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some Item(s) Return Quantity exceeds the Invoice Quantity");
                    else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                }
                else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SavePurchaseReturn", ex);
            }
            return response;
        }

        /// <summary>
        /// Lists purchase returns, optionally within a date range. Either both dates are empty, or
        /// the second branch must accept both. With one date filled and the other empty, the
        /// request passes only if IsValidDate accepts the empty one. The order of FromDate and
        /// ToDate is not checked here.
        /// </summary>
        [HttpPost]
        [Route("PurchaseReturns")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public Response PurchaseReturns(M_Get_Purchase_Return_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && ((string.IsNullOrEmpty(req.FromDate) && string.IsNullOrEmpty(req.ToDate))
                    || (Common.Common.IsValidDate(req.FromDate, Common.Common.DD_MM_YYYY) && Common.Common.IsValidDate(req.ToDate, Common.Common.DD_MM_YYYY))))
                {
                    // The range dates use DBDate, unlike the FullDateDB used by the save actions.
                    // Each bound is converted or nulled separately, so the service can receive one
                    // null bound.
                    if (!string.IsNullOrEmpty(req.FromDate)) req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.DD_MM_YYYY, Common.Common.DBDate); else req.FromDate = null;
                    if (!string.IsNullOrEmpty(req.ToDate)) req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.DD_MM_YYYY, Common.Common.DBDate); else req.ToDate = null;
                    int ResultCode = 0;
                    // As with the other list actions, a non-empty list takes priority. After that,
                    // -99 and -1 are the only codes given specific messages.
                    List<M_Purchase_Return_Tran> m = _SparesService.PurchaseReturns(req, ref ResultCode);
                    if (m != null && m.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = int.MaxValue;
                        response.Text = serializer.Serialize(m);
                    }
                    else if (ResultCode == -99) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (ResultCode == -1) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                }
                else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in PurchaseReturns", ex);
            }
            return response;
        }

        /// <summary>
        /// Searches sale invoices of a positive InvoiceType by a SearchBy key and a SearchStr
        /// value, both required. The keys "id" and "jd" are matched case-insensitively and require
        /// SearchStr to be a valid DD_MM_YYYY date. Any other key accepts any non-empty SearchStr
        /// and leaves the service to judge it, returning -2 for bad criteria.
        /// </summary>
        [HttpPost]
        [Route("SearchInvoices")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public Response SearchInvoices(M_Search_Spare_Invoice_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.InvoiceType > 0
                    && !string.IsNullOrEmpty(req.SearchBy) && !string.IsNullOrEmpty(req.SearchStr)
                    && ((req.SearchBy.ToLower() != "id" && req.SearchBy.ToLower() != "jd") || ((req.SearchBy.ToLower() == "id" || req.SearchBy.ToLower() == "jd") && Common.Common.IsValidDate(req.SearchStr, Common.Common.DD_MM_YYYY))))
                {
                    // Only the date keys are rewritten, to FullDateDB. For example, SearchBy "JD"
                    // with a valid date string is converted, while SearchBy "no" passes SearchStr
                    // unchanged.
                    if ((req.SearchBy.ToLower() == "id" || req.SearchBy.ToLower() == "jd")) req.SearchStr = Common.Common.FormatDate(req.SearchStr, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);

                    int ResultCode = 0;
                    // Success requires a non-empty list. The -2 code gets its own "Invalid Search
                    // Criteria" text, separate from "No Record Found".
                    List<M_Spare_Invoiced> m = _SparesService.SearchInvoices(req, ref ResultCode);
                    if (m != null && m.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = int.MaxValue;
                        response.Text = serializer.Serialize(m);
                    }
                    else if (ResultCode == -99) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (ResultCode == -1) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else if (ResultCode == -2) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Search Criteria");
                    else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                }
                else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SearchInvoices", ex);
            }
            return response;
        }

        /// <summary>
        /// Saves a sale return against a sales invoice. Its validation mirrors SavePurchaseReturn,
        /// but it uses InvoiceId and each item's InvoiceItemId in place of the GRN fields.
        /// </summary>
        [HttpPost]
        [Route("SaveSaleReturn")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public Response SaveSaleReturn(M_Sale_Return_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && req.ReturnType > 0 && req.InvoiceId > 0 && req.TotalItems > 0 && req.TotalQty > 0
                    && (string.IsNullOrEmpty(req.ReturnDate) || Common.Common.IsValidDate(req.ReturnDate, Common.Common.DD_MM_YYYY))
                    && req.Items != null && !req.Items.Any(ri => ri.InvoiceItemId == 0 || ri.MaterialId == 0 || ri.Qty == 0))
                {
                    // The optional ReturnDate is handled exactly as in SavePurchaseReturn:
                    // FullDateDB when present, null when empty.
                    if (!string.IsNullOrEmpty(req.ReturnDate)) req.ReturnDate = Common.Common.FormatDate(req.ReturnDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB); else req.ReturnDate = null;
                    int ResultCode = 0;
                    // Success is a non-null object. The failure codes do not line up with purchase
                    // returns: here -2 is the return type, -3 the invoice, -4 item or quantity and
                    // -5 quantity over the invoice. The two mappings must not be merged.
                    M_Sale_Return_Response m = _SparesService.SaveSaleReturn(req, ref ResultCode);
                    if (m != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = int.MaxValue;
                        response.Text = serializer.Serialize(m);
                    }
                    else if (ResultCode == -99) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (ResultCode == -1) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else if (ResultCode == -2) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Return Type");
                    else if (ResultCode == -3) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Invoice");
                    else if (ResultCode == -4) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Return Item/Quantity");
                    else if (ResultCode == -5) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some Item(s) Return Quantity exceeds the Invoice Quantity");
                    else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                }
                else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveSaleReturn", ex);
            }
            return response;
        }

        /// <summary>
        /// Lists sale returns. It uses the same date-range rule, DBDate conversion and result-code
        /// mapping as PurchaseReturns, differing only in the request type and service call.
        /// </summary>
        [HttpPost]
        [Route("SaleReturns")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public Response SaleReturns(M_Get_Sale_Return_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && ((string.IsNullOrEmpty(req.FromDate) && string.IsNullOrEmpty(req.ToDate))
                    || (Common.Common.IsValidDate(req.FromDate, Common.Common.DD_MM_YYYY) && Common.Common.IsValidDate(req.ToDate, Common.Common.DD_MM_YYYY))))
                {
                    // Each bound is converted independently, so an empty FromDate or ToDate
                    // reaches the service as null.
                    if (!string.IsNullOrEmpty(req.FromDate)) req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.DD_MM_YYYY, Common.Common.DBDate); else req.FromDate = null;
                    if (!string.IsNullOrEmpty(req.ToDate)) req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.DD_MM_YYYY, Common.Common.DBDate); else req.ToDate = null;
                    int ResultCode = 0;
                    // A null or empty list with ResultCode 0 reports "No Record Found", the same
                    // as an explicit no-data result.
                    List<M_Sale_Return_Tran> m = _SparesService.SaleReturns(req, ref ResultCode);
                    if (m != null && m.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = int.MaxValue;
                        response.Text = serializer.Serialize(m);
                    }
                    else if (ResultCode == -99) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (ResultCode == -1) response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                }
                else response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaleReturns", ex);
            }
            return response;
        }
    }
}
