/*
 * Exposes seven POST endpoints on the partial ServiceController for tractor receipts, packing
 * slips and Process LR claims. Each one follows the same path: check the request ids and optional
 * dates, rewrite DD_MM_YYYY dates into the format the service layer expects, call the controller's
 * _ServiceManagementService with a ref integer for an out-code, and build a Response. On success,
 * Text holds the JSON list. On failure, Type holds a FailResponseFormat string chosen from that
 * code. Search and history endpoints decide by the record count, and save endpoints decide by the
 * first returned item's Status. Exceptions are logged through the controller's log field and
 * reported as ErrorOccured.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.Cors;
using System.Web.Script.Serialization;
using log4net;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {

        #region Open Web Methods

        #region Service Details only


        /// <summary>
        /// Lists tractor receipts for a user, branch, dealer and company, filtered by GRN category
        /// and an optional date range. When IsPending is set, it lists tractors not yet received
        /// instead.
        /// </summary>
        [HttpPost]
        [Route("TractorReceived")]
        [ResponseType(typeof(Response))]
        public Response TractorReceived(M_Get_Tractor_Received_Request req)
        {
            // Text starts as an empty string, so every failure path returns "" rather than null
            // and only the success branch fills it.
            Response response = new Response();
            response.Text = "";

            try
            {
                // Both dates are optional, but a date that is supplied must parse as DD_MM_YYYY,
                // and GRNCategory must contain non-blank text. If any id is zero or negative, or
                // any check fails, the request gets the InvalidInput message without reaching the
                // service.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && !string.IsNullOrWhiteSpace(req.GRNCategory)
                    && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.DD_MM_YYYY))
                    && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.DD_MM_YYYY)))
                {
                    // An empty date becomes null so the service sees no filter instead of an empty
                    // string. req is modified in place because the same object is passed to the
                    // service below.
                    if (string.IsNullOrEmpty(req.FromDate))
                    {
                        req.FromDate = null;
                    }
                    else
                    {
                        // This endpoint converts dates to FullDateDB, while the packing-slip and
                        // Process LR searches convert AsOnDate to YYYY_MM_DD. Keep each endpoint's
                        // format if you change the service calls.
                        req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB );
                    }

                    if (string.IsNullOrEmpty(req.ToDate))
                    {
                        req.ToDate = null;
                    }
                    else
                    {
                        req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }

                    // The service writes either a record count or a negative status code into
                    // totalRecords, and the branches below read that value.
                    int totalRecords = 0;
                    List<M_Tractor_Received> list;
                    // Both service calls take the same request and ref count and return the same
                    // element type, so IsPending only selects which query runs.
                    if (req.IsPending)
                    {
                        list = _ServiceManagementService.GetNonRecievedTractors(req, ref totalRecords);
                    }
                    else
                    {
                        list = _ServiceManagementService.TractorReceived(req, ref totalRecords);
                    }

                    // Success needs both a positive count and a non-empty list. If totalRecords is
                    // 3 but the list comes back empty, none of the following equality checks
                    // match, and the caller gets "Some issue occured".
                    if (totalRecords > 0 && list != null && list.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // JavaScriptSerializer's default MaxJsonLength throws on large output, so
                        // the limit is raised to int.MaxValue to let long lists serialize.
                        JavaScriptSerializer js = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                        response.Text = js.Serialize(list);
                    }
                    else if (totalRecords == 0)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "No record found.");
                    }
                    else if (totalRecords == -99)
                    {
                        // A count of -99 is reported with the Error response code, unlike the
                        // other failures, which use Fail.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (totalRecords == -1)
                    {
                        // A count of -1 means the service rejected the user.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (totalRecords == -2)
                    {
                        // The -2 code for an unknown GRN category appears only on this endpoint.
                        // The other endpoints would send -2 to the generic branch.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid GRN Category");
                    }
                    else
                    {
                        // This catches any code without its own branch, such as -5, and also a
                        // positive count paired with a null or empty list.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }

                }
                else
                {
                    // Reached only when the validation check fails, before any date is rewritten
                    // or any service call is made.
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from date formatting or serialization, ends here.
                // The caller gets the generic error text while the details go only to the log.
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in TractorReceived", ex);
            }

            // Every path returns a Response object, so errors reach the caller through Type rather
            // than through an HTTP error status.
            return response;
        }

        /// <summary>
        /// Searches claims for packing slips as of an optional date, using the same id checks and
        /// count-code handling as the other search endpoints.
        /// </summary>
        [HttpPost]
        [Route("PackingSlipClaimSearch")]
        [ResponseType(typeof(Response))]
        public Response PackingSlipClaimSearch(M_PackingSlip_Claim_Search_Request req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // AsOnDate may be absent, but a supplied value must be a valid DD_MM_YYYY date. No
                // other filter field is checked here.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && (string.IsNullOrEmpty(req.AsOnDate) || Common.Common.IsValidDate(req.AsOnDate, Common.Common.DD_MM_YYYY)))
                {
                    if (string.IsNullOrEmpty(req.AsOnDate))
                    {
                        req.AsOnDate = null;
                    }
                    else
                    {
                        // The date is rewritten to YYYY_MM_DD, so "05-03-2024" in DD_MM_YYYY
                        // becomes "2024-03-05" before the service sees it, assuming the format
                        // constants use those separators.
                        req.AsOnDate = Common.Common.FormatDate(req.AsOnDate, Common.Common.DD_MM_YYYY, Common.Common.YYYY_MM_DD);
                    }

                    int totalRecords = 0;
                    // totalRecords starts at 0. If the service leaves it unchanged, the caller
                    // gets "No claim found." even when a list was returned.
                    var list = _ServiceManagementService.PackingSlipClaimSearch(req, ref totalRecords);
                    if (totalRecords > 0 && list != null && list.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                        response.Text = js.Serialize(list);
                    }
                    else if (totalRecords == 0)
                    {
                        // A zero count is reported as Fail with a plain message, not as an error.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "No claim found.");
                    }
                    else if (totalRecords == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (totalRecords == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in PackingSlipClaimSearch", ex);
            }

            return response;
        }

        /// <summary>
        /// Saves one or more packing slips, each with its claim parts. The result comes from the
        /// first item of the list the service returns, not from a record count.
        /// </summary>
        [HttpPost]
        [Route("SavePackingSlip")]
        [ResponseType(typeof(Response))]
        public Response SavePackingSlip(M_Save_Packing_Slip_Request req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // The request is rejected if any slip has a date that is not DD_MM_YYYY, a null
                // PartList, or a part whose ClaimPartId, PartId or Qty is zero. A slip with an
                // empty but non-null PartList passes, because the part test requires Any() first.
                // Negative quantities also pass. PackingSlipDate is not reformatted, so the
                // service receives it as sent.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 
                    && req.PackingSlipList != null && req.PackingSlipList.Any()
                    && !req.PackingSlipList.Any(wc => !Common.Common.IsValidDate(wc.PackingSlipDate, Common.Common.DD_MM_YYYY)
                    || ( wc.PartList == null || (wc.PartList !=null && wc.PartList.Any()
                    && wc.PartList.Any(wcp => wcp.ClaimPartId == 0 || wcp.PartId == 0 || wcp.Qty == 0) ))))
                {
                    // status is read only when the service returns no list. A returned list always
                    // takes precedence over this code.
                    int status = 0;
                    var list = _ServiceManagementService.SavePackingSlip(req, ref status);

                    // Only the first item's Status and Message are checked. For example, if the
                    // list holds two items and the first has Status 1, the whole list is returned
                    // as a success whatever the second item holds.
                    if (list != null && list.Any())
                    {
                        if (list.FirstOrDefault().Status > 0)
                        {
                            response.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer js = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                            response.Text = js.Serialize(list);
                        }
                        else
                        {
                            // When the first item's Status is zero or negative, its Message from
                            // the service becomes the failure text shown to the caller.
                            response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, list.FirstOrDefault().Message);
                        }
                        
                    }
                    else if (status == -99)
                    {
                        // With no list, -99 gives the Error code. A status of 0 has no branch of
                        // its own and falls to "Some issue occured".
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (status == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // This covers any slip or part that fails the nested checks above, as well as
                    // missing ids or an empty slip list.
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                // The log message names the endpoint so failures from different actions can be
                // told apart.
                log.Error("Error in SavePackingSlip", ex);
            }

            return response;
        }

        /// <summary>
        /// Returns previously saved packing slips for the given user, branch, dealer and company.
        /// No date is validated or converted on this endpoint.
        /// </summary>
        [HttpPost]
        [Route("PackingSlipHistory")]
        [ResponseType(typeof(Response))]
        public Response PackingSlipHistory(M_Get_Packing_Slip_History_Request req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // Only the four ids are checked. Any other filter fields pass to the service
                // unchanged.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0)
                {
                    int totalRecords = 0;
                    var list = _ServiceManagementService.PackingSlipHistory(req, ref totalRecords);
                    if (totalRecords > 0 && list != null && list.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                        response.Text = js.Serialize(list);
                    }
                    else if (totalRecords == 0)
                    {
                        // A zero count from the service produces this endpoint-specific message.
                        // The negative codes follow the same mapping as the other searches.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "No Packing Slip found.");
                    }
                    else if (totalRecords == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (totalRecords == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in PackingSlipHistory", ex);
            }

            return response;
        }

        /// <summary>
        /// Searches claims that are ready for Process LR as of an optional date. The handling
        /// matches PackingSlipClaimSearch apart from the service call.
        /// </summary>
        [HttpPost]
        [Route("ProcessLRClaimSearch")]
        [ResponseType(typeof(Response))]
        public Response ProcessLRClaimSearch(M_ProcessLR_Claim_Search_Request req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // A supplied AsOnDate must be a valid DD_MM_YYYY date, while an empty one means
                // the date is not filtered.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && (string.IsNullOrEmpty(req.AsOnDate) || Common.Common.IsValidDate(req.AsOnDate, Common.Common.DD_MM_YYYY)))
                {
                    if (string.IsNullOrEmpty(req.AsOnDate))
                    {
                        req.AsOnDate = null;
                    }
                    else
                    {
                        // The date is converted to YYYY_MM_DD, the same as the packing-slip claim
                        // search and unlike TractorReceived's FullDateDB.
                        req.AsOnDate = Common.Common.FormatDate(req.AsOnDate, Common.Common.DD_MM_YYYY, Common.Common.YYYY_MM_DD);
                    }

                    int totalRecords = 0;
                    // The service fills totalRecords, and the branches below read that value
                    // rather than the length of the list.
                    var list = _ServiceManagementService.ProcessLRClaimSearch(req, ref totalRecords);
                    if (totalRecords > 0 && list != null && list.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                        response.Text = js.Serialize(list);
                    }
                    else if (totalRecords == 0)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "No claim found.");
                    }
                    else if (totalRecords == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (totalRecords == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in ProcessLRClaimSearch", ex);
            }

            return response;
        }

        /// <summary>
        /// Saves Process LR entries and reports the result from the first returned item, in the
        /// same way as SavePackingSlip.
        /// </summary>
        [HttpPost]
        [Route("SaveProcessLR")]
        [ResponseType(typeof(Response))]
        public Response SaveProcessLR(M_Save_Process_LR_Request req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // Only the ids and a non-empty ProcessLRList are checked. Unlike SavePackingSlip,
                // no field inside the individual entries is validated here.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && req.ProcessLRList != null && req.ProcessLRList.Any())
                {

                    int status = 0;
                    // If the service returns a non-empty list, the status set through ref is
                    // ignored.
                    var list = _ServiceManagementService.SaveProcessLR(req, ref status);

                    if (list != null && list.Any())
                    {
                        // A positive Status on the first item makes the whole call a success, and
                        // the full list is serialized into Text.
                        if (list.FirstOrDefault().Status > 0)
                        {
                            response.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer js = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                            response.Text = js.Serialize(list);
                        }
                        else
                        {
                            // The first item's own Message is passed through as the failure text.
                            response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, list.FirstOrDefault().Message);
                        }

                    }
                    else if (status == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (status == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        // This is reached when no list is returned and status is neither -99 nor
                        // -1, including the initial value 0.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveProcessLR", ex);
            }

            return response;
        }

        /// <summary>
        /// Returns saved Process LR entries for the given user, branch, dealer and company, mapping
        /// the result codes in the same way as PackingSlipHistory.
        /// </summary>
        [HttpPost]
        [Route("ProcessLRHistory")]
        [ResponseType(typeof(Response))]
        public Response ProcessLRHistory(M_Get_Process_LR_History_Request req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // The four ids must be positive. No date or list fields are checked on this
                // endpoint.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0)
                {
                    int totalRecords = 0;
                    var list = _ServiceManagementService.ProcessLRHistory(req, ref totalRecords);
                    if (totalRecords > 0 && list != null && list.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                        response.Text = js.Serialize(list);
                    }
                    else if (totalRecords == 0)
                    {
                        // When the count is zero, the caller gets a Fail response with this
                        // message instead of an empty JSON array.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "No Process LR found.");
                    }
                    else if (totalRecords == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (totalRecords == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are caught here so the endpoint still returns a Response, with the
                // generic error text in Type and an empty Text.
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in ProcessLRHistory", ex);
            }

            return response;
        }

        #endregion

        #endregion
    }
}
