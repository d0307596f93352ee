/*
 * Four POST actions share one pattern: check the request, call the matching `_SalesService`
 * method, and turn the integer exit code the service returns into a `Response`. A positive code
 * means success. Then `Text` carries either the JSON-serialized service data or the code itself,
 * and `Type` holds `SuccessResponse`. Each negative code gets its own failure message built with
 * `FailResponseFormat`. -99 and thrown exceptions are reported as `ResponseCode.Error`, and every
 * other rejection as `ResponseCode.Fail`. Each action catches all exceptions, logs them through
 * `log` and still returns a response, so callers always receive a `Response` body rather than an
 * HTTP error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.Results;
using Zalbevan.CDMS.Service.Contracts.Sales;
using Zalbevan.CDMS.BusinessModel.Sales;
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.Common;
using System.Globalization;
using System.Web.Script.Serialization;
using Zalbevan.CDMS.BusinessModel.Presales;
using System.Threading;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Saves a batch of sales orders for one user, company and dealer. The date ordering checks
        /// run first and return at once. Field validation follows, and only then is the service
        /// called, so a request with several faults reports only the first one found in that order.
        /// </summary>
        [HttpPost]
        [Route("SaveSalesOrderNew")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public BusinessModel.Account.Response SaveSalesOrderNew(BusinessModel.Sales.M_SalesOrder_Request req)
        {

            // `Text` starts empty, so every failure path returns an empty `Text` with only `Type`
            // describing the outcome.
            Zalbevan.CDMS.BusinessModel.Account.Response result = new Zalbevan.CDMS.BusinessModel.Account.Response();
            result.Text = "";

            try
            {
                // Every order that has a `SaleOrderDate` is parsed as `DD_MM_YYYY` in the
                // invariant culture and compared with its `DelveryDate`; one order whose sale date
                // is later rejects the whole batch. A date string that does not match the format
                // makes `ParseExact` throw. That request then ends in the catch block with the
                // Error response, not the `InvalidInput` message from the later `IsValidDate`
                // check.
                if (req.SalesOrders.Any(dt => !string.IsNullOrWhiteSpace(dt.SaleOrderDate) && DateTime.ParseExact(dt.SaleOrderDate, Common.Common.DD_MM_YYYY, CultureInfo.InvariantCulture) > dt.DelveryDate))
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Expected Delivery Date cannot be less than Sales Term Date.");
                    return result;
                }
                // Same comparison against `ExpectedPaymentDate`; it runs only when every delivery
                // date has passed, so one request yields at most one of these two messages.
                if (req.SalesOrders.Any(dt => !string.IsNullOrWhiteSpace(dt.SaleOrderDate) && DateTime.ParseExact(dt.SaleOrderDate, Common.Common.DD_MM_YYYY, CultureInfo.InvariantCulture) > dt.ExpectedPaymentDate))
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Expected Payment Date cannot be less than Sales Term Date.");
                    return result;
                }
                // The header ids must all be positive and at least one order must be present
                // before any per-order rule is applied.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrders != null && req.SalesOrders.Any())
                {
                    // Per order, the enquiry and payment mode ids must be positive and the amount
                    // strictly above zero. A sale date is optional but must be valid when given.
                    // For example, one order with `Amount` 0 among ten good ones rejects the
                    // request and nothing is sent to the service.
                    if (req.SalesOrders.Any(so => so.EnquiryId <= 0 || so.PaymentModeId <= 0 || so.Amount <= 0M || (!string.IsNullOrWhiteSpace(so.SaleOrderDate) && !Common.Common.IsValidDate(so.SaleOrderDate, Common.Common.DD_MM_YYYY))))
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                    else
                    {
                        // The service sets the code through `ref`. If it leaves the code at 0,
                        // control falls through to the generic "Some issue" branch.
                        int exit_code = 0;
                        List<M_SalesOrder_Result> dt = _SalesService.SaveSalesOrderNew(req, ref exit_code);

                        // Success needs both a positive code and a non-empty result list; a
                        // positive code with an empty or null list is reported as the generic
                        // failure.
                        if (exit_code > 0 && dt != null && dt.Any())
                        {

                            result.Type = Zalbevan.CDMS.Common.Common.SuccessResponse;
                            JavaScriptSerializer js = new JavaScriptSerializer();
                            // Raising `MaxJsonLength` to `Int32.MaxValue` lets a large order list
                            // serialize without hitting the serializer's default length limit.
                            js.MaxJsonLength = Int32.MaxValue;
                            result.Text = js.Serialize(dt);
                        }
                        else if (exit_code == -99)
                        {
                            // Only -99 is reported with `ResponseCode.Error`; the other codes in
                            // this chain use `ResponseCode.Fail`.
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (exit_code == -1)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ep)
            {
                // Any exception in the action, including a `ParseExact` failure from the date
                // checks, ends here and is logged with its stack trace.
                result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveSalesOrder", ep);
            }

            return result;
        }

        /// <summary>
        /// Looks up the tractor for a sales order. On success it returns the details as JSON.
        /// Otherwise it reports why the tractor cannot be used, with many service codes each mapped
        /// to a message.
        /// </summary>
        [HttpPost]
        [Route("GetTractorDetailsNew")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public BusinessModel.Account.Response GetTractorDetailsNew(BusinessModel.Sales.M_GetTractorDetails req)
        {
            Zalbevan.CDMS.BusinessModel.Account.Response result = new Zalbevan.CDMS.BusinessModel.Account.Response();
            result.Text = "";

            try
            {

                // The sales order id is required here in addition to the user, company and dealer
                // ids.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrderId > 0)
                {

                    int exit_code = 0;
                    // The service fills these two strings through `ref`, and which one is read
                    // depends on the code. `PDIJobCardCloseDate` supplies the text for codes -3,
                    // -6, -8, -14 and -16, whatever the name suggests. `PreAllotmentNo` supplies
                    // it for -5 and -7.
                    string PDIJobCardCloseDate = string.Empty;
                    string PreAllotmentNo = string.Empty;

                    M_GetTractorDetailsResponse dt = _SalesService.GetTractorDetailsNew(req, ref exit_code, ref PreAllotmentNo, ref PDIJobCardCloseDate);

                    // A positive code counts as success only if the returned details carry a
                    // non-empty `ChasisNo`; otherwise it falls to the final generic branch.
                    if (exit_code > 0 && dt != null && !string.IsNullOrEmpty(dt.ChasisNo))
                    {
                        result.Type = Zalbevan.CDMS.Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        result.Text = js.Serialize(dt);
                    }
                    else if (exit_code == -99)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (exit_code == -1)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (exit_code == -2)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else if (exit_code == -3)
                    {
                        // The service value is trimmed before being placed in the message, so
                        // padded values from the service do not leave gaps in the text.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is in " + PDIJobCardCloseDate.Trim() + " stock");
                    }
                    else if (exit_code == -4)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor received but pending for PDI");
                    }
                    else if (exit_code == -5)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor already allotted to '" + PreAllotmentNo.Trim() + "'.");
                    }
                    else if (exit_code == -6)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor is in Allotment of '" + PDIJobCardCloseDate.Trim() + "'.");
                    }
                    else if (exit_code == -7)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor has been Delivered to '" + PreAllotmentNo.Trim() + "'.");
                    }
                    else if (exit_code == -8)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor has been Delivered at '" + PDIJobCardCloseDate.Trim() + "'.");
                    }
                    else if (exit_code == -9)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, " This tractor chassis no is wrong");
                    }
                    else if (exit_code == -11)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Machinery not available in stock");
                    }
                    else if (exit_code == -12)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Please complete the Re PDI of this chassis number before starting the allotment process");
                    }
                    else if (exit_code == -13)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is billed to you");
                    }
                    else if (exit_code == -14)
                    {
                        // Unlike the earlier branches, the value is inserted without `Trim`, so
                        // any padding from the service appears in the message.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is billed to " + PDIJobCardCloseDate);
                    }
                    else if (exit_code == -15)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to you but pending for Receiving and PDI process");
                    }
                    else if (exit_code == -16)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to " + PDIJobCardCloseDate + " dealer ");
                    }
                    else
                    {
                        // Codes with no branch of their own end here, such as -10, any code below
                        // -16, or a positive code without a chassis number.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occurred");
                    }
                }
                else
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ep)
            {
                result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorDetails", ep);
            }

            return result;

        }

        /// <summary>
        /// Records the allotment of a specific tractor (chassis, engine, material, colour) to a
        /// sales order. On success it can also push a readiness notification to a device.
        /// </summary>
        [HttpPost]
        [Route("SaveAllotmentWithOENew")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public BusinessModel.Account.Response SaveAllotmentWithOENew(BusinessModel.Sales.M_SaveAllotment req)
        {

            Zalbevan.CDMS.BusinessModel.Account.Response result = new Zalbevan.CDMS.BusinessModel.Account.Response();
            result.Text = "";

            try
            {

                // The four tractor fields are tested with `IsNullOrEmpty`, so a value of only
                // spaces passes this check.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrderId > 0 && !string.IsNullOrEmpty(req.ChasisNo) && !string.IsNullOrEmpty(req.EngineNo) && !string.IsNullOrEmpty(req.Material) && !string.IsNullOrEmpty(req.Colour))
                {
                    // `AllotmentDate` is optional. A blank date is accepted, but a non-blank one
                    // must match `DD_MM_YYYY`, or the request fails with `InvalidInput` before the
                    // service is called.
                    if (string.IsNullOrWhiteSpace(req.AllotmentDate) || Common.Common.IsValidDate(req.AllotmentDate, Common.Common.DD_MM_YYYY))
                    {
                        int exit_code = 0;

                        // The service returns these two dates through `ref`; they are read only to
                        // build the -10 and -11 messages.
                        string Date = string.Empty;
                        string SaleDate = string.Empty;

                        // The request is modified in place before the service call. A blank date
                        // becomes null, and a valid one is rewritten from `DD_MM_YYYY` into the
                        // `FullDateDB` layout the service receives.
                        if (string.IsNullOrWhiteSpace(req.AllotmentDate))
                            req.AllotmentDate = null;
                        else
                            req.AllotmentDate = Common.Common.FormatDate(req.AllotmentDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);


                        var dt = _SalesService.SaveAllotmentWithOENew(req, ref exit_code, ref Date, ref SaleDate);

                        if (exit_code > 0)
                        {
                            result.Type = Zalbevan.CDMS.Common.Common.SuccessResponse;
                            // On success, `Text` holds the positive exit code as a plain string
                            // rather than serialized data.
                            result.Text = exit_code.ToString();

                            // A notification is sent only when the service returned a device key
                            // and a notification type greater than zero; otherwise the success
                            // response goes back with no push.
                            if (!string.IsNullOrEmpty(dt.DeviceKey) && dt.Type > 0)
                            {
                                // The device key and message are logged before the send is
                                // attempted, so the log shows the attempt even if sending later
                                // fails.
                                log.Info(string.Format("Readiness Notification Device: {0}, Message: {1}", dt.DeviceKey, dt.Message));
                                var obj = new M_No_Data_Message()
                                {
                                    NotificationId = dt.NotificationId,
                                    Info = dt.Message
                                };

                                // The push payload wraps the service's notification id and message
                                // text together with the notification type.
                                var pm = new PushMessage
                                {
                                    Details = obj,
                                    Type = dt.Type
                                };

                                // Sending runs on a new thread that is started and not awaited, so
                                // the HTTP response returns without waiting for delivery. An
                                // exception thrown on that thread is not caught by this method's
                                // catch block.
                                var t = new Thread(() =>
                                {
                                    Common.Common.SendNotification(dt.DeviceKey, pm);

                                });
                                t.Start();

                            }

                        }
                        else if (exit_code == -99)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (exit_code == -1)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (exit_code == -2)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                        }
                        else if (exit_code == -3)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan already done for this allotment.");
                        }
                        else if (exit_code == -4)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Chassis Number already in use");
                        }
                        else if (exit_code == -5)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chassis Number");
                        }
                        else if (exit_code == -6)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Chassis Number not available in stock");
                        }
                        else if (exit_code == -7)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "PDI not completed for this Chassis Number");
                        }
                        else if (exit_code == -8)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment already exists for this Sales Term. Please edit the exisitng Sales Term to do changes.");
                        }
                        else if (exit_code == -9)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Readiness already done for this allotment.");
                        }

                        else if (exit_code == -10)
                        {
                            // The two dates from the service are inserted as returned, with no
                            // reformatting.
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment Date should be greater than or equal to Sales Term Date (" + SaleDate + ") and Tractor Receiving  Date (" + Date + ")");
                        }
                        else if (exit_code == -11)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment Date should be greater than or equal to PDI Job Card Close Date (" + Date + ") and Sale term Date is (" + SaleDate + ")");
                        }
                        else if (exit_code == -12)
                        {
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment Date should be less or equal to current date");
                        }

                        else
                        {
                            // Unmapped codes, including 0 when the service leaves the code
                            // unchanged, end in this generic message.
                            result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        // Reached when a non-blank allotment date fails `DD_MM_YYYY` validation.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ep)
            {
                result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveAllotmentWithOENew", ep);
            }

            return result;
        }

        /// <summary>
        /// Cancels the allotment saved for a sales order. Here the service's return value itself is
        /// the exit code, with no `ref` outputs.
        /// </summary>
        [HttpPost]
        [Route("CancelSavedAllotmentNew")]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        public BusinessModel.Account.Response CancelSavedAllotmentNew(BusinessModel.Sales.M_CancelAllotmentRequest req)
        {

            Zalbevan.CDMS.BusinessModel.Account.Response result = new Zalbevan.CDMS.BusinessModel.Account.Response();
            result.Text = "";

            try
            {
                // This action also requires a positive `BranchId`, which the other three actions
                // do not check.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.SalesOrderID > 0)
                {
                    int exit_code = 0;

                    // The return value replaces the initial 0; a result of 0 falls through to the
                    // generic message.
                    exit_code = _SalesService.CancelSavedAllotmentNew(req);

                    if (exit_code > 0)
                    {
                        result.Type = Zalbevan.CDMS.Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        result.Text = "Allotment was successfully canceled";
                        // `Type` is assigned a second time here, so the final value is
                        // `SuccessResponse` formatted with `ResponseCode.Success` and the cancel
                        // message. `Text` carries the same message.
                        result.Type = string.Format(Common.Common.SuccessResponse, ResponseCode.Success, "Allotment was successfully canceled");
                    }
                    else if (exit_code == -99)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (exit_code == -1)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (exit_code == -2)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (exit_code == -3)
                    {
                        // The service reports -3 when the chassis has already been delivered, and
                        // the response then tells the caller the allotment cannot be cancelled.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This chassis has been already delivered");
                    }
                    else
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured.");
                    }
                }
                else
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ep)
            {
                // Any exception, including one from the service call, is turned into the Error
                // response and logged under this action's name.
                result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in CancelSavedAllotmentNew", ep);
            }

            return result;



        }

    }
}
