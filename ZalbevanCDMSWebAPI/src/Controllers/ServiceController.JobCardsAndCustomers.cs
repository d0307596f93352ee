/*
 * Exposes POST endpoints that save and fetch service job cards and look up a tractor's customer
 * details by chassis number. Every action follows the same path: it checks the request, calls the
 * matching method on the controller's `_ServiceManagementService`, and wraps the outcome in a
 * `Response`. On success, `Type` carries the success marker and `Text` carries the result
 * serialized to JSON. On failure, `Type` carries a fail-format string made from a `ResponseCode`
 * and a message, and `Text` stays empty. Exceptions are logged with the controller's `log` and
 * turned into an error `Response`, so callers always get a `Response` object rather than a thrown
 * fault.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Description;
using System.Net.Http;
using System.Web.Script.Serialization;

using log4net;

using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Service;

using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// Saves a batch of stage-one job card entries. The first returned row's Status decides the
        /// outcome for the whole batch.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveServiceJobCardStage1New")]
        public Response SaveServiceJobCardStage1New(List<M_SaveServiceJobCardStage1> req)
        {
            // `Text` starts as an empty string, so every failure path returns "" rather than null
            // in `Text`.
            Response res = new Response();
            res.Text = "";

            try
            {
                // Both a null list and an empty list are rejected as InvalidInput before the
                // service is called.
                if (req != null &&  ((List<M_SaveServiceJobCardStage1>)req).Any())
                {
                    log.Info(string.Format("SaveServiceJobCardStage1New: {0}", req));

                    var response = _ServiceManagementService.SaveServiceJobCardStage1New(req);

                    // A null or empty result from the service is reported as NoData rather than as
                    // a failure with a message.
                    if (response != null && response.Any())
                    {
                        // Only the first row's Status is checked. For example, returned statuses
                        // [1, -1] still give success, and both rows are serialized into `Text`.
                        // Statuses [0, 1] give failure with the first row's Message.
                        if (response.FirstOrDefault().Status >= 1)
                        {
                            res.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer js = new JavaScriptSerializer();
                            // Raising MaxJsonLength to Int32.MaxValue lifts JavaScriptSerializer's
                            // default size cap. Without it, a large result would make Serialize
                            // throw, and the catch below would turn that into an error response.
                            js.MaxJsonLength = Int32.MaxValue;
                            res.Text = js.Serialize(response);
                        }
                        else
                        {
                            // The failure text is the first row's own Message, so the service
                            // controls what the caller sees here.
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, response.FirstOrDefault().Message);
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
                // Any exception, whether from the service call or from serialization, becomes
                // ResponseCode.Error with the generic ErrorOccured message. Only the log keeps the
                // details.
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveServiceJobCardStage1", ex);
            }
            return res;
        }

        /// <summary>
        /// Fetches job cards for a user, company, dealer and branch. Unlike the save action, it has
        /// no Status check: any non-empty result counts as success.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceJobCardsNew")]
        public Response GetServiceJobCardsNew(M_Get_JobCards_Request req)
        {
            Response res = new Response();
            res.Text = "";

            try
            {
                // All four ids must be strictly positive. For example, UserId 5, CompanyId 1,
                // DealerId 3 and BranchId 0 returns InvalidInput without reaching the service.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0)
                {
                    var response = _ServiceManagementService.GetServiceJobCardsNew(req);

                    // A null or empty list is reported as NoData, so callers cannot tell "nothing
                    // found" apart from a service that returned null.
                    if (response != null && response.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        res.Text = js.Serialize(response);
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
                // Exceptions are converted to an error response here and never propagate to the
                // Web API pipeline.
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetServiceJobCards", ex);
            }
            return res;
        }

        /// <summary>
        /// Lists job cards with the same validation, success rule and error handling as
        /// GetServiceJobCardsNew. Only the service method called differs.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceJobCardsList")]
        public Response GetServiceJobCardsList(M_Get_JobCards_Request req)
        {
            Response res = new Response();
            res.Text = "";

            try
            {
                // The same four-id positivity rule applies. Other request fields are passed to the
                // service unchecked.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0)
                {
                    var response = _ServiceManagementService.GetServiceJobCardsList(req);

                    if (response != null && response.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        res.Text = js.Serialize(response);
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
                log.Error("Error in GetServiceJobCardsList", ex);
            }
            return res;
        }

        /// <summary>
        /// Fetches job cards using the extended request type. Only the four shared ids are
        /// validated here, and any other field goes to the service as-is.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceJobCardsById")]
        public Response GetServiceJobCardsById(M_Get_JobCards_Request_enh req)
        {
            Response res = new Response();
            res.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0)
                {
                    var response = _ServiceManagementService.GetServiceJobCardsById(req);

                    // Success depends only on the service returning at least one row. No per-row
                    // status is inspected.
                    if (response != null && response.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        res.Text = js.Serialize(response);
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
                log.Error("Error in GetServiceJobCardsById", ex);
            }
            return res;
        }

        /// <summary>
        /// Looks up customer details for a chassis. The service reports the outcome through a
        /// numeric Status and several text values returned by ref, and the chain below maps each
        /// Status to a caller-facing message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetTractorCustomerDetailsNew")]
        public Response GetTractorCustomerDetailsNew(M_GetTractorCustomerDetails req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                // Besides the four positive ids, ChasisNo must be non-null and non-empty. For
                // example, ChasisNo "" returns InvalidInput before any lookup.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && !string.IsNullOrEmpty(req.ChasisNo))
                {
                    // These locals must be definitely assigned before they can be passed by ref.
                    // If the service leaves them untouched, Status stays 0 and the strings stay
                    // empty.
                    int Status = 0;
                    string Diler_Name = string.Empty;
                    string JC_No = string.Empty;
                    string User_Type = string.Empty;
                    string AssignTo_Filter = string.Empty;

                    // The ref arguments are positional, in the order dealer name, user type, job
                    // card number, assign-to filter. Reordering them here would route the wrong
                    // value into the messages below.
                    var response = _ServiceManagementService.GetTractorCustomerDetailsNew(req, ref Status, ref Diler_Name, ref User_Type, ref JC_No, ref AssignTo_Filter);

                    // Status is logged after the call so every lookup outcome, including failures,
                    // is recorded.
                    log.Info(string.Format("Start GetTractorCustomerDetailsNew: {0}", Status));

                    // Success needs both a positive Status and a non-empty result. A positive
                    // Status with an empty list matches none of the negative codes and falls
                    // through to the generic "Some issue occured." message.
                    if (Status > 0 && response != null && response.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        res.Text = js.Serialize(response);
                    }
                    else if (Status == -99)
                    {
                        // -99 is the only Status reported with ResponseCode.Error rather than
                        // Fail. It uses the same text as the exception path.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Status == -1)
                    {
                        // -1 is reported with the shared InvalidUser message rather than a
                        // chassis-specific one.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Status == -2 && Diler_Name != "")
                    {
                        // Each paired code tests the dealer-name variant first. If the plain
                        // Status check came first, the variant that names the dealer would never
                        // be reached.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor billed to " + Diler_Name);
                    }
                    else if (Status == -2)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chassis Number.");
                    }
                    else if (Status == -3)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Please activate warranty for this chassis through Mera Zalbevan application.");
                    }
                    else if (Status == -4 && Diler_Name != "")
                    {
                        // JC_No is inserted as returned. For example, Status -4 with JC_No "123"
                        // and an empty dealer name yields "Job Card 123 already in 'Open' Stage
                        // for this Chassis number."
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Job Card " + JC_No + " already in 'Open' Stage for this Chassis number with " + Diler_Name + ".");
                    }
                    else if (Status == -4)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Job Card " + JC_No + " already in 'Open' Stage for this Chassis number.");
                    }
                    else if (Status == -5 && Diler_Name != "")
                    {
                        // -5 and -6 produce identical texts, so a caller cannot tell them apart
                        // from the message alone.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard  " + JC_No + " already in 'Close' Stage for this Chassis number with " + Diler_Name + ".");
                    }
                    else if (Status == -5)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard  " + JC_No + " already in 'Close' Stage for this Chassis number.");
                    }
                    else if (Status == -6 && Diler_Name != "")
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard  " + JC_No + " already in 'Close' Stage for this Chassis number with " + Diler_Name + ".");
                    }
                    else if (Status == -6)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard  " + JC_No + " already in 'Close' Stage for this Chassis number.");
                    }
                    else if (Status == -7 && Diler_Name != "")
                    {
                        // -7 reports that the job card has reached the proforma invoice stage,
                        // naming the dealer only when one was returned.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard " + JC_No + " already in 'Proforma Invoice' with " + Diler_Name + ".");
                    }
                    else if (Status == -7)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard " + JC_No + " already in 'Proforma Invoice'.");
                    }
                    //Installation Pending
                    else if (Status == -8)
                    {
                        // -8 uses AssignTo_Filter, not Diler_Name, to say whom the installation is
                        // pending with.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Installation is Pending from " + AssignTo_Filter);
                    }
                    else if (Status == -9)
                    {
                        // The codes from -9 to -15 use fixed texts and ignore every value returned
                        // by ref.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is pending for PDI.");
                    }
                    else if (Status == -10)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number already in stock.");
                    }
                    else if (Status == -11)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is already alloted or transferred.");
                    }
                    //Sales Return
                    else if (Status == -12)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is in sale return process.");
                    }
                    else if (Status == -13)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor Sales Returned /Advance returned please go through the sale process for Opening the Job Card.");
                    }
                    else if (Status == -14)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor Billed to you please do the receiving and sale process");
                    }
                    else if (Status == -15)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor received but pending for PDI and Sales process");
                    }
                    else if (Status == -16)
                    {
                        // Unlike the paired codes, -16, -17, -19 and -23 insert Diler_Name without
                        // an empty check. An empty name gives text such as "This Tractor received
                        // at  but PDI is pending".
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor received at " + Diler_Name + " but PDI is pending");
                    }
                    else if (Status == -17)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Installation is Pending with " + Diler_Name + " for this tractor.");
                    }
                    else if (Status == -18)
                    {
                        // -18 and -14 both point the user back to their own receiving or sale
                        // process and name no dealer.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is in your Stock please do the sale process");
                    }
                    else if (Status == -19)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is in " + Diler_Name + " stock.");
                    }
                    else if (Status == -20)
                    {
                        // -20 and -21 reject the serial number itself, with -21 covering a farm
                        // machinery serial chosen instead of a tractor chassis.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor Serial No is not Registered in Zalbevan.");
                    }
                    else if (Status == -21)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Tractor Chassis Number. You may have selected the Farm machinery Serial number.");
                    }
                    else if (Status == -22)
                    {
                        // -22 and -23 separate a tractor transferred to the caller from one
                        // transferred to another dealer, and only the latter names that dealer.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to you check Dealer option in Receiving section");
                    }
                    else if (Status == -23)
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to " + Diler_Name + " dealer");
                    }
                    else
                    {
                        // This branch catches every unlisted Status. That includes 0, which is the
                        // initial value if the service never sets Status, any code below -23, and
                        // any positive Status that came with an empty result.
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured.");
                    }
                }
                else
                {
                    // This branch covers a null request, any non-positive id, or a missing chassis
                    // number.
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {
                // An exception thrown by the lookup or by serialization ends here. The ref values
                // gathered so far are discarded and only the error code is returned.
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorCustomerDetails", ex);
            }
            return res;
        }

    }
}
