/*
 * Exposes HTTP POST actions for taking machinery into a dealer branch's stock (GRN) and for
 * recording and reporting pre-delivery inspections. Each action checks that the user, branch,
 * company and dealer ids are positive, plus any fields that action needs, and only then calls the
 * controller's _ServiceManagementService, or the GetMachineryPDIPDFUrl helper for the PDF. Integer
 * result codes from those calls are mapped to messages through FailResponseFormat and placed in
 * the response's Type, while successful data goes into Text, usually as JSON from
 * JavaScriptSerializer. Each action wraps its work in a try/catch that logs through log and
 * returns a generic ErrorOccured response instead of letting the exception escape.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using static Zalbevan.CDMS.Common.Common;
using Account = Zalbevan.CDMS.BusinessModel.Account;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// Service
    /// </summary>
    public partial class ServiceController : ApiController
    {
        #region GRN
        /// <summary>
        /// Get Machinery Receiving Details
        /// </summary>
        /// <remarks>
        /// ChasisStatus should be sent as 1.
        /// </remarks>
        /// <param name="req">Get Machinery Details Request</param>
        /// <returns>Get Machinery Receiving Response</returns>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("GetMachineryReceivingDetails")]
        public Account.Response GetMachineryReceivingDetails(M_GetTractorCustomerDetails req)
        {
            // Text is set to an empty string first, so every failure response carries "" rather
            // than null; only the success branches overwrite it.
            Account.Response oR = new Account.Response();
            oR.Text = "";
            try
            {
                // The service is called only when all four ids are positive and ChasisNo is
                // non-empty; a request with UserId 0, for example, goes straight to the
                // InvalidInput branch at the bottom.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && !string.IsNullOrEmpty(req.ChasisNo))
                {
                    // result and fromDealerName are filled by the service through ref;
                    // fromDealerName starts as "NA", so the messages for -3, -9, -10 and -14 read
                    // "'NA'" if the service leaves it unchanged.
                    int result = 0;
                    string fromDealerName = "NA";
                    // A missing category is replaced with "B" on the request object itself, so the
                    // service always receives a non-empty GRNCategoryCode.
                    if (string.IsNullOrEmpty(req.GRNCategoryCode))
                    {
                        req.GRNCategoryCode = "B";
                    }
                    var ObjMachineryReceivingDetails = _ServiceManagementService.GetTractorReceivingDetailsMachinery(req, ref result, ref fromDealerName);
                    // Success needs both a positive code and a non-null object: a call returning
                    // result 5 with a null object matches none of the negative codes below and
                    // ends in the final "Some issue occured" branch.
                    if (result > 0 && ObjMachineryReceivingDetails != null)
                    {
                        oR.Type = SuccessResponse;
                        // MaxJsonLength is raised to int.MaxValue because JavaScriptSerializer
                        // throws when the output exceeds its default length limit, which would
                        // land in the catch block.
                        JavaScriptSerializer ser = new JavaScriptSerializer();
                        ser.MaxJsonLength = int.MaxValue;
                        oR.Text = ser.Serialize(ObjMachineryReceivingDetails);
                    }
                    else if (result == -99)
                    {
                        // -99 is the only code here reported with ResponseCode.Error; every other
                        // negative code uses ResponseCode.Fail.
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (result == -1)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (result == -2)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Machinery Number is pending for PDI");
                    }
                    else if (result == -3)
                    {
                        // The dealer name returned by the service is inserted into the message,
                        // telling the user which dealer holds the unit.
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Machinery number is in '" + fromDealerName + "'  dealer's stock. Please perform Stock Transfer.");
                    }
                    else if (result == -4)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Machinery Number already in stock.");
                    }
                    else if (result == -5)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Machinery Number already in stock at another branch.");
                    }
                    else if (result == -6)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Machinery Number is pending for PDI at another branch.");
                    }
                    else if (result == -7)
                    {
                        // Codes -7 and -8 come from the service's check of the scanned number
                        // against the SAP table: not found there, or marked as sold there.
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Scanned Tractor Machinery not in SAP Table.");
                    }
                    else if (result == -8)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Scanned Tractor Machinery marked as sold in SAP Table.");
                    }
                    else if (result == -9)
                    {
                        // -9 and -10 share fromDealerName but differ in wording, naming a
                        // dealership for -9 and a branch for -10.
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Machinery Number is transferred to '" + fromDealerName + "' Dealership");
                    }
                    else if (result == -10)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Machinery Number is transferred to '" + fromDealerName + "' Branch");
                    }
                    else if (result == -11)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "No Transfer found for this Machinery Number");
                    }
                    else if (result == -12)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Machinery Number already received but not available in stock(Alloted or Transferred).");
                    }
                    else if (result == -13)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Machinery Number is not billed to your dealership.");
                    }
                    else if (result == -14)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Machinery Number is billed to '" + fromDealerName + "'  Dealership");
                    }
                    else
                    {
                        // Any code not listed above, such as 0 or -15, falls through to this
                        // generic message.
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Reached when req is null, any id is zero or negative, or ChasisNo is empty.
                    oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // The catch covers the service call and the serialization; the client gets only
                // the generic message, while the exception detail goes to the log.
                oR.Type = string.Format(FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetMachineryReceivingDetails", ex);
            }
            return oR;
        }

        /// <summary>
        /// SaveMachineryReceiving
        /// </summary>
        /// <remarks>
        /// ChasisStatus should be sent as 1.
        /// </remarks>
        /// <param name="req">Save Request</param>
        /// <returns>Response</returns>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("SaveMachineryReceiving")]
        public Account.Response SaveMachineryReceiving(M_SaveTractorReceiving req)
        {
            Account.Response oR = new Account.Response();
            oR.Text = "";
            try
            {
                // Uses the same input gate as GetMachineryReceivingDetails, but GRNCategoryCode is
                // not defaulted here, so the request reaches the service as sent.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 &&
                    !string.IsNullOrEmpty(req.ChasisNo))
                {
                    // The service returns a single status integer, with no ref channel and no
                    // object to serialize.
                    var status = _ServiceManagementService.SaveTractorReceivingMachinery(req);
                    if (status > 0)
                    {
                        oR.Type = SuccessResponse;
                        // On success Text holds the positive status as plain text, e.g. 42 becomes
                        // "42", not JSON.
                        oR.Text = status.ToString();
                    }
                    else if (status == -99)
                    {
                        // Here -99 is reported with ResponseCode.Fail, so callers of this action
                        // see the Fail code even for the service's error result.
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (status == -1)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (status == -2)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Invalid To Branch");
                    }
                    else if (status == -3)
                    {
                        // -3 signals the chassis is already received or in stock, so saving the
                        // same number twice is reported here rather than creating a second record.
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "This Chassis Number is already received/in stock.");
                    }
                    else if (status == -4)
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Invalid Tractor Receiving.");
                    }
                    else if (status == -5)
                    {
                        // The receiving-date check is done by the service; this action only passes
                        // the value through without checking it.
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "ReceivingDate cannot be greater than current date");
                    }
                    else
                    {
                        // Zero and any negative code not listed above end here.
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                oR.Type = string.Format(FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveMachineryReceiving", ex);
            }
            return oR;
        }


        /// <summary>
        /// TractorReceived
        /// </summary>
        /// <param name="req">Search Request</param>
        /// <returns>Get Tractor Received Response</returns>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("TractorReceivedMachinery")]
        public Account.Response TractorReceivedMachinery(M_Get_Tractor_Received_Request req)
        {
            Account.Response oR = new Account.Response();
            oR.Text = "";
            try
            {
                // GRNCategory is checked with IsNullOrWhiteSpace, so a value of "  " is rejected
                // here, unlike the IsNullOrEmpty checks on ChasisNo elsewhere.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && !string.IsNullOrWhiteSpace(req.GRNCategory)
                    )
                {
                    // Both dates are optional, but when present they must parse as DD_MM_YYYY; a
                    // bad FromDate is answered by the else at 291 and a bad ToDate by the else at
                    // 286, both as InvalidInput.
                    if (string.IsNullOrEmpty(req.FromDate) || IsValidDate(req.FromDate, DD_MM_YYYY))
                    {
                        if (string.IsNullOrEmpty(req.ToDate) || IsValidDate(req.ToDate, DD_MM_YYYY))
                        {
                            #region Converting Dates
                            if (string.IsNullOrEmpty(req.FromDate))
                            {
                                // An empty date is normalised to null, so the service receives
                                // null for a missing bound rather than an empty string.
                                req.FromDate = null;
                            }
                            else
                            {
                                // Valid dates are rewritten in place from DD_MM_YYYY to FullDateDB
                                // format, so the service only ever sees the database format.
                                req.FromDate = FormatDate(req.FromDate, DD_MM_YYYY, FullDateDB);
                            }
                            if (string.IsNullOrEmpty(req.ToDate))
                            {
                                req.ToDate = null;
                            }
                            else
                            {
                                req.ToDate = FormatDate(req.ToDate, DD_MM_YYYY, FullDateDB);
                            }
                            #endregion

                            int result = 0;
                            List<M_Tractor_Received> ObjTractorReceived;
                            // IsPending chooses between the list of machinery not yet received and
                            // the list already received; both calls report through the same result
                            // code.
                            if (req.IsPending)
                            {
                                ObjTractorReceived = _ServiceManagementService.GetNonRecievedMachinery(req, ref result);
                            }
                            else
                            {
                                ObjTractorReceived = _ServiceManagementService.MachineryReceived(req, ref result);
                            }

                            // Success needs a positive code and a non-empty list; a result of 3
                            // with an empty list matches none of the branches below and returns
                            // "Some issue occured".
                            if (result > 0 && ObjTractorReceived != null && ObjTractorReceived.Any())
                            {
                                oR.Type = SuccessResponse;
                                JavaScriptSerializer ser = new JavaScriptSerializer();
                                ser.MaxJsonLength = int.MaxValue;
                                oR.Text = ser.Serialize(ObjTractorReceived);
                            }
                            else if (result == 0)
                            {
                                // Only this action treats result 0 as "No record found"; in the
                                // receiving and save actions 0 falls into the generic message.
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "No record found.");
                            }
                            else if (result == -99)
                            {
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                            }
                            else if (result == -1)
                            {
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                            }
                            else if (result == -2)
                            {
                                // -2 means the service rejected the GRNCategory value, which this
                                // action checks only for being non-blank.
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Invalid GRN Category");
                            }
                            else
                            {
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                            }
                        }
                        else
                        {
                            // Reached when ToDate is present but does not parse as DD_MM_YYYY.
                            oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        }
                    }
                    else
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    // Reached when req is null, an id is not positive or GRNCategory is blank.
                    oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                oR.Type = string.Format(FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in TractorReceivedMachinery", ex);
            }
            return oR;
        }
        #endregion

        #region PDI
        /// <summary>
        /// Get Machinery PDI List
        /// </summary>
        /// <param name="req">Get PDI Request</param>
        /// <returns>Get PDI Response</returns>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("GetMachineryPDIList")]
        public Account.Response GetMachineryPDIList(M_GetPdiDetails req)
        {
            Account.Response oR = new Account.Response();
            oR.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // Unlike TractorReceivedMachinery, dates here are validated in FullDateDB
                    // format and passed on unchanged, so callers must already send the database
                    // format.
                    if (string.IsNullOrEmpty(req.FromDate) || IsValidDate(req.FromDate, FullDateDB))
                    {
                        if (string.IsNullOrEmpty(req.ToDate) || IsValidDate(req.ToDate, FullDateDB))
                        {
                            #region Convert Date
                            if (string.IsNullOrEmpty(req.FromDate))
                            {
                                // A missing FromDate becomes MinDateDB and a missing ToDate
                                // becomes the current time, so the service always receives both
                                // bounds, unlike the null values passed by
                                // TractorReceivedMachinery.
                                req.FromDate = MinDateDB;
                            }
                            if (string.IsNullOrEmpty(req.ToDate))
                            {
                                // InvariantCulture keeps the produced string in the FullDateDB
                                // pattern whatever the server's culture; the time is the server's
                                // local clock.
                                req.ToDate = DateTime.Now.ToString(FullDateDB, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            #endregion
                            // This service call returns no result code, so only whether the list
                            // is null or empty decides the outcome.
                            List<M_GetPdiDetailsResponse> ObjMachineryPDIDetails = _ServiceManagementService.GetMachineryPDIList(req);
                            if (ObjMachineryPDIDetails != null && ObjMachineryPDIDetails.Any())
                            {
                                oR.Type = SuccessResponse;
                                JavaScriptSerializer ser = new JavaScriptSerializer();
                                ser.MaxJsonLength = int.MaxValue;
                                oR.Text = ser.Serialize(ObjMachineryPDIDetails);
                            }
                            else
                            {
                                // A null list and an empty list both return NoData with
                                // ResponseCode.Fail.
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                            }
                        }
                        else
                        {
                            oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        }
                    }
                    else
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                oR.Type = string.Format(FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetMachineryPDIList", ex);
            }
            return oR;
        }

        /// <summary>
        /// Add Jobcard Service PDI
        /// </summary>
        /// <remarks>
        /// PDIStatus Enum
        /// Pass,Fail
        /// 0,1
        /// </remarks>
        /// <param name="req">Add Jobcard Service PDI request</param>
        /// <returns>Add Jobcard Service PDI Response</returns>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("SaveMachineryServicePDI")]
        public Account.Response SaveMachineryServicePDI(M_AddServiceJobCard req)
        {
            Account.Response oR = new Account.Response();
            oR.Text = "";
            // The serializer is created before the try block but is used only in the success
            // branch.
            JavaScriptSerializer ser = new JavaScriptSerializer();
            ser.MaxJsonLength = int.MaxValue;
            try
            {
                // PDIDate must parse in FullDateDB format and PDIStatus must be non-empty before
                // the value check below is made.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && 
                    !string.IsNullOrEmpty(req.ChasisNo) && IsValidDate(req.PDIDate, FullDateDB) && !string.IsNullOrEmpty(req.PDIStatus))
                {
                    // PDIStatus is compared as an exact string, so only "0" or "1" pass; values
                    // such as "2" or " 0" return InvalidInput without calling the service.
                    if (req.PDIStatus == "0" || req.PDIStatus == "1")
                    {
                        // The service returns an object that carries its own Result code, in place
                        // of a separate ref integer.
                        M_AddServiceJobCardResponse ObjMachineryServicePDI = _ServiceManagementService.AddMachineryServicePDI(req);
                        if (ObjMachineryServicePDI != null)
                        {
                            if (ObjMachineryServicePDI.Result > 0)
                            {
                                oR.Type = SuccessResponse;
                                // On success the whole response object, including its Result
                                // field, is serialized into Text.
                                oR.Text = ser.Serialize(ObjMachineryServicePDI);
                            }
                            else if (ObjMachineryServicePDI.Result == -99)
                            {
                                // As in SaveMachineryReceiving, -99 is reported here with
                                // ResponseCode.Fail.
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                            }
                            else if (ObjMachineryServicePDI.Result == -1)
                            {
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                            }
                            else if (ObjMachineryServicePDI.Result == -2)
                            {
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Invalid Chassis Number");
                            }
                            else if (ObjMachineryServicePDI.Result == -3)
                            {
                                // -3 and -4 reject the mechanic and the bay named in the job card.
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Invalid Mechanic");
                            }
                            else if (ObjMachineryServicePDI.Result == -4)
                            {
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Invalid Bay");
                            }
                            else
                            {
                                oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                            }
                        }
                        else
                        {
                            // A null object from the service is reported as NoData, not as an
                            // error.
                            oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                    else
                    {
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                oR.Type = string.Format(FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveMachineryServicePDI", ex);
            }
            return oR;
        }

        /// <summary>
        /// Get Machinery PDI PDF
        /// </summary>
        /// <param name="req">Request</param>
        /// <returns>PDFUrl</returns>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("GetMachineryPDIPDF")]
        public Account.Response GetMachineryPDIPDF(M_GetPDIPDF req)
        {
            Account.Response oR = new Account.Response();
            oR.Text = "";
            try
            {
                // PDIId must be positive; ChasisNo and dates are not required for this action.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && 
                    req.BranchId > 0 && req.PDIId > 0)
                {
                    string ErrorResponse = string.Empty;
                    string email = string.Empty;
                    string pdfName = string.Empty;
                    // The helper reports through three channels; only finalPath and ErrorResponse
                    // are read here, and email and pdfName are filled but not used.
                    string finalPath = GetMachineryPDIPDFUrl(req, ref ErrorResponse, ref email, ref pdfName);
                    // A non-empty path takes priority, so any ErrorResponse set at the same time
                    // is ignored.
                    if (!string.IsNullOrEmpty(finalPath))
                    {
                        oR.Type = SuccessResponse;
                        oR.Text = finalPath;
                    }
                    else if (!string.IsNullOrEmpty(ErrorResponse))
                    {
                        // ErrorResponse is assigned to Type as given, with no FailResponseFormat
                        // wrapping applied here.
                        oR.Type = ErrorResponse;
                    }
                    else
                    {
                        // Reached when the helper returns neither a path nor an error text.
                        oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    oR.Type = string.Format(FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // The catch also covers exceptions thrown from inside the PDF helper, which are
                // logged and answered with the generic error.
                oR.Type = string.Format(FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetMachineryPDIPDFUrl", ex);
            }
            return oR;
        }
        #endregion
    }
}
