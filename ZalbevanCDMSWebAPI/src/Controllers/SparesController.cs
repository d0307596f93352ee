/*
 * Exposes POST endpoints under API/CDMS/Spares for spares sales, spare part lookup and spare
 * purchase orders. Each endpoint validates its request, passes it to the injected spares service
 * and returns a Response. That Response's Type holds either Common.Common.SuccessResponse or a
 * fail string built from Common.Common.FailResponseFormat, and its Text holds the serialized
 * result or stays empty. Most endpoints get an int status back from the service by ref and map
 * each known code to a message. In the two query endpoints, non-empty date strings in the
 * DD_MM_YYYY format are rewritten in place to FullDateDB before the service sees them. Saving
 * sales triggers invoice emails, and saving a submitted order fans out push notifications, history
 * records and possibly mails to the dealer's CCM; any exception inside an endpoint is logged and
 * returned as an error Response instead of being thrown.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Spares;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/Spares")]
    public partial class SparesController : ApiController
    {
        /// <summary>
        /// Set once by the constructor and shared by every action; all data access, device lookups,
        /// history writes and role lookups go through it.
        /// </summary>
        private ISparesService _SparesService;

        /// <summary>
        /// A null service is not rejected here; each action would then throw inside its try block
        /// and return the generic error Response.
        /// </summary>
        public SparesController(ISparesService SparesService)
        {
            _SparesService = SparesService;
        }

        /// <summary>
        /// Returns the sales list for a user, company and dealer, optionally bounded by FromDate
        /// and ToDate. All three ids must be positive. Either date may be empty, but a non-empty
        /// one must be a valid DD_MM_YYYY date, or InvalidInput is returned before the service is
        /// called.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route(nameof(GetSparesSales))]
        public Response GetSparesSales(M_GetSparesSalesRequest req)
        {
            Response result = new Response();
            // Text stays empty on every failure path; only the success branch overwrites it with
            // JSON.
            result.Text = "";

            try
            {
                #region Validation

                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // Example: an empty FromDate with a valid ToDate passes. A non-empty ToDate
                    // that fails IsValidDate fails the whole check and falls to the InvalidInput
                    // branch.
                    if ((String.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.DD_MM_YYYY))
                        && (String.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.DD_MM_YYYY)))
                    {
                        if (!String.IsNullOrEmpty(req.FromDate))
                        {
                            req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            // Empty strings are normalised to null, so the service receives an
                            // absent bound rather than an empty string.
                            req.FromDate = null;
                        }

                        if (!String.IsNullOrEmpty(req.ToDate))
                        {
                            req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            req.ToDate = null;
                        }

                        // Filled in by the service; its value, not the list alone, chooses the
                        // response branch below.
                        int status = 0;
                        List<M_GetSparesSalesResponse> sparesSalesResult = _SparesService.GetSparesSales(req, ref status);

                        #region Respond

                        // A positive status with a null or empty list falls through to the final
                        // else and is reported as NoData. So are status 0 and any code not listed
                        // here.
                        if (status > 0 && sparesSalesResult != null && sparesSalesResult.Any())
                        {
                            result.Type = Common.Common.SuccessResponse;
                            var js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            // Raised from the serializer's default limit so that a large result
                            // list does not make Serialize throw.
                            js.MaxJsonLength = Int32.MaxValue;
                            result.Text = js.Serialize(sparesSalesResult);
                        }
                        else if (status == -99)
                        {
                            // -99 is the only code mapped to ResponseCode.Error; -1, -2 and -3 are
                            // Fail, each with its own message.
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (status == -1)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (status == -2)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid From/To Date");
                        }
                        else if (status == -3)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Search Criteria");
                        }
                        else
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }

                        #endregion Respond
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

                #endregion Validation
            }
            catch (Exception ex)
            {
                // Any exception from date formatting, the service or serialization lands here and
                // is reported as a generic error, replacing any Type set earlier.
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSparesSales", ex);
            }

            return result;
        }

        /// <summary>
        /// Saves one or more sales for a dealer and, when every returned sale succeeded, sends an
        /// invoice email for each sale. The request needs positive ids and at least one SparesSales
        /// entry, and every entry needs a non-empty Spares list.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route(nameof(SaveSparesSales))]
        public Response SaveSparesSales(M_SaveSparesSales req)
        {
            Response result = new Response();
            // Reused for every invoice email below; only InvoiceId changes from one sale to the
            // next.
            M_InvoicePDF_Request Pdfreq = new M_InvoicePDF_Request();

            result.Text = "";

            try
            {
                var js = new System.Web.Script.Serialization.JavaScriptSerializer();
                js.MaxJsonLength = Int32.MaxValue;
                // The whole request is logged as JSON before validation, so rejected requests also
                // appear in the log.
                log.Info(String.Format("SaveSparesSales JSON Request: {0}", js.Serialize(req)));

                #region Validation

                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SparesSales != null && req.SparesSales.Any())
                {
                    // A single sale with a null or empty Spares list rejects the whole batch as
                    // InvalidInput.
                    if (!req.SparesSales.Any(ss => ss.Spares == null || !ss.Spares.Any()))
                    {
                        int status = 0;
                        // Extra text from the service, used only in the -11 message.
                        string err = "";
                        List<M_GetSparesSalesResponse> sparesSalesResult = _SparesService.SaveSparesSales(req, ref status, ref err);

                        #region Respond

                        if (status > 0 && sparesSalesResult != null && sparesSalesResult.Any())
                        {
                            // The service can succeed overall yet mark single sales with Status 0.
                            // The first such sale's Message becomes the failure text, no emails
                            // are sent and Text stays empty. Example: results with Status 1, 0, 1
                            // give a Fail carrying the second sale's message.
                            var fail = sparesSalesResult.Where(r => r.Status == 0).FirstOrDefault();

                            if (fail != null)
                            {
                                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, fail.Message);
                            }
                            else
                            {
                                Pdfreq.BranchId = req.BranchId;
                                Pdfreq.DealerId = req.DealerId;
                                Pdfreq.CompanyId = req.CompanyId;
                                Pdfreq.BranchId = req.BranchId;
                                Pdfreq.UserId = req.UserId;

                                // One email per returned sale, using that sale's SaleId as the
                                // invoice id.
                                foreach (var Res in sparesSalesResult)
                                {
                                    Pdfreq.InvoiceId = Res.SaleId;
                                    Response emailResult = SendSpareInvoiceEmail(Pdfreq);
                                    // A null result or a Type other than "$200" is only logged. It
                                    // never turns the save into a failure, and the loop goes on to
                                    // the next sale.
                                    if (emailResult == null || emailResult.Type != "$200")
                                    {
                                        log.Error(String.Format("Invoice email failed for SaleId {0}: {1}", Res.SaleId, emailResult == null ? "" : emailResult.Type));
                                    }
                                }

                                result.Type = Common.Common.SuccessResponse;
                                // Text carries the full per-sale result list, serialized by the
                                // same serializer used for the request log.
                                result.Text = js.Serialize(sparesSalesResult);
                            }
                        }
                        else if (status == -99)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (status == -1)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (status == -2)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        }
                        else if (status == -11)
                        {
                            // err, filled by the service, is appended after the fixed text.
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice Date Cannot be Less Than Previous Invoice Date " + err.ToString());
                        }
                        else
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }

                        #endregion Respond
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

                #endregion Validation
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveSparesSales", ex);
            }

            return result;
        }

        /// <summary>
        /// Looks up spare parts by SparePartCode for a dealer branch; all four ids must be positive
        /// and the code non-empty. A positive status with no rows, or any code other than -99, -1
        /// and -2, is reported as InvalidSparePart.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route(nameof(GetSparePart))]
        public Response GetSparePart(M_GetSparePart req)
        {
            Response result = new Response();
            result.Text = "";

            try
            {
                #region Validation

                if (req != null && req.UserId > 0 && req.BranchId > 0
                    && req.DealerId > 0 && req.CompanyId > 0 && !String.IsNullOrEmpty(req.SparePartCode))
                {
                    int status = 0;
                    List<M_GetSparePartResponse> sparePartResult = _SparesService.GetSparePart(req, ref status);

                    #region Respond

                    if (status > 0 && sparePartResult != null && sparePartResult.Any())
                    {
                        result.Type = Common.Common.SuccessResponse;
                        var js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        result.Text = js.Serialize(sparePartResult);
                    }
                    else if (status == -99)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (status == -1)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (status == -2)
                    {
                        // Reached only when the service itself returns -2, since an empty code
                        // never gets past the check above.
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Please Enter Part Code/Name");
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidSparePart);
                    }

                    #endregion Respond
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

                #endregion Validation
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSparePart", ex);
            }

            return result;
        }

        /// <summary>
        /// Saves purchase orders. When an order is submitted, it also notifies devices and may mail
        /// the dealer's CCM. Only the first order result is returned to the caller.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route(nameof(SaveSpareOrder))]
        public Response SaveSpareOrder(M_PurchaseOrder_Request req)
        {
            Response result = new Response();
            result.Text = "";

            try
            {
                #region Validation

                // OrderList must be non-null, but an empty list has no bad entries, so it passes
                // the per-order check below.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.OrderList != null)
                {
                    // Every order must have an OrderType, a valid DD_MM_YYYY OrderDate, a positive
                    // SyncId and at least one line; a single bad order rejects the request. Unlike
                    // in the query endpoints, OrderDate is validated here but not reformatted.
                    if (!req.OrderList.Any(ol => String.IsNullOrEmpty(ol.OrderType) || !Common.Common.IsValidDate(ol.OrderDate, Common.Common.DD_MM_YYYY) || ol.SyncId <= 0 || ol.OrderLineList == null || !ol.OrderLineList.Any()))
                    {
                        int status = 0;
                        List<M_PurchaseOrderResult> orderResult = _SparesService.SaveSpareOrder(req, ref status);

                        #region Respond

                        if (status > 0 && orderResult != null && orderResult.Any())
                        {
                            // Only the first order's OrderStatus and the first result's Result
                            // gate the notifications. With "SU" and a Result of 1 they run; with
                            // any other status they are skipped and the response is built
                            // directly.
                            if (req.OrderList[0].OrderStatus == "SU" && orderResult[0].Result > 0)
                            {
                                // This inner try keeps failures in notifications, history writes
                                // and mails from turning an already saved order into an error.
                                try
                                {
                                    // Each device from the service is paired with each order
                                    // result, so 2 devices and 3 results give 6 pushes and 6
                                    // history rows.
                                    foreach (var device in _SparesService.GetNotificationDeviceKey(req))
                                    {
                                        foreach (var order in orderResult)
                                        {
                                            log.Info(String.Format("Readiness Notification Device: {0}, Message: {1}", device.device_key, device.contents));

                                            // The device's template text gets the order's dealer
                                            // code and the device's dealer location in place of
                                            // the @dealercode and @dealerlocation tokens.
                                            string notificationText = device.contents.Replace("@dealercode", Convert.ToString(order.DealerCode)).Replace("@dealerlocation", device.dealerLocation.ToString());

                                            M_No_Data_Message details = new M_No_Data_Message();
                                            details.NotificationId = device.contentsId;
                                            details.Info = notificationText;

                                            SparePushMessage pushMessage = new SparePushMessage();
                                            pushMessage.Details = details;
                                            pushMessage.Type = device.device_type;
                                            pushMessage.DealerCode = order.DealerCode;
                                            pushMessage.OrderNo = order.PurchaseOrderNo;
                                            pushMessage.OrderDate = req.OrderList[0].OrderDate.ToString();
                                            pushMessage.OrderValue = order.GrandTotal.ToString();
                                            pushMessage.ItemCount = Convert.ToInt32(order.TotalLine);
                                            pushMessage.NotificationType = 0;

                                            // The push runs on a new thread that is started and
                                            // never joined, so the request does not wait for it
                                            // and its exceptions are not caught here. device and
                                            // pushMessage are fresh on each iteration, so each
                                            // thread sends its own message.
                                            Thread notificationThread = new Thread(() => Common.Common.SendNotificationMngm(device.device_key, pushMessage));
                                            notificationThread.Start();

                                            SparesNotificationHistory history = new SparesNotificationHistory();
                                            history.device_token = device.device_key;
                                            history.notificationType = device.contentsType;
                                            history.appType = device.device_type;
                                            history.notificationText = notificationText;
                                            history.CreatedBy = req.UserId;
                                            history.OrderNo = order.PurchaseOrderNo;
                                            history.OrderDate = req.OrderList[0].OrderDate.ToString();
                                            history.OrderValue = order.GrandTotal.ToString();
                                            history.ItemCount = Convert.ToInt32(order.TotalLine);
                                            // A history row is written for every device-order pair
                                            // right after its push thread starts, whatever the
                                            // outcome of the push.
                                            _SparesService.SaveNotificationHistory(history);

                                            // The outstanding amount always comes from the first
                                            // result, not the current order. When it is positive,
                                            // a CCM mail goes out for every device-order pair,
                                            // each describing the current order.
                                            if (Convert.ToDouble(orderResult[0].DealerOutstandingAmount) > 0)
                                            {
                                                string mailBody = "";
                                                string orderRow = "";

                                                M_Employee_Detail_Request employeeReq = new M_Employee_Detail_Request();
                                                employeeReq.DealerId = req.DealerId;
                                                employeeReq.Role = RoleEnum.CCM.ToString();
                                                // The dealer's CCM is looked up by role name; its
                                                // EmployeeName and Email fill the mail.
                                                M_Employee_Details ccm = _SparesService.GetRoleInfomationByDealer(employeeReq);

                                                // Loads a body and a row template by name through
                                                // the ref parameters. The row's bracketed
                                                // placeholders are filled from the history record,
                                                // and the filled row then replaces [spare_credit_tr]
                                                // in the body.
                                                EmailUtility.GetHtmlContent(ref mailBody, ref orderRow, "SpareOrderRejection");
                                                orderRow = orderRow.Replace("[OrderNo]", history.OrderNo).Replace("[OrderValue]", history.OrderValue).Replace("[OrderDate]", history.OrderDate).Replace("[Itemcount]", Convert.ToString(history.ItemCount));
                                                mailBody = mailBody.Replace("[CCMName]", ccm.EmployeeName).Replace("[DealerCode]", pushMessage.DealerCode).Replace("[spare_credit_tr]", orderRow);

                                                EmailUtility.SendAutoRejectMailToCCM(ccm.Email, history.OrderNo.ToString() + "- Order not synced in SAP due to insufficient balance -" + pushMessage.DealerCode.ToString(), mailBody);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // After logging, the response is set to success with the first
                                    // result. The lines after this block set the same values
                                    // again, so the caller sees success whether or not
                                    // notifications worked.
                                    log.Error("Error in Send push notification", ex);
                                    result.Type = Common.Common.SuccessResponse;
                                    var js = new System.Web.Script.Serialization.JavaScriptSerializer();
                                    js.MaxJsonLength = Int32.MaxValue;
                                    result.Text = js.Serialize(orderResult.ToList().Take(1));
                                }
                            }


                            result.Type = Common.Common.SuccessResponse;
                            var js1 = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js1.MaxJsonLength = Int32.MaxValue;
                            // Take(1) sends back only the first order result, even when several
                            // orders were saved.
                            result.Text = js1.Serialize(orderResult.ToList().Take(1));
                        }
                        else if (status == -99)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (status == -1)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (status == -55)
                        {
                            // -55 and -56 are specific to order saving. Unlisted codes, and a
                            // positive status with no results, get the generic message.
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some Part number has not been available for order, kindly remove it and proceed further.");
                        }
                        else if (status == -56)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Order date should not be grater from current date.");
                        }
                        else
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }

                        #endregion Respond
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

                #endregion Validation
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveSpareOrder", ex);
            }

            return result;
        }

        /// <summary>
        /// Lists spare orders for a branch. Unlike the other endpoints it receives no status code:
        /// any non-empty list is a success, and a null or empty one is answered with "No Orders
        /// Found."
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route(nameof(GetSpareOrders))]
        public Response GetSpareOrders(M_Get_SpareOrder req)
        {
            Response result = new Response();
            result.Text = "";

            try
            {
                #region Validation

                if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.UserId > 0 && req.BranchId > 0)
                {
                    // && binds tighter than ||, so the request passes when FromDate and ToDate are
                    // both valid, or OrderType is set, or OrderNo is set, or OrderDate is set and
                    // valid. Example: a request with only OrderNo passes, and all three dates then
                    // become null below.
                    if ((!String.IsNullOrEmpty(req.FromDate) && Common.Common.IsValidDate(req.FromDate, Common.Common.DD_MM_YYYY) && !String.IsNullOrEmpty(req.ToDate) && Common.Common.IsValidDate(req.ToDate, Common.Common.DD_MM_YYYY)) ||
                        (!String.IsNullOrEmpty(req.OrderType) || !String.IsNullOrEmpty(req.OrderNo) || !String.IsNullOrEmpty(req.OrderDate) && Common.Common.IsValidDate(req.OrderDate, Common.Common.DD_MM_YYYY)))
                    {
                        // Each non-empty date is rewritten to FullDateDB and each empty one
                        // becomes null, the same normalisation as in GetSparesSales.
                        if (!String.IsNullOrEmpty(req.FromDate))
                        {
                            req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            req.FromDate = null;
                        }

                        if (!String.IsNullOrEmpty(req.ToDate))
                        {
                            req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            req.ToDate = null;
                        }

                        if (!String.IsNullOrEmpty(req.OrderDate))
                        {
                            req.OrderDate = Common.Common.FormatDate(req.OrderDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            req.OrderDate = null;
                        }


                        // No status is passed to the service here, so a rejection by the service
                        // cannot be told apart from an empty result.
                        List<M_SpareOrder> orderResult = _SparesService.GetSpareOrders(req);

                        #region Respond

                        if (orderResult != null && orderResult.Any())
                        {
                            result.Type = Common.Common.SuccessResponse;
                            var js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js.MaxJsonLength = Int32.MaxValue;
                            result.Text = js.Serialize(orderResult);
                        }
                        else
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Orders Found.");
                        }

                        #endregion Respond
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

                #endregion Validation
            }
            catch (Exception ex)
            {
                // Exceptions from date formatting, the service or serialization all end up here as
                // the generic error.
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSpareOrders", ex);
            }

            return result;
        }
    }
}
