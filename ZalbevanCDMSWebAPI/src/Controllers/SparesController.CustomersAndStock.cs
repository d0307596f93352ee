/*
 * Exposes POST endpoints for deleting spare orders, reading part stock, searching and saving
 * customers, searching jobcards, quick stock lookups, order tracking, stock transfers and order
 * PDF links. Each action runs the same path: it rejects a null body or any non-positive user,
 * branch, dealer or company id along with its own required fields, passes the request to the
 * shared _SparesService field (or to GetOrderPDFUrl), then maps the returned data or integer
 * status onto a Response. Success puts the shared success value in Type and a number, a JSON
 * string or a URL in Text, while failures put a formatted code and message into Type. Exceptions
 * from each action body are caught, logged through the shared log field and turned into an error
 * response instead of reaching the caller. Dates arrive as day-month-year strings and are
 * rewritten in place to the database pattern before the service sees them.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Spares;
using log4net;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SparesController : ApiController
    {
        /// <summary>
        /// Deletes one spare order through the service. The integer it returns decides the outcome,
        /// and on success the text the service writes into msg becomes the response text.
        /// </summary>
        [HttpPost, Route("DeleteSpareOrder")]
        [ResponseType(typeof(Response))]
        public Response DeleteSpareOrder(M_Delete_Spare_Order req)
        {
            // Text starts as an empty string rather than null, and only the success branches
            // overwrite it, so every failure response carries an empty Text with the reason in
            // Type.
            var response = new Response() { Text = "" };

            try
            {
                // All five ids must be positive. A zero or negative id, or a null body, skips the
                // service call entirely and produces the invalid-input response.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.SpareOrderId > 0)
                {
                    string msg = string.Empty;
                    // msg is passed by ref so the service can return its own success text
                    // alongside the numeric status in one call.
                    var result = _SparesService.DeleteSpareOrder(req, ref msg);
                    // Any positive value counts as success. The negative codes map to fixed
                    // messages: -99 a general error, -1 an invalid user, -2 an order that cannot
                    // be deleted. Any other value, including 0, falls through to the generic
                    // message; for example, a result of -5 gives "Some issue occured".
                    if (result > 0)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = msg;
                    }
                    else if (result == -99)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (result == -1)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else if (result == -2)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Spare Order to delete.");
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (System.Exception ex)
            {
                // Using ResponseCode.Error here, rather than the ResponseCode.Fail used on the
                // validation and status branches, lets a caller tell a thrown exception apart from
                // a rejected request.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // The exception goes to the log under the action name, while the client receives
                // only the generic error message.
                log.Error("Error in DeleteSpareOrder", ex);
            }
            return response;
        }

        /// <summary>
        /// Reads the stock figure for one part. Unlike DeleteSpareOrder, the service returns the
        /// data value itself and reports its status through the ref result.
        /// </summary>
        [HttpPost, Route("GetPartStock")]
        [ResponseType(typeof(Response))]
        public Response GetPartStock(M_GetPartStock req)
        {
            var response = new Response() { Text = "" };

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.PartId > 0)
                {
                    // result starts at 0, so if the service leaves it unchanged the response falls
                    // to the generic failure message even when a stock value was returned.
                    int result = 0;

                    var stock = _SparesService.GetPartStock(req, ref result);
                    // Success is judged by result and not by the stock value, so a stock of 0 with
                    // a positive result is still a success and is sent as the text "0".
                    if (result > 0)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // The stock is sent through ToString, so the client receives a plain value
                        // in Text rather than JSON.
                        response.Text = stock.ToString();
                    }
                    else if (result == -99)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (result == -1)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else if (result == -2)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Spare Part.");
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (System.Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetPartStock", ex);
            }
            return response;
        }

        /// <summary>
        /// Finds customers that match the search text and returns them as a JSON array in Text.
        /// </summary>
        [HttpPost, Route("SearchCustomer")]
        [ResponseType(typeof(Response))]
        public Response SearchCustomer(M_Search_Spare_Customer req)
        {
            var response = new Response() { Text = "" };

            try
            {
                // Search must be non-empty in addition to the shared id checks; an empty string is
                // treated the same as null.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && !string.IsNullOrEmpty(req.Search))
                {
                    int result = 0;

                    var customer = _SparesService.SearchCustomer(req, ref result);
                    // A non-empty list is checked before result, so any returned customers mean
                    // success whatever the status. A null or empty list then uses result to pick
                    // the message, and a result of 0 tells the user that no customer was found and
                    // a new one should be added.
                    if (customer != null && customer.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // A new serializer is created with MaxJsonLength raised to Int32.MaxValue
                        // because JavaScriptSerializer otherwise throws once its output exceeds
                        // its default length limit, which a large list could reach.
                        JavaScriptSerializer stringify = new JavaScriptSerializer();
                        stringify.MaxJsonLength = Int32.MaxValue;
                        response.Text = stringify.Serialize(customer);
                    }
                    else if (result == -99)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (result == -1)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else if (result == -2)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Please Enter Search Text");
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Customer Found. Please Add a New Customer");
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (System.Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SearchCustomer", ex);
            }
            return response;
        }

        /// <summary>
        /// Saves a customer after checking the name, phone and location, type and loyalty ids. A
        /// positive service result is returned as text, and the service can also write a message
        /// into msg for failures the fixed codes do not cover.
        /// </summary>
        [HttpPost, Route("SaveCustomer")]
        [ResponseType(typeof(Response))]
        public Response SaveCustomer(M_Save_Spare_Customer_Request req)
        {
            var response = new Response() { Text = "" };

            try
            {
                // Besides the shared ids, name and phone must be non-empty, and the state,
                // district, tehsil, village, customer type and loyalty ids must all be positive.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && !string.IsNullOrEmpty(req.CustomerName) && !string.IsNullOrEmpty(req.PhoneNumber) && req.StateId > 0 && req.DistrictId > 0 && req.TehsilId > 0
                    && req.VillageId > 0 && req.CustomerTypeId > 0 && req.LoyaltyId > 0)
                {
                    string msg = "";

                    var result = _SparesService.SaveCustomer(req, ref msg);
                    // The fixed codes are tested before msg, so a result of -3 reports "Invalid
                    // Customer Loyalty" even if the service also set msg. msg is shown only for
                    // other non-positive values such as 0 or -4, and the generic message is used
                    // when msg is empty too.
                    if (result > 0)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // The positive result itself, not msg, is what the client receives in
                        // Text.
                        response.Text = result.ToString();
                    }
                    else if (result == -99)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (result == -1)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else if (result == -2)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Customer Type");
                    else if (result == -3)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Customer Loyalty");
                    else if (!string.IsNullOrEmpty(msg))
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, msg);
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (System.Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveCustomer", ex);
            }
            return response;
        }

        /// <summary>
        /// Searches jobcards by a field chosen through SearchBy and returns the matches as JSON.
        /// </summary>
        [HttpPost, Route("SearchJobcard")]
        [ResponseType(typeof(Response))]
        public Response SearchJobcard(M_Search_Jobcard_Request req)
        {
            var response = new Response() { Text = "" };

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0)
                {
                    // SearchBy controls validation. When it equals "jd" in any letter case, Search
                    // must be a non-empty, valid day-month-year date; an empty SearchBy or any
                    // other value passes without checking Search here.
                    if (string.IsNullOrEmpty(req.SearchBy) || (!string.IsNullOrEmpty(req.SearchBy) && (req.SearchBy.ToLower() != "jd" || (req.SearchBy.ToLower() == "jd" && !string.IsNullOrEmpty(req.Search) && Common.Common.IsValidDate(req.Search, Common.Common.DD_MM_YYYY)))))
                    {
                        // For a "jd" search the validated date is rewritten in place to the
                        // database date format before the request reaches the service; other
                        // searches keep Search as sent.
                        if (!string.IsNullOrEmpty(req.SearchBy) && req.SearchBy.ToLower() == "jd")
                        {
                            req.Search = Common.Common.FormatDate(req.Search, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }

                        int result = 0;

                        var rec = _SparesService.SearchJobcard(req, ref result);
                        // As in SearchCustomer, any returned record means success regardless of
                        // result. Only an empty or null result reaches the codes, where -2 and -3
                        // are the service's rejections of the search text and criteria, and 0
                        // means no jobcard matched.
                        if (rec != null && rec.Any())
                        {
                            response.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer stringify = new JavaScriptSerializer();
                            stringify.MaxJsonLength = Int32.MaxValue;
                            response.Text = stringify.Serialize(rec);
                        }
                        else if (result == -99)
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                        else if (result == -1)
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        else if (result == -2)
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Please Enter Search Text");
                        else if (result == -3)
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Search Criteria");
                        else
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Jobcard Found");
                    }
                    else
                    {
                        // A "jd" search with a missing or malformed date ends here as invalid
                        // input, and the service is not called.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (System.Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SearchJobcard", ex);
            }
            return response;
        }

        /// <summary>
        /// Returns spares for a quick stock view as JSON. Only the shared ids are checked here; the
        /// supplier type and search text are left to the service, which signals problems with -2
        /// and -3.
        /// </summary>
        [HttpPost, Route("GetQuickStockSpares")]
        [ResponseType(typeof(Response))]
        public Response GetQuickStockSpares(M_Quick_Stock_Spares_Request req)
        {
            var response = new Response() { Text = "" };

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 )
                {
                    int result = 0;

                    var spares = _SparesService.GetQuickStockSpares(req, ref result);
                    // A non-empty list is serialized; otherwise result picks the message, and 0
                    // reports that no record was found.
                    if (spares != null && spares.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer stringify = new JavaScriptSerializer();
                        stringify.MaxJsonLength = Int32.MaxValue;
                        response.Text = stringify.Serialize(spares);
                    }
                    else if (result == -99)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (result == -1)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else if (result == -2)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Supplier Type");
                    else if (result == -3)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Please Enter Search Text");
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (System.Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetQuickStockSpares", ex);
            }
            return response;
        }

        /// <summary>
        /// Returns tracking data for one spare order as JSON.
        /// </summary>
        [HttpPost, Route("OrderTrack")]
        [ResponseType(typeof(Response))]
        public Response OrderTrack(M_Order_Track_Request req)
        {
            var response = new Response() { Text = "" };

            try
            {
                // OrderId must be positive in addition to the shared ids.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.OrderId > 0)
                {
                    int result = 0;

                    var data = _SparesService.OrderTrack(req, ref result);
                    // Only a null return counts as failure. There is no Any check here, unlike the
                    // list endpoints, so any non-null value is serialized and sent as success.
                    if (data != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer stringify = new JavaScriptSerializer();
                        stringify.MaxJsonLength = Int32.MaxValue;
                        response.Text = stringify.Serialize(data);
                    }
                    else if (result == -99)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    else if (result == -1)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    else if (result == -2)
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Spare Order");
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (System.Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in OrderTrack", ex);
            }
            return response;
        }

        /// <summary>
        /// Lists stock transfers of one transfer type, optionally bounded by a from and a to date.
        /// </summary>
        [HttpPost, Route("GetStockTransfers")]
        [ResponseType(typeof(Response))]
        public Response GetStockTransfers(M_Stock_Transfer_Request req)
        {
            var response = new Response() { Text = "" };

            try
            {
                // TransferTypeId must be positive in addition to the shared ids.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && req.TransferTypeId > 0)
                {
                    // Each date is optional, but a date that is present must parse as
                    // day-month-year. One malformed date rejects the whole request before any
                    // conversion or service call.
                    if ((string.IsNullOrEmpty(req.FromDate) || (!string.IsNullOrEmpty(req.FromDate) && Common.Common.IsValidDate(req.FromDate, Common.Common.DD_MM_YYYY))) &&
                        (string.IsNullOrEmpty(req.ToDate) || (!string.IsNullOrEmpty(req.ToDate) && Common.Common.IsValidDate(req.ToDate, Common.Common.DD_MM_YYYY))))
                    {
                        int result = 0;

                        // A given FromDate is converted in place to the database format, and an
                        // empty string is replaced with null, so the service sees either a
                        // formatted date or no date at all.
                        if(!string.IsNullOrEmpty(req.FromDate))
                        {
                            req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            req.FromDate = null;
                        }

                        // ToDate is handled the same way and independently, so a range open on
                        // either end is accepted; for example, a FromDate with an empty ToDate
                        // sends a formatted start and a null end.
                        if (!string.IsNullOrEmpty(req.ToDate))
                        {
                            req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            req.ToDate = null;
                        }

                        // An empty or null list falls through to the codes -1 to -4. Here -2 is
                        // the service's own rejection of the dates, separate from the format check
                        // above, and 0 reports that no record was found.
                        var data = _SparesService.GetStockTransfers(req, ref result);
                        if (data != null && data.Any())
                        {
                            response.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer stringify = new JavaScriptSerializer();
                            stringify.MaxJsonLength = Int32.MaxValue;
                            response.Text = stringify.Serialize(data);
                        }
                        else if (result == -99)
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                        else if (result == -1)
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        else if (result == -2)
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid From/To Date");
                        else if (result == -3)
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Transfer Type Input");
                        else if (result == -4)
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Search Criteria");
                        else
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (System.Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetStockTransfers", ex);
            }
            return response;
        }

        /// <summary>
        /// Returns a link to the PDF of one spare order. The error, email and pdfName locals are
        /// passed by reference for GetOrderPDFUrl to fill in.
        /// </summary>
        [HttpPost, Route("GetSpareOrderPDF")]
        [ResponseType(typeof(Response))]
        public Response GetSpareOrderPDF(M_OrderPDF_Request req)
        {
            var response = new Response() { Text = "" };

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.OrderId > 0)
                {
                    string error = string.Empty;
                    string email = string.Empty;
                    string pdfName = string.Empty;
                    var pdfUrl = GetOrderPDFUrl(req, ref error, ref email, ref pdfName);
                    // A non-empty URL is success and becomes Text. Otherwise a non-empty error is
                    // copied into Type as it is, without FailResponseFormat, so GetOrderPDFUrl
                    // controls its format. If both are empty, the generic failure message is used.
                    if (!string.IsNullOrEmpty(pdfUrl))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = pdfUrl;
                    }
                    else if (!string.IsNullOrEmpty(error))
                        response.Type = error;
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (System.Exception ex)
            {
                // As in the other actions, an exception yields ResponseCode.Error with the generic
                // message, and the details go only to the log.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSpareOrderPDF", ex);
            }
            return response;
        }
    }
}
