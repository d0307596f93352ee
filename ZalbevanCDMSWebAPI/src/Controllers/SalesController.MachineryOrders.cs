/*
 * Exposes HTTP POST endpoints for a machinery sales flow: saving sales orders, listing leads and
 * transactions, fetching machinery details for a sales order, saving and cancelling allotments,
 * and saving delivery challans. Each endpoint checks required request fields in the controller,
 * then calls the matching method on the class's _SalesService field, and turns the service's
 * integer return code into a Response. On success, Type carries a success marker and Text usually
 * carries JSON; on failure, Type carries a formatted code and message. Exceptions are caught,
 * logged through the class's log field and reported as a generic error. The messages mapped to the
 * service codes show the steps depend on each other, for example allotment needing a completed PDI
 * and a delivery challan needing readiness.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using System.Net.Http.Headers;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Saves a batch of sales orders in one call. The envelope needs positive UserId, CompanyId
        /// and DealerId and a non-empty SalesOrders list. Every order needs positive EnquiryId,
        /// PaymentModeId and Amount, and SaleOrderDate may be blank but must pass IsValidDate with
        /// DD_MM_YYYY when present. One bad order rejects the whole batch before the service is
        /// called. On success, Text holds the serialized result list.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveSalesOrderFM")]
        public Response SaveSalesOrderFM(M_SalesOrder_Request req)
        {
            // Text starts as an empty string, so failure responses carry "" rather than null and
            // only Type describes what went wrong.
            Response res = new Response();
            res.Text = "";
            try
            {
                // The short-circuit order matters: req must be checked for null before its fields
                // are read, and SalesOrders must be checked for null before Any(), which throws
                // ArgumentNullException on a null source.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrders != null && req.SalesOrders.Any())
                {
                    // Any with this predicate is true as soon as one order is invalid. For
                    // example, a batch where the second order has Amount 0 is rejected whole. A
                    // whitespace-only SaleOrderDate counts as absent and skips the date check.
                    if (!req.SalesOrders.Any(so => so.EnquiryId <= 0 || so.PaymentModeId <= 0 || so.Amount <= 0
                                            || (!string.IsNullOrWhiteSpace(so.SaleOrderDate) && !Common.Common.IsValidDate(so.SaleOrderDate, Common.Common.DD_MM_YYYY))))
                    {
                        // The service fills retcode through ref. A positive value means success,
                        // and the negative values -99 and -1 select specific failure messages
                        // below.
                        int retcode = 0;
                        List<M_SalesOrder_Result> lstResult = _SalesService.SaveSalesOrderFM(req, ref retcode);
                        // Success needs both a positive code and a non-empty list. A positive code
                        // with an empty or null list matches neither -99 nor -1, so it ends in the
                        // generic "Some issue occured" failure.
                        if (retcode > 0 && lstResult != null && lstResult.Any())
                        {
                            res.Type = Common.Common.SuccessResponse;
                            // JavaScriptSerializer's default MaxJsonLength makes Serialize throw
                            // InvalidOperationException on large output, so the limit is raised to
                            // Int32.MaxValue first.
                            System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js.MaxJsonLength = Int32.MaxValue;
                            res.Text = js.Serialize(lstResult);
                        }
                        else if (retcode == -99)
                        {
                            // -99 is reported with ResponseCode.Error, the same class used for
                            // caught exceptions, while business rejections below use
                            // ResponseCode.Fail.
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (retcode == -1)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }                        
                        else
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        // The per-order failure and the envelope failure below give the same
                        // InvalidInput message, so a client cannot tell which check failed.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {

                // Any exception from validation, the service call or serialization lands here. The
                // method still returns a Response normally, so the outcome is only visible in
                // Type, not in the HTTP status.
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveSalesOrder", ex);
            }

            return res;
        }

        /// <summary>
        /// Lists machinery leads for the user, company and dealer in the request. Only the three
        /// ids are checked here; the whole request goes to the service unchanged. A null result
        /// becomes "No Record Found". A non-null result is serialized even if it holds no rows,
        /// because nothing here checks for emptiness.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("getMachineryLeads")]
        public Response getMachineryLeads(M_Lead_Request req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // Despite the variable name, the service returns a single
                    // M_TransactionResponse_lead object rather than a list.
                    M_TransactionResponse_lead lstResult = _SalesService.getMachineryLeads(req);
                    if (lstResult != null)
                    {
                        res.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        res.Text = js.Serialize(lstResult);
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                    }
                }
                else
                {
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Failures are reported the same way as in the save endpoints: ResponseCode.Error
                // with the generic message, plus a log entry.
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveSalesOrder", ex);
            }

            return res;
        }

        /// <summary>
        /// Returns the FM transactions for the user, company and dealer, with the same shape as
        /// getMachineryLeads. Only the ids are validated. A null service result maps to "No Record
        /// Found", and any non-null object is serialized into Text.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetFMTransactions")]
        public Response GetFMTransactions(M_Lead_Request req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // The service result is a single M_TransactionResponse_FM object, and success
                    // depends only on it being non-null.
                    M_TransactionResponse_FM lstResult = _SalesService.GetFMTransactions(req);
                    if (lstResult != null)
                    {
                        res.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        res.Text = js.Serialize(lstResult);
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                    }
                }
                else
                {
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetFMTransactions", ex);
            }

            return res;
        }

        /// <summary>
        /// Fetches the machinery details for one sales order before allotment. Besides the three
        /// ids, SalesOrderId must be positive. The service reports its outcome through retcode and,
        /// for one case, a transaction number through transationNo.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetFMDetailsNew")]
        public Response GetFMDetailsNew(M_GetTractorDetails req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrderId > 0)
                {
                    int retcode = 0;
                    // transationNo is only read when building the -5 message, to name the
                    // transaction that already holds the machinery.
                    string transationNo = string.Empty;
                    M_GetTractorDetailsResponse tractorDetails = _SalesService.GetFMDetailsNew(req, ref retcode, ref transationNo);
                    // Success needs a positive code, a non-null result and a non-empty ChasisNo. A
                    // positive code with an empty ChasisNo falls through every branch to "Some
                    // issue occurred".
                    if (retcode > 0 && tractorDetails != null && !string.IsNullOrEmpty(tractorDetails.ChasisNo))
                    {
                        res.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        res.Text = js.Serialize(tractorDetails);
                    }
                    else if (retcode == -99)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (retcode == -1)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (retcode == -2)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else if (retcode == -3)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Machinery not available in stock");
                    }
                    else if (retcode == -4)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "PDI not completed for this Machinery");
                    }
                    else if (retcode == -5)
                    {
                        // The returned transaction number is placed inside quotes. For example,
                        // transationNo "T100" gives "Machinery already alloted to other customer '
                        // T100'.".
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Machinery already alloted to other customer ' " + transationNo + "'.");
                    }
                    else if (retcode == -11)
                    {
                        // -11 gives the same text as -3, so a client reading only the message
                        // cannot tell the two codes apart.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Machinery not available in stock");
                    }
                    else if (retcode == -12)
                    {
                        // -12 blocks allotment until a Re PDI is done on this machinery.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Please complete the Re PDI of this machinery before starting the allotment process");
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occurred");
                    }
                }
                else
                {
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {

                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetFMDetailsNew", ex);
            }

            return res;
        }

        /// <summary>
        /// Saves an allotment of a specific machine (ChasisNo, Material, Colour) to a sales order.
        /// All three strings must be non-empty, and SalesOrderId must be positive. AllotmentDate is
        /// optional but must pass IsValidDate with DD_MM_YYYY when present. The service reports
        /// success or one of many rejection codes.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveAllotmentFM")]
        public Response SaveAllotmentFM(M_SaveAllotment req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrderId > 0
                    && !string.IsNullOrEmpty(req.ChasisNo) && !string.IsNullOrEmpty(req.Material) && !string.IsNullOrEmpty(req.Colour)
                    && (string.IsNullOrWhiteSpace(req.AllotmentDate) || Common.Common.IsValidDate(req.AllotmentDate, Common.Common.DD_MM_YYYY)))
                {
                    int retCode = 0;
                    // receivingDate and saleTermDate are filled by the service and only used in
                    // the -10 and -11 messages.
                    string receivingDate = string.Empty;
                    string saleTermDate = string.Empty;
                    // Normalizes req.AllotmentDate in place before the service call. Blank becomes
                    // null, and otherwise the date is converted from DD_MM_YYYY to FullDateDB. The
                    // check above guarantees FormatDate only receives a date that IsValidDate
                    // accepted.
                    if (string.IsNullOrWhiteSpace(req.AllotmentDate))
                        req.AllotmentDate = null;
                    else
                        req.AllotmentDate = Common.Common.FormatDate(req.AllotmentDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    _SalesService.SaveAllotmentFM(req, ref retCode, ref receivingDate, ref saleTermDate);
                    if (retCode > 0)
                    {
                        res.Type = Common.Common.SuccessResponse;
                        // On success, Text holds the positive code as plain text rather than JSON.
                        // For example, retCode 57 gives Text "57".
                        res.Text = retCode.ToString();
                    }
                    else if (retCode == -99)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (retCode == -1)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (retCode == -2)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else if (retCode == -3)
                    {
                        // -3 and -9 block changes once a later step (delivery challan or
                        // readiness) exists for this allotment.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan already done for this allotment.");
                    }
                    else if (retCode == -4)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Machinery Number already in use");
                    }
                    else if (retCode == -5)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Machinery Number");
                    }
                    else if (retCode == -6)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Machinery Number not available in stock");
                    }
                    else if (retCode == -7)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "PDI not completed for this Machinery Number");
                    }
                    else if (retCode == -8)
                    {
                        // -8 refuses a second allotment for the same sales term and tells the user
                        // to edit the existing one instead.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment already exists for this Sales Term. Please edit the exisitng Sales Term to do changes.");
                    }
                    else if (retCode == -9)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Readiness already done for this allotment.");
                    }
                    else if (retCode == -10)
                    {
                        // The -10 message shows both dates returned by the service, so the user
                        // sees which lower bound the allotment date failed.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment Date should be greater than or equal to Sales Term Date (" + saleTermDate + ") and Machinery Receiving  Date (" + receivingDate + ")");
                    }
                    else if (retCode == -11)
                    {
                        // For -11, the value returned in receivingDate is shown as the PDI job
                        // card close date, next to the sale term date.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment Date should be greater than or equal to PDI Job Card Close Date (" + receivingDate + ") and Sale term Date is ("+ saleTermDate + ")");
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveAllotmentFM", ex);
            }

            return res;
        }

        /// <summary>
        /// Cancels a saved allotment for a sales order. Unlike the other endpoints, this one also
        /// requires a positive BranchId and reads SalesOrderID. The service returns the code
        /// directly instead of through a ref parameter.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("CancelSavedAllotmentFM")]
        public Response CancelSavedAllotmentFM(M_CancelAllotmentRequest req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId>0 && req.CompanyId>0 && req.SalesOrderID > 0)
                {
                    int retCode = 0;
                    
                    retCode = _SalesService.CancelSavedAllotmentFM(req);

                    // Any positive code counts as success. No result object is returned, so Text
                    // carries a fixed message instead of JSON.
                    if (retCode > 0)
                    {
                        res.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        res.Text = "Allotment was successfully canceled";
                        // Type is overwritten here by formatting SuccessResponse with the success
                        // code and message. If SuccessResponse has no format placeholders, the
                        // result equals SuccessResponse itself.
                        res.Type = string.Format(Common.Common.SuccessResponse, ResponseCode.Success, "Allotment was successfully canceled");

                    }
                    else if (retCode == -99)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (retCode == -1)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (retCode == -2)
                    {
                        // -2 means the service found no valid allotment to cancel.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (retCode == -3)
                    {
                        // -3 prevents cancelling once the chassis has been delivered, so
                        // cancellation is only possible before the delivery challan step.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This chassis has been already delivered");
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured.");
                    }
                }
                else
                {
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in CancelSavedAllotmentFM", ex);
            }

            return res;
        }

        /// <summary>
        /// Saves a batch of delivery challans. Each item needs positive SalesOrderId and
        /// AllotmentId, and InstallDate and DeliveryDate must pass IsValidDate with FullDateDB.
        /// Unlike the sales order and allotment dates, these use the DB format directly and have no
        /// blank-date bypass. One invalid item rejects the batch.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveDeliveryChallanFM")]
        public Response SaveDeliveryChallanFM(M_SaveDeliveryChallan_Request req)
        {
            Response res = new Response();
            res.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallans != null
                    && req.DeliveryChallans.Any())
                {

                    // With no IsNullOrWhiteSpace guard, a blank InstallDate or DeliveryDate passes
                    // only if IsValidDate accepts it.
                    if (!req.DeliveryChallans.Any(dc => dc.SalesOrderId <= 0 || dc.AllotmentId<=0 || !Common.Common.IsValidDate(dc.InstallDate, Common.Common.FullDateDB) || !Common.Common.IsValidDate(dc.DeliveryDate, Common.Common.FullDateDB)))
                    {
                        int retCode = 0;
                        string receivingDate = string.Empty;
                        string allotmentDate = string.Empty;

                        // The service returns per-item results plus two dates through ref, which
                        // are used only in the -15 and -16 messages.
                        List<M_DeliveryChallan_Result> lstResult = _SalesService.SaveDeliveryChallanFM(req, ref retCode, ref receivingDate, ref allotmentDate);
                        // As in SaveSalesOrderFM, a positive code with an empty or null result
                        // list is not success and ends in the generic failure.
                        if (retCode > 0 && lstResult != null && lstResult.Any())
                        {
                            System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js.MaxJsonLength = Int32.MaxValue;
                            res.Type = Common.Common.SuccessResponse;
                            res.Text = js.Serialize(lstResult);
                        }
                        else if (retCode == -99)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (retCode == -1)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (retCode == -2)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan Document not found");
                        }
                        else if (retCode == -3)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment Document not found");
                        }
                        else if (retCode == -4)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Zalbevan Vehicle Purchased Decision not found");
                        }
                        else if (retCode == -5)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Lead");
                        }
                        else if (retCode == -6)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                        }
                        else if (retCode == -7)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                        }
                        else if (retCode == -8)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else if (retCode == -9)
                        {
                            // -9 stops a second delivery challan for a chassis that already has
                            // one.
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan already done for this Chasis Number");
                        }
                        else if (retCode == -10)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chasis Number");
                        }
                        else if (retCode == -11)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Lead Already Closed");
                        }
                        else if (retCode == -12)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan Update");
                        }
                        else if (retCode == -13)
                        {
                            // -13 enforces order: readiness must be done for the tractor before
                            // its delivery challan.
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Tractor Readiness should be done before doing Delivery Challan");
                        }
                        else if (retCode == -14)
                        {
                            // -14 is a stock check on the accessories included with the delivery.
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some Accessories are less in quantity (or) not available in stock");
                        }
                        else if (retCode == -15)
                        {
                            // -15 embeds the value the service returned in receivingDate, and -16
                            // below embeds the value returned in allotmentDate.
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan Date should be greater than or equal to Allotment Date (" + receivingDate + ")");
                        }
                        else if (retCode == -16)
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan Date should be greater than or equal to Sale Return Date (" + allotmentDate + ")");
                        }
                        else
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {
                // Any exception is reported as ResponseCode.Error with the generic message and
                // logged with this method's name.
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveDeliveryChallanFM", ex);
            }

            return res;
        }
    }
}
