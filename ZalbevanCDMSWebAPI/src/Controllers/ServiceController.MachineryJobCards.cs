/*
 * Serves the machinery service endpoints: the customer lookup by chassis number, job card queries,
 * first-stage job card saves, jobs at invoice, and service invoice queries and saves. Each action
 * runs the same pipeline: it starts a Response with empty Text, checks the request, calls the
 * matching method on the class's _ServiceManagementService field, and maps the outcome onto
 * Response.Type. On success, Type is the shared success marker and Text is the result list as
 * JSON. On failure, Type is FailResponseFormat filled with a Fail or Error code and a message. Any
 * exception is caught, logged through the class's log field, and returned as an Error response
 * rather than thrown to the client.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using log4net;
using System.Web;
using System;
using Zalbevan.CDMS.Service.Contracts.Sales;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region [ ************MACHINERY ALL API************************ ]
        /// <summary>
        /// Returns customer details for one machinery, looked up by ChasisNo. The service returns a
        /// list and also sets four ref values: Status, BillToNumber, BillToName and
        /// OpeningJobCardNumber. Those values choose and fill the failure message from a fixed
        /// ladder of status codes.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetMachineryCustomerDetailsNew")]
        public Response GetMachineryCustomerDetailsNew(M_GetTractorCustomerDetails req)
        {
            Response res = new Response();
            // Text starts as an empty string, so every failure path returns "" rather than null.
            // Only the success branch overwrites it with JSON.
            res.Text = "";
            try
            {
                // All four ids must be strictly positive and ChasisNo must be non-empty. Otherwise
                // the service is never called and InvalidInput is returned. For example, a
                // BranchId of 0 or a null request stops here.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && !string.IsNullOrEmpty(req.ChasisNo))
                {
                    // These four locals are initialised because C# requires ref arguments to be
                    // definitely assigned. The service overwrites them, and the branches below
                    // read them to build the messages.
                    int Status = 0;
                    string BillToNumber = string.Empty;
                    string BillToName = string.Empty;
                    string OpeningJobCardNumber = string.Empty;
                    List<M_GetTractorCustomerDetailsResponse> objM_GetInvoices = _ServiceManagementService.GetMachineryCustomerDetailsNew(req, ref Status, ref BillToNumber, ref BillToName, ref OpeningJobCardNumber);
                    // Success needs both a positive Status and a non-empty list. A Status of 1
                    // with an empty or null list matches none of the negative codes below and
                    // falls through to "Some issue occured.".
                    if (Status > 0 && objM_GetInvoices != null && objM_GetInvoices.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                        // Raising MaxJsonLength stops JavaScriptSerializer from throwing on large
                        // result lists that exceed its default length limit. The same setting is
                        // repeated in every success branch of this controller.
                        json_serializer.MaxJsonLength = Int32.MaxValue;
                        res.Text = json_serializer.Serialize(objM_GetInvoices);
                    }
                    else if (Status == -99)
                    {
                        // -99 is reported with ResponseCode.Error, not Fail. This separates a
                        // server-side fault from a business rule rejection, which all the other
                        // codes are.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Status == -1)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Status == -2 && BillToNumber != "")
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This machinery is billed to " + BillToNumber + " on " + BillToName + ".");
                    }
                    else if (Status == -2)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Machinery Number.");
                    }
                    else if (Status == -3)
                    {
                        // The open, closed and proforma messages embed OpeningJobCardNumber as the
                        // service set it. If the service left it empty, the message shows a blank
                        // where the number would be.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Job Card " + OpeningJobCardNumber + " already in 'Open' Stage for this Machinery number.");
                    }
                    else if (Status == -4)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard  " + OpeningJobCardNumber + " already in 'Close' Stage for this Machinery number.");
                    }
                    else if (Status == -5)
                    {
                        // Status -5 produces exactly the same text as -4, so a client reading only
                        // the message cannot tell the two codes apart.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard  " + OpeningJobCardNumber + " already in 'Close' Stage for this Machinery number.");
                    }
                    else if (Status == -6)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard " + OpeningJobCardNumber + " already in 'Proforma Invoice'.");
                    }
                    else if (Status == -7)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Installation is Pending with you for this machinery.");
                    }
                    else if (Status == -8)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Machinery Number is pending for PDI.");
                    }
                    else if (Status == -9)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Machinery Number already in stock.");
                    }
                    else if (Status == -10)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Machinery Number is already alloted or transferred.");
                    }
                    else if (Status == -11)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Machinery Number is in sale return process.");
                    }
                    else if (Status == -12)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor Sales Returned /Advance returned please go through the sale process for Opening the Job Card.");
                    }
                    else if (Status == -13)
                    {
                        // -13 names only BillToName. The -15, -16 and -18 messages below embed
                        // BillToNumber instead, so each message depends on a different ref value
                        // from the service call.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Machinery is billed to you on " + BillToName + ".");
                    }
                    else if (Status == -14)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Machinery is received by you but PDI is pending.");
                    }
                    else if (Status == -15)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Machinery is received by " + BillToNumber + " but PDI is pending.");
                    }
                    else if (Status == -16)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Installation is Pending with " + BillToNumber + " for this tractor.");
                    }
                    else if (Status == -17)
                    {
                        // -17 covers the caller's own stock, while -18 below covers another
                        // party's stock named by BillToNumber.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This machinery is in your stock. Please do sales process before opening Job Card.");
                    }
                    else if (Status == -18)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Machinery is in " + BillToNumber + " stock.");
                    }
                    else if (Status == -19)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Machinery Serial No is not Registered in Zalbevan.");
                    }
                    else if (Status == -20)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Farm machinery Serial Number. You may have selected the Tractor Chassis number.");
                    }
                    else
                    {
                        // This branch catches Status 0, any positive Status returned with an empty
                        // or null list, and any code not listed above, for example -21.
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
                // Any exception ends here, including one from the service call or from
                // serialization. The client gets a generic Error response, and the exception
                // details go only to the log.
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetMachineryCustomerDetailsNew", ex);
            }
            return res;
        }

        /// <summary>
        /// Returns job cards for a user, company, dealer and branch. The four ids must all be
        /// positive. A null or empty result is reported as a NoData failure, not as success with an
        /// empty JSON array.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceJobCardsNewMachinery")]
        public Response GetServiceJobCardsNewMachinery(M_Get_JobCards_Request req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0
                    && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0)
                {
                    List<M_GetServiceJobCardsResponse> objM_GetInvoices = _ServiceManagementService.GetServiceJobCardsNewMachinery(req);
                    if (objM_GetInvoices != null && objM_GetInvoices.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                        json_serializer.MaxJsonLength = Int32.MaxValue;
                        res.Text = json_serializer.Serialize(objM_GetInvoices);
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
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
                // The logged label omits the "NewMachinery" part of the action name, so log
                // searches must use this exact text.
                log.Error("Error in GetServiceJobCards", ex);
            }
            return res;
        }

        /// <summary>
        /// Takes the extended request type M_Get_JobCards_Request_enh. It applies only the same
        /// four positive-id checks, so any other fields that request carries are passed to the
        /// service unvalidated here.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceJobCardsByIdMachinery")]
        public Response GetServiceJobCardsByIdMachinery(M_Get_JobCards_Request_enh req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0
                    && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0)
                {
                    List<M_GetServiceJobCardsResponse> objM_GetInvoices = _ServiceManagementService.GetServiceJobCardsByIdMachinery(req);
                    if (objM_GetInvoices != null && objM_GetInvoices.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                        json_serializer.MaxJsonLength = Int32.MaxValue;
                        res.Text = json_serializer.Serialize(objM_GetInvoices);
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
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
                // The log label here is "GetServiceJobCardsById", not the route name.
                log.Error("Error in GetServiceJobCardsById", ex);
            }
            return res;
        }

        /// <summary>
        /// Checks input the same way as GetServiceJobCardsNewMachinery, but returns the list-shaped
        /// M_GetServiceJobCardsListResponse items.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceJobCardsListMachinery")]
        public Response GetServiceJobCardsListMachinery(M_Get_JobCards_Request req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0
                    && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0)
                {
                    List<M_GetServiceJobCardsListResponse> objM_GetInvoices = _ServiceManagementService.GetServiceJobCardsListMachinery(req);
                    if (objM_GetInvoices != null && objM_GetInvoices.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                        json_serializer.MaxJsonLength = Int32.MaxValue;
                        res.Text = json_serializer.Serialize(objM_GetInvoices);
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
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
                // The log label here is "GetServiceJobCardsList", without the Machinery suffix.
                log.Error("Error in GetServiceJobCardsList", ex);
            }
            return res;
        }

        /// <summary>
        /// Saves first-stage job card data from a list of items. This layer checks only that the
        /// list is non-null and non-empty. It checks no ids, so any per-item validation must happen
        /// in the service call.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveServiceJobCardStage1NewMachinery")]
        public Response SaveServiceJobCardStage1NewMachinery(List<M_SaveServiceJobCardStage1> req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    log.Info(string.Format("SaveServiceJobCardStage1NewMachinery: {0}", req));
                    List<M_SaveServiceJobCardStage1Response> objM_SaveJobCardStage1Response = _ServiceManagementService.SaveServiceJobCardStage1NewMachinery(req);
                    if (objM_SaveJobCardStage1Response != null && objM_SaveJobCardStage1Response.Any())
                    {
                        // Only the first response element decides the outcome. If its Status is 1
                        // or more, the whole list is returned as JSON. Otherwise its Message
                        // becomes the failure text, and the statuses of later elements are not
                        // examined.
                        if (objM_SaveJobCardStage1Response.FirstOrDefault().Status >= 1)
                        {
                            res.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                            json_serializer.MaxJsonLength = Int32.MaxValue;
                            res.Text = json_serializer.Serialize(objM_SaveJobCardStage1Response);
                        }
                        else
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, objM_SaveJobCardStage1Response.FirstOrDefault().Message);
                        }
                    }
                    else
                    {
                        // An empty or null response from the service is reported as NoData, even
                        // though this is a save operation.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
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
                log.Error("Error in SaveServiceJobCardStage1NewMachinery", ex);
            }
            return res;
        }

        /// <summary>
        /// Lists service invoices within an optional date range. Ids are checked first, then dates.
        /// The request's FromDate and ToDate are rewritten into the database format before the
        /// service call, so the service receives converted values, not what the client sent.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceInvoicesMachinery")]
        public Response GetServiceInvoicesMachinery(M_GetServiceInvoices req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // Each date may be empty or must be valid in the YYYY_MM_DD format. One
                    // invalid date, for example ToDate in the wrong layout, sends the whole
                    // request to the InvalidInput branch further down, even when the ids are fine.
                    if ((string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.YYYY_MM_DD)) && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.YYYY_MM_DD)))
                    {
                        if (string.IsNullOrEmpty(req.FromDate))
                        {
                            // A missing FromDate becomes MinDateDB, which leaves the lower end of
                            // the range open.
                            req.FromDate = Common.Common.MinDateDB;
                        }
                        else
                        {
                            // FormatDate converts a date that passed the check from the request
                            // format into FullDateDB, the format the service receives.
                            req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB);
                        }
                        if (string.IsNullOrEmpty(req.ToDate))
                        {
                            // A missing ToDate becomes the current server local time. Formatting
                            // with InvariantCulture keeps the digits and separators independent of
                            // the server's culture settings.
                            req.ToDate = System.DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB);
                        }
                        List<M_GetServiceInvoicesResponse> objM_GetInvoices = _ServiceManagementService.GetServiceInvoicesMachinery(req);
                        if (objM_GetInvoices != null && objM_GetInvoices.Any())
                        {
                            res.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                            json_serializer.MaxJsonLength = Int32.MaxValue;
                            res.Text = json_serializer.Serialize(objM_GetInvoices);
                        }
                        else
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                    else
                    {
                        // This branch is reached only when the ids passed but a date failed
                        // validation. It returns the same InvalidInput text as the id check, so
                        // the client cannot tell which one failed.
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
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetServiceInvoicesMachinery", ex);
            }
            return res;
        }

        /// <summary>
        /// Saves service invoices and uses the same result rule as the stage-one save: the Status
        /// of the first returned element decides, and its Message becomes the failure text when
        /// that Status is below 1.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveServiceInvoiceMachinery")]
        public Response SaveServiceInvoiceMachinery(List<M_SaveServiceInvoice> req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    List<M_SaveServiceInvoiceResponse> objM_SaveServiceInvoice = _ServiceManagementService.SaveServiceInvoiceMachinery(req);
                    if (objM_SaveServiceInvoice != null && objM_SaveServiceInvoice.Any())
                    {
                        if (objM_SaveServiceInvoice.FirstOrDefault().Status >= 1)
                        {
                            res.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                            json_serializer.MaxJsonLength = Int32.MaxValue;
                            res.Text = json_serializer.Serialize(objM_SaveServiceInvoice);
                        }
                        else
                        {
                            // The failure text comes straight from the service's Message, so it
                            // reaches the client unchanged.
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, objM_SaveServiceInvoice.FirstOrDefault().Message);
                        }
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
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
                log.Error("Error in SaveServiceInvoiceMachinery", ex);
            }
            return res;
        }

        

        /// <summary>
        /// Saves job card jobs at the invoice stage. The service returns the resulting jobs and
        /// sublets and reports the outcome through a ref Status. Success needs a positive Status
        /// and a non-empty list.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveJobcardJobsAtInvoiceNewMachinery")]
        public Response SaveJobcardJobsAtInvoiceNewMachinery(List<M_SaveJobcardStage2> req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    int Status = 0;
                    // Status is initialised to 0 so it can be passed by ref. If the service leaves
                    // it at 0, the NoData branch below is taken.
                    List<M_GetJobsAndSublets> lstM_GetJobsAndSublets = _ServiceManagementService.SaveJobcardJobsAtInvoiceNewMachinery(req, ref Status);
                    if (Status > 0 && lstM_GetJobsAndSublets != null && lstM_GetJobsAndSublets.Any())
                    {
                        if (lstM_GetJobsAndSublets != null && lstM_GetJobsAndSublets.Any())
                        {
                            res.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                            json_serializer.MaxJsonLength = Int32.MaxValue;
                            res.Text = json_serializer.Serialize(lstM_GetJobsAndSublets);
                        }
                        else
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                    else if (Status == 0)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                    else if (Status == -99)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Status == -1)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        // This branch handles a positive Status returned with an empty or null
                        // list, for example Status 1 and no rows, and also any negative code other
                        // than -1 and -99.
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
                // Exceptions are logged under this action's name and returned as a generic Error
                // response.
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveJobcardJobsAtInvoiceNewMachinery", ex);
            }
            return res;
        }
        #endregion

    }
}
