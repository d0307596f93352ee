/*
 * Exposes HTTP POST actions that check a request object, pass it to the controller's
 * _ServiceManagementService, and wrap the outcome in a Response whose Type holds either the
 * success marker or a FailResponseFormat string with a code and message. Every action has the same
 * shape: a guard on null and positive ids, conversion of date strings into the FullDateDB form,
 * one service call, and a mapping of the returned object or numeric status onto a message. Status
 * values come back either as a ref int (rows) or as a field on the result (Id, Result), and
 * negative values such as -99, -1 and -2 mean different things on different endpoints. On success,
 * Text holds either JSON or a plain number. Exceptions thrown inside each try block are written to
 * the shared log and turned into an Error response, so the action returns a Response instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Zalbevan.CDMS.Service.Contracts.Service;
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.Common;
using System.Web.Script.Serialization;
using Zalbevan.CDMS.BusinessModel.Service;
using System.Globalization;
using System.Security.Cryptography;
using ClosedXML.Excel;
using Zalbevan.CDMS.BusinessModel.Master;
using System.Net.Http;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region ValidateAppointment
        /// <summary>
        /// Only DealerId is checked before the service call. The service's
        /// M_validate_Appointment_Response decides the outcome: an Id above zero means success, and
        /// the whole object is serialized into Text.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("ValidateAppointment")]
        public Response ValidateAppointment(M_validate_Appointment req)
        {
            Response response = new Response();
            // Text starts as an empty string, so every failure branch returns "" in Text and puts
            // the reason only in Type.
            response.Text = "";
            try
            {
                if (req != null && req.DealerId > 0)
                {                    
                    M_validate_Appointment_Response oResponse = _ServiceManagementService.ValidateAppointment(req);
                    if (oResponse != null && oResponse.Id > 0)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var json = new JavaScriptSerializer();
                        // The serializer's default length limit would throw on large payloads, and
                        // that exception would end up in the catch below as a generic error.
                        // Raising the limit to Int32.MaxValue avoids this, and the same setting is
                        // repeated in each JSON branch of this file.
                        json.MaxJsonLength = Int32.MaxValue;
                        response.Text = json.Serialize(oResponse);                        
                    }
                    else if (oResponse != null && oResponse.Id <= 0)
                    {
                        // A non-null result with Id zero or negative passes the service's own
                        // Message through unchanged, so the caller sees whatever text the service
                        // chose.
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, oResponse.Message);
                    }
                    else
                    {
                        // Reached only when the service returned null.
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured.");
                    }
                }
                else
                {
                    response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported with ResponseCode.Error rather than Fail, so callers can
                // tell a failed run apart from rejected input.
                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in ValidateAppointment", ex);
            }
            return response;
        }
        #endregion

        #region GetFMServiceInvoiceReceipts
        /// <summary>
        /// The caller sends both dates in YYYY_MM_DD form. Each date is checked, filled with a
        /// default when blank, and rewritten to FullDateDB before the service call. The service
        /// then reports its status through the ref rows value: a positive value means data, -99
        /// means error, -1 means invalid user, and anything else means no data.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetFMServiceInvoiceReceipts")]
        public Response GetFMServiceInvoiceReceipts(M_GetServiceInvoices req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.CompanyId > 0)
                {
                    // Each date may be empty or must parse in YYYY_MM_DD. A bad FromDate or ToDate
                    // rejects the whole request before either value is rewritten.
                    if (String.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.YYYY_MM_DD))
                    {
                        if (String.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.YYYY_MM_DD))
                        {
                            if (String.IsNullOrEmpty(req.FromDate))
                            {
                                // A blank FromDate becomes the database minimum, so the range is
                                // open at the start instead of being rejected.
                                req.FromDate = Common.Common.MinDateDB;
                            }
                            else
                            {
                                // The field on req is overwritten in place, so the service
                                // receives the FullDateDB form and the caller's original text is
                                // gone.
                                req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB);
                            }
                            if (String.IsNullOrEmpty(req.ToDate))
                            {
                                // A blank ToDate means "up to now" in server local time.
                                // InvariantCulture keeps the digits and separators independent of
                                // the server's regional settings.
                                req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB);
                            }
                            // The service sets rows through ref. Its value, not just the list,
                            // decides which branch below runs.
                            int rows = 0;
                            List<M_ServiceInvoiceReceipt> oResult = _ServiceManagementService.GetFMServiceInvoiceReceipts(req, ref rows);
                            // The "is" test also fails for null, so success needs a positive rows,
                            // a non-null list and at least one item.
                            if (rows > 0 && oResult is List<M_ServiceInvoiceReceipt> && oResult.Any())
                            {
                                response.Type = Common.Common.SuccessResponse;
                                var json = new JavaScriptSerializer();
                                json.MaxJsonLength = Int32.MaxValue;
                                response.Text = json.Serialize(oResult);
                            }
                            else if (rows == -99)
                            {
                                // -99 is reported with ResponseCode.Error, so it reads as a
                                // server-side error rather than a plain failure.
                                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                            }
                            else if (rows == -1)
                            {
                                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                            }
                            else
                            {
                                // This catches rows of 0, any negative value other than -99 and
                                // -1, and a positive rows paired with an empty list.
                                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                            }
                        }
                        else
                        {
                            response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        }
                    }
                    else
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetFMServiceInvoiceReceipts", ex);
            }
            return response;
        }
        #endregion

        #region GetFMReadinessList
        /// <summary>
        /// Unlike the invoice-receipt action, this one validates the dates in FullDateDB form and
        /// passes them through unconverted; only blank values are filled in. There is no status
        /// code: success depends only on the list being non-null and non-empty. BranchId is
        /// required here.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetFMReadinessList")]
        public Response GetFMReadinessList(M_GetReadinessDetails req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // Incoming dates must already be in the database format, because no FormatDate
                    // call follows for non-blank values.
                    if (String.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB))
                    {
                        if (String.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB))
                        {
                            if (String.IsNullOrEmpty(req.FromDate))
                            {
                                // The blank defaults match GetFMServiceInvoiceReceipts, the
                                // minimum date and the current time, so an empty range means "all
                                // records up to now".
                                req.FromDate = Common.Common.MinDateDB;
                            }
                            if (String.IsNullOrEmpty(req.ToDate))
                            {
                                req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
                            }
                            List<M_GetReadinessDetailsResponse> oResult = _ServiceManagementService.GetFMReadinessList(req);
                            if (oResult != null && oResult.Any())
                            {
                                response.Type = Common.Common.SuccessResponse;
                                var json = new JavaScriptSerializer();
                                json.MaxJsonLength = Int32.MaxValue;
                                response.Text = json.Serialize(oResult);
                            }
                            else
                            {
                                // Both a null list and an empty list come back as NoData.
                                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                            }
                        }
                        else
                        {
                            response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        }
                    }
                    else
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetFMReadinessList", ex);
            }
            return response;
        }
        #endregion

        #region SaveFMServiceReadiness
        /// <summary>
        /// Saves a readiness record against the positive Id in the request. ReadinessDate is
        /// optional and arrives as DD_MM_YYYY. The service's Result field chooses the outcome:
        /// above zero means success with the full result serialized, and -99, -1 and -2 each have a
        /// fixed message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveFMServiceReadiness")]
        public Response SaveFMServiceReadiness(M_AddServiceReadiness req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.Id > 0)
                {
                    // IsNullOrWhiteSpace is used here, so a value of spaces counts as blank and
                    // skips date validation.
                    if (String.IsNullOrWhiteSpace(req.ReadinessDate) || Common.Common.IsValidDate(req.ReadinessDate, Common.Common.DD_MM_YYYY))
                    {
                        if (String.IsNullOrWhiteSpace(req.ReadinessDate))
                        {
                            // A blank or whitespace date is sent to the service as null, not as an
                            // empty string.
                            req.ReadinessDate = null;
                        }
                        else
                        {
                            // Converts the day-first input into the FullDateDB form that the
                            // service receives.
                            req.ReadinessDate = Common.Common.FormatDate(req.ReadinessDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        M_AddServiceReadinessResponse oResponse = _ServiceManagementService.SaveFMServiceReadiness(req);
                        if (oResponse != null)
                        {
                            if (oResponse.Result > 0)
                            {
                                response.Type = Common.Common.SuccessResponse;
                                var json = new JavaScriptSerializer();
                                json.MaxJsonLength = Int32.MaxValue;
                                response.Text = json.Serialize(oResponse);
                            }
                            else if (oResponse.Result == -99)
                            {
                                // On this endpoint -99 is reported under ResponseCode.Fail, while
                                // the list endpoints in this file use ResponseCode.Error for the
                                // same value.
                                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                            }
                            else if (oResponse.Result == -1)
                            {
                                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                            }
                            else if (oResponse.Result == -2)
                            {
                                // A Result of 0, or a negative value other than -99, -1 or -2,
                                // matches none of these branches. In that case no branch assigns
                                // Type, and the Response goes back with only the empty Text.
                                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment Id");
                            }
                        }
                        else
                        {
                            // A null service result is reported as NoData.
                            response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                    else
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveFMServiceReadiness", ex);
            }
            return response;
        }
        #endregion

        #region GetFMCustomerDetails
        /// <summary>
        /// Looks up a customer by ChasisNo within the user, branch, dealer and company. Every id
        /// must be positive and ChasisNo must be non-empty. The ref rows value either reports data
        /// (positive) or one of a fixed set of negative codes, each mapped to its own message about
        /// why this serial cannot continue.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetFMCustomerDetails")]
        public Response GetFMCustomerDetails(M_GetTractorCustomerDetails req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && !string.IsNullOrEmpty(req.ChasisNo))
                {
                    int rows = 0;
                    List<M_GetTractorCustomerDetailsResponse> oResult = _ServiceManagementService.GetFMCustomerDetails(req, ref rows);
                    // Success needs a positive rows together with a non-empty list. A positive
                    // rows with a null or empty list falls through every code check to the final
                    // generic message.
                    if (rows > 0 && oResult != null && oResult.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var json = new JavaScriptSerializer();
                        json.MaxJsonLength = Int32.MaxValue;
                        response.Text = json.Serialize(oResult);
                    }
                    else if (rows == -99)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (rows == -1)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (rows == -2)
                    {
                        // From here down, the numeric codes come from the service and have no
                        // named constants in this file; the message text is the only description
                        // of each one.
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Serial Number");
                    }
                    else if (rows == -3)
                    {
                        // Codes -3 to -6 tell the caller that a jobcard for this serial already
                        // exists and which stage it has reached.
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard already in Stage 'I'");
                    }
                    else if (rows == -4)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard already in Stage 'II'");
                    }
                    else if (rows == -5)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard already in 'Closed' Stage");
                    }
                    else if (rows == -6)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard already in 'Proforma Invoice'");
                    }
                    else if (rows == -7)
                    {
                        // Codes -7 to -12 cover the serial's installation, PDI, stock, allotment
                        // or transfer, and sale-return states.
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Installation should be completed before coming to service");
                    }
                    else if (rows == -8)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Serial Number is pending for PDI");
                    }
                    else if (rows == -9)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Serial Number already in stock");
                    }
                    else if (rows == -10)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Serial Number is already alloted or transferred.");
                    }
                    else if (rows == -11)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Serial Number is in sale return process.");
                    }
                    else if (rows == -12)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This machinery Sales Returned /Advance returned please go through the sale process for Opening the Job Card.");

                    }
                    else
                    {
                        // This catches rows of 0, negative values outside -1 to -12 and -99, and
                        // positive rows with no list items.
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetFMCustomerDetails", ex);
            }
            return response;
        }
        #endregion

        #region UpdateCustomerJobcard
        /// <summary>
        /// Requires the customer name, phone number and all four location ids (state, district,
        /// tehsil, village). The service returns an int status directly and can also fill a message
        /// through ref outString. On success, Text holds the number as a string rather than JSON.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("UpdateCustomerJobcard")]
        public Response UpdateCustomerJobcard(M_Save_Service_Customer_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && !string.IsNullOrEmpty(req.CustomerName) && !string.IsNullOrEmpty(req.PhoneNumber) && req.StateId > 0 && req.DistrictId > 0 && req.TehsilId > 0 && req.VillageId > 0)
                {
                    // Starts empty so the outString branch below is taken only when the service
                    // actually wrote a message.
                    string outString = "";
                    int rows = _ServiceManagementService.UpdateCustomerJobcard(req, ref outString);
                    if (rows > 0)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // Text carries the positive return value as text; for example, 42 becomes
                        // "42".
                        response.Text = rows.ToString();
                    }
                    else if (rows == -99)
                    {
                        // -99 here goes out under ResponseCode.Fail, the same as in
                        // SaveFMServiceReadiness.
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (rows == -1)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (rows == -2)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Customer Type");
                    }
                    else if (rows == -3)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Customer Loyalty");
                    }
                    else if (!string.IsNullOrEmpty(outString))
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, outString);
                    }
                    else
                    {
                        // Reached when the result is not positive, matches no known code, and the
                        // service left outString empty.
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in UpdateCustomerJobcard", ex);
            }
            return response;
        }
        #endregion

        #region NewFMCustomer
        /// <summary>
        /// Creates a customer with a chassis number, and has the same name, phone and location
        /// checks as UpdateCustomerJobcard. PurchaseDate is required and must be a valid DD_MM_YYYY
        /// date. Proceed limits which modes are accepted, and the only fixed status code is -99;
        /// for any other non-positive result the service's outString supplies the message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("NewFMCustomer")]
        public Response NewFMCustomer(M_New_Tractor_Customer_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && !string.IsNullOrEmpty(req.CustomerName) && !string.IsNullOrEmpty(req.PhoneNumber) && req.StateId > 0 && req.DistrictId > 0 && req.TehsilId > 0 && req.VillageId > 0
                    && !string.IsNullOrEmpty(req.ChasisNo) && Common.Common.IsValidDate(req.PurchaseDate, Common.Common.DD_MM_YYYY))
                {
                    // Proceed may be empty, "S" or "U". The == comparison is case-sensitive and
                    // ordinal, so "s" or "u" is rejected as invalid input.
                    if (String.IsNullOrEmpty(req.Proceed) || req.Proceed == "S" || req.Proceed == "U")
                    {
                        // PurchaseDate is rewritten only after every check has passed, so a
                        // rejected request leaves the field as the caller sent it.
                        req.PurchaseDate = Common.Common.FormatDate(req.PurchaseDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        string outString = "";
                        int rows = _ServiceManagementService.NewFMCustomer(req, ref outString);
                        if (rows > 0)
                        {
                            response.Type = Common.Common.SuccessResponse;
                            // As in UpdateCustomerJobcard, success returns the service's positive
                            // int as plain text.
                            response.Text = rows.ToString();
                        }
                        else if (rows == -99)
                        {
                            response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (!string.IsNullOrEmpty(outString))
                        {
                            // Any non-positive result other than -99 reports the service's own
                            // message when it gave one.
                            response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, outString);
                        }
                        else
                        {
                            response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in NewFMCustomer", ex);
            }
            return response;
        }
        #endregion

        #region GetStockTransfers
        /// <summary>
        /// Lists stock transfers for a GRNCategoryCode, which must be non-empty, along with the
        /// usual positive ids. This endpoint gives rows of 0 its own "No stock transfers found."
        /// message instead of the shared NoData text, and adds -2 for an unrecognised GRN code.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetStockTransfersFM")]
        public Response GetStockTransfersFM(M_GetStockTransfer_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0
                    && req.CompanyId > 0 && !string.IsNullOrEmpty(req.GRNCategoryCode))
                {
                    int rows = 0;
                    List<M_StockTransfer> oResult = _ServiceManagementService.GetStockTransfersFM(req, ref rows);
                    // Success needs rows above zero and a non-empty list. Positive rows with a
                    // null or empty list skip every code branch and reach "Some issue occured".
                    if (rows > 0 && oResult != null && oResult.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var json = new JavaScriptSerializer();
                        json.MaxJsonLength = Int32.MaxValue;
                        response.Text = json.Serialize(oResult);
                    }
                    else if (rows == 0)
                    {
                        // Zero is tested before the negative codes; it is the only branch here
                        // that reports an empty result with its own text.
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No stock transfers found.");
                    }
                    else if (rows == -99)
                    {
                        // -99 goes out under ResponseCode.Error, matching
                        // GetFMServiceInvoiceReceipts and GetFMCustomerDetails.
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (rows == -1)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (rows == -2)
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid GRN Code");
                    }
                    else
                    {
                        response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // The log entry uses "GetStockTransfers" rather than the route name
                // GetStockTransfersFM, so log searches for this action must use that string.
                log.Error("Error in GetStockTransfers", ex);
            }
            return response;
        }
        #endregion
    }
}
