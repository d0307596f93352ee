/*
 * Exposes four POST endpoints for spare-part purchase orders: one saves orders, and three read
 * lapsed orders, order lists and an order's tracking. Each action checks the request's ids and
 * dates, calls the shared _SparesService and fills a Response. The Response's Type holds either
 * the success value or a failure string built from FailResponseFormat, and its Text holds the
 * result as JSON or stays empty. The read actions first turn DD_MM_YYYY dates into the FullDateDB
 * form, and blank dates become null. The save action can also send push notifications, record each
 * one in history and email a role holder when the dealer has an outstanding amount.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Net.Http;
using System.Reflection;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.Results;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.Service.Contracts.Spares;
using Zalbevan.CDMS.Common;
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SparesController : ApiController
    {
        /// <summary>
        /// One static logger, named for SparesController, is shared by every action here for info
        /// and error output.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Saves the orders through the service and reads the outcome from the service's ref code.
        /// When the first order's status is "SU" and the first result's Result is positive, it
        /// notifies every device key the service returns for each saved order. Whenever the save
        /// succeeds, Text holds only the first result, serialized as a one-element array.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_SaveSpareOrder")]
        public Response FM_SaveSpareOrder(M_PurchaseOrder_Request req)
        {
            // Text starts empty, so every failure path returns an empty Text and puts its reason
            // only in Type.
            Response response = new Response();
            response.Text = string.Empty;
            try
            {
                // A non-null but empty OrderList passes this check and also the per-order check
                // below, because Any over no items is false, so such a request still reaches the
                // service.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.OrderList != null)
                {
                    // The whole request is rejected if any single order has no type, has an
                    // OrderDate not in DD_MM_YYYY form, has a SyncId of zero or less, or has no
                    // lines. Unlike the read actions, this one sends the dates on to the service
                    // without reformatting them.
                    if (!req.OrderList.Any(ol => string.IsNullOrEmpty(ol.OrderType)
                        || !Common.Common.IsValidDate(ol.OrderDate, Common.Common.DD_MM_YYYY)
                        || ol.SyncId <= 0 || ol.OrderLineList == null || !ol.OrderLineList.Any()))
                    {
                        int resultno = 0;
                        // The service reports its outcome through resultno: a positive value means
                        // the save succeeded, and the negative codes handled in the else branch
                        // below give the failure reasons.
                        var result = _SparesService.FM_SaveSpareOrder(req, ref resultno);
                        if (resultno > 0 && result != null && result.Any())
                        {
                            // Only the first order's status and the first result's Result decide
                            // whether any notification goes out, even when several orders were
                            // saved.
                            if (req.OrderList[0].OrderStatus == "SU" && result[0].Result > 0)
                            {
                                // This inner try keeps a failure in the notification work from
                                // turning a completed save into an error response.
                                try
                                {
                                    //Send Notification to CCM
                                    foreach (var item in _SparesService.GetNotificationDeviceKey(req))
                                    {
                                        foreach (var purchase_order in result)
                                        {
                                            log.Info(string.Format("Readiness Notification Device: {0}, Message: {1}", item.device_key, item.device_key));

                                            var noDataMessage = new M_No_Data_Message();
                                            noDataMessage.NotificationId = item.contentsId;
                                            // The @dealercode and @dealerlocation placeholders are
                                            // filled per order. The same text is built again for
                                            // the history row, so the stored text matches what was
                                            // sent.
                                            noDataMessage.Info = item.contents.Replace("@dealercode", Convert.ToString(purchase_order.DealerCode)).Replace("@dealerlocation", item.dealerLocation.ToString());
                                            var pm = new SparePushMessage();
                                            pm.Details = noDataMessage;
                                            pm.Type = item.device_type;
                                            pm.DealerCode = purchase_order.DealerCode;
                                            pm.OrderNo = purchase_order.PurchaseOrderNo;
                                            pm.OrderDate = req.OrderList[0].OrderDate.ToString();
                                            pm.OrderValue = purchase_order.GrandTotal.ToString();
                                            pm.ItemCount = Convert.ToInt32(purchase_order.TotalLine);
                                            pm.NotificationType = 0;

                                            // Send Push Notification
                                            System.Threading.Thread atm = new System.Threading.Thread(() => Zalbevan.CDMS.Common.Common.SendNotificationMngm(item.device_key, pm));
                                            atm.Start();

                                            // Save Push Notification in History for logging
                                            var SparesNotificationHistory = new SparesNotificationHistory();
                                            SparesNotificationHistory.device_token = item.device_key;
                                            SparesNotificationHistory.notificationType = item.contentsType;
                                            SparesNotificationHistory.appType = item.device_type;
                                            SparesNotificationHistory.notificationText = item.contents.Replace("@dealercode", Convert.ToString(purchase_order.DealerCode)).Replace("@dealerlocation", item.dealerLocation.ToString());
                                            SparesNotificationHistory.CreatedBy = req.UserId;
                                            SparesNotificationHistory.OrderNo = purchase_order.PurchaseOrderNo;
                                            SparesNotificationHistory.OrderDate = req.OrderList[0].OrderDate.ToString();
                                            SparesNotificationHistory.OrderValue = purchase_order.GrandTotal.ToString();
                                            SparesNotificationHistory.ItemCount = Convert.ToInt32(purchase_order.TotalLine);

                                            // The history row is saved right after the thread
                                            // starts, without knowing whether the push itself
                                            // succeeded.
                                            _SparesService.SaveNotificationHistory(SparesNotificationHistory);

                                            #region  SAP Order rejection
                                            // The test reads the first result's
                                            // DealerOutstandingAmount rather than the current
                                            // order's, so it has the same outcome on every pass of
                                            // both loops. A value that cannot be converted to a
                                            // number throws here and ends up in the inner catch.
                                            if (Convert.ToDouble(result[0].DealerOutstandingAmount) > 0)
                                            {
                                                string mailBody = "";
                                                string spare_credit_tr = "";
                                                var employeeDetailRequest = new M_Employee_Detail_Request();
                                                var employeeDetail = new M_Employee_Details();
                                                employeeDetailRequest.DealerId = req.DealerId;
                                                // The role is passed as the enum member's name,
                                                // CADM_CSM, and it is used to find the matching
                                                // employee for this dealer.
                                                employeeDetailRequest.Role = Convert.ToString(BusinessModel.Admin.RoleEnum.CADM_CSM);

                                                // The name and email of the returned employee fill
                                                // the mail greeting and set the recipient.
                                                employeeDetail = _SparesService.GetRoleInfomationByDealer(employeeDetailRequest);
                                                // GetHtmlContent fills both the mail body template
                                                // and the row template through ref parameters, using
                                                // the "SpareOrderRejection" key.
                                                EmailUtility.GetHtmlContent(ref mailBody, ref spare_credit_tr, "SpareOrderRejection");
                                                // The row is filled from the history record's
                                                // values, so the mail shows the same order number,
                                                // value, date and item count that were saved.
                                                spare_credit_tr = spare_credit_tr.Replace("[OrderNo]", SparesNotificationHistory.OrderNo)
                                                                                 .Replace("[OrderValue]", SparesNotificationHistory.OrderValue)
                                                                                 .Replace("[OrderDate]", SparesNotificationHistory.OrderDate)
                                                                                 .Replace("[Itemcount]", Convert.ToString(SparesNotificationHistory.ItemCount));
                                                // The row must be filled before this step, because
                                                // the body's [spare_credit_tr] placeholder is
                                                // replaced with the finished row.
                                                mailBody = mailBody.Replace("[CCMName]", employeeDetail.EmployeeName)
                                                                .Replace("[DealerCode]", pm.DealerCode)
                                                                .Replace("[spare_credit_tr]", spare_credit_tr);
                                                // The subject joins the order number, a fixed reason
                                                // and the dealer code.
                                                EmailUtility.SendAutoRejectMailToCCM(employeeDetail.Email, SparesNotificationHistory.OrderNo.ToString() + "- Order not synced in SAP due to insufficient balance -" + pm.DealerCode.ToString(), mailBody);
                                            }
                                            #endregion
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any exception in the notification loops ends them early, so
                                    // the pushes, history rows and emails not yet handled for
                                    // later device and order pairs are skipped.
                                    log.Error("Error in Send push notification", ex);
                                    response.Type = Common.Common.SuccessResponse;
                                    System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                                    js.MaxJsonLength = Int32.MaxValue;
                                    // Take(1) keeps only the first result, and MaxJsonLength is
                                    // raised so a large result does not go over the serializer's
                                    // default limit.
                                    response.Text = js.Serialize(result.ToList().Take(1));
                                }
                            }
                            // This runs for every successful save, whether or not notifications
                            // were attempted.
                            response.Type = Common.Common.SuccessResponse;
                            System.Web.Script.Serialization.JavaScriptSerializer js2 = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js2.MaxJsonLength = Int32.MaxValue;
                            response.Text = js2.Serialize(result.ToList().Take(1));
                        }
                        else
                        {
                            // This branch is also reached when resultno is positive but the result
                            // list is null or empty. In that case it falls through to the generic
                            // "Some issue occured" message.
                            if (resultno == -99)
                            {
                                // -99 is the only save code reported with ResponseCode.Error. The
                                // other codes below use ResponseCode.Fail.
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                            }
                            else if (resultno == -1)
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                            }
                            else if (resultno == -55)
                            {
                                // -55 means at least one part number in the order cannot be
                                // ordered.
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some Part number has not been available for order, kindly remove it and proceed further.");
                            }
                            else if (resultno == -56)
                            {
                                // -56 means an order date is later than the current date.
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Order date should not be grater from current date.");
                            }
                            else
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                            }
                        }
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
            catch (Exception ex)
            {
                // Any exception not handled inside becomes an error Response, and the full
                // exception goes to the log.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveSpareOrder", ex);
            }
            return response;
        }

        /// <summary>
        /// Returns lapsed orders for a company, dealer, branch and user. An optional OrderDate
        /// narrows the result.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_GetLapseOrders")]
        public Response FM_GetLapseOrders(M_Get_LapseOrder req)
        {
            Response response = new Response();
            response.Text = string.Empty;
            try
            {
                // BranchId is required here, unlike the save action, which does not check it.
                if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.UserId > 0 && req.BranchId > 0)
                {
                    // A missing OrderDate is allowed, but a present one must be in DD_MM_YYYY
                    // form. Otherwise the request fails as invalid input.
                    if (string.IsNullOrEmpty(req.OrderDate) || Common.Common.IsValidDate(req.OrderDate, Common.Common.DD_MM_YYYY))
                    {
                        if (!string.IsNullOrEmpty(req.OrderDate))
                        {
                            // The date is rewritten in place from DD_MM_YYYY to FullDateDB, so the
                            // service receives the database form.
                            req.OrderDate = Common.Common.FormatDate(req.OrderDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            // An empty string is changed to null, so the service sees a single "no
                            // date" value.
                            req.OrderDate = null;
                        }
                        var result = _SparesService.FM_GetLapseOrders(req);
                        // A null or empty result is reported as a failure with "No Orders Found."
                        // rather than as a success with an empty list.
                        if (result != null && result.Any())
                        {
                            response.Type = Common.Common.SuccessResponse;
                            System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js.MaxJsonLength = Int32.MaxValue;
                            response.Text = js.Serialize(result);
                        }
                        else
                        {
                            // Only lists with at least one order are returned as success, so
                            // callers can tell "nothing found" from an error by the message alone.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Orders Found.");
                        }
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
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetLapseOrders", ex);
            }
            return response;
        }

        /// <summary>
        /// Returns spare orders filtered by a date range or by type, number or order date. The
        /// accepted dates are converted to FullDateDB before the service call.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_GetSpareOrders")]
        public Response FM_GetSpareOrders(M_Get_SpareOrder req)
        {
            Response response = new Response();
            response.Text = string.Empty;
            try
            {
                if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.UserId > 0 && req.BranchId > 0)
                {
                    // Because && binds tighter than ||, a request passes when From and To are both
                    // present and valid, or when any one of OrderType, OrderNo or a valid
                    // OrderDate is present. For example, a FromDate alone is rejected, but a
                    // FromDate with an OrderNo is accepted.
                    if ((!string.IsNullOrEmpty(req.FromDate) && Common.Common.IsValidDate(req.FromDate, Common.Common.DD_MM_YYYY))
                        && (!string.IsNullOrEmpty(req.ToDate) && Common.Common.IsValidDate(req.ToDate, Common.Common.DD_MM_YYYY))
                        || (!string.IsNullOrEmpty(req.OrderType) || !string.IsNullOrEmpty(req.OrderNo) || (!string.IsNullOrEmpty(req.OrderDate) && Common.Common.IsValidDate(req.OrderDate, Common.Common.DD_MM_YYYY))))
                    {
                        // Each of the three dates is reformatted when it is non-empty and set to
                        // null when it is blank, so the service gets either a database-form date
                        // or null.
                        if (!string.IsNullOrEmpty(req.FromDate))
                        {
                            req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            req.FromDate = null;
                        }
                        if (!string.IsNullOrEmpty(req.ToDate))
                        {
                            req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            req.ToDate = null;
                        }
                        if (!string.IsNullOrEmpty(req.OrderDate))
                        {
                            req.OrderDate = Common.Common.FormatDate(req.OrderDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                        else
                        {
                            req.OrderDate = null;
                        }
                        var result = _SparesService.FM_GetSpareOrders(req);
                        // As with lapsed orders, an empty result becomes a "No Orders Found."
                        // failure.
                        if (result != null && result.Any())
                        {
                            response.Type = Common.Common.SuccessResponse;
                            System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js.MaxJsonLength = Int32.MaxValue;
                            response.Text = js.Serialize(result);
                        }
                        else
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Orders Found.");
                        }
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
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSpareOrders", ex);
            }
            return response;
        }

        /// <summary>
        /// Returns tracking details for one order. It requires positive user, branch, dealer,
        /// company and order ids.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_OrderTrack")]
        public Response FM_OrderTrack(M_Order_Track_Request req)
        {
            Response response = new Response();
            response.Text = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.OrderId > 0)
                {
                    int resultno = 0;
                    // The service returns the tracking data and sets resultno. resultno is only
                    // read when the data comes back null.
                    var results = _SparesService.FM_OrderTrack(req, ref resultno);
                    // Any non-null result counts as success, even an empty one, unlike the list
                    // actions, which also require at least one item.
                    if (results != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(results);
                    }
                    else
                    {
                        if (resultno == -99)
                        {
                            // Here -99 is reported with ResponseCode.Fail, while the save action
                            // reports the same code with ResponseCode.Error.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (resultno == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (resultno == -2)
                        {
                            // -2 means the order id did not match a spare order the service
                            // accepts.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Spare Order");
                        }
                        else
                        {
                            // Any other code with a null result, including zero, is reported as
                            // "No Record Found".
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                        }
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the action's name and returned as an error Response
                // with an empty Text.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in OrderTrack", ex);
            }
            return response;
        }
    }
}
