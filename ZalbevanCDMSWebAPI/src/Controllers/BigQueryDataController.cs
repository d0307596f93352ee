/*
 * Serves customer profile, delivery, jobcard and customer-feedback rows from an injected
 * IBigQueryDataService as XML over HTTP, plus one action that starts a bulk upload. Each read
 * action follows the same path: call the service, add one placeholder row if the list is empty,
 * serialize through XmlConvert, format the text and wrap it in UTF-8 application/xml content. A
 * failure inside that try block is logged through the shared static log4net logger and turns the
 * reply into a 500 with no body. The bulk-upload action instead checks the request's credentials
 * against configured values and returns the service's integer result.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.BigQueryData;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.BigQueryData;
using static Zalbevan.CDMS.WebAPI.Models.UserModal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// Every Route below is relative to this prefix, so the parameterless customer action answers
    /// GET API/CDMS/BigQueryData/CustomerData.
    /// </summary>
    [RoutePrefix("API/CDMS/BigQueryData")]
    public class BigQueryDataController : ApiController
    {
        /// <summary>
        /// Supplied through the constructor by the dependency resolver, and the only source of data
        /// for every action in this controller.
        /// </summary>
        private readonly IBigQueryDataService _bigQueryDataService;
        private DataModal result;
        public BigQueryDataController(IBigQueryDataService bigQueryDataService)
        {
            _bigQueryDataService = bigQueryDataService;
        }
        
        /// <summary>
        /// One logger is shared by all controller instances and named after this class, which
        /// reflection resolves when the type is initialised.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Shares the CustomerData route with the Month/Year overload below; Web API tells them
        /// apart by which parameters the query string supplies.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("CustomerData")]
        public HttpResponseMessage CustomerProfileData()
        {
            var response = new Response();
            // A new HttpResponseMessage starts as 200 OK with no content, and the content is set
            // only by the last statement of the try, so a failure at any earlier step leaves the
            // body empty.
            HttpResponseMessage result = new HttpResponseMessage();
            // Called before the try block, so an exception thrown by the service goes to the Web
            // API pipeline rather than to the catch below.
            IList<CustomerProfile> customerprofile = _bigQueryDataService.CustomerProfileData();
            try
            {
                // An empty result is padded with one placeholder row, so the client gets a single
                // Row element instead of an empty list; if the returned list is read-only, Add
                // throws NotSupportedException and the catch answers 500.
                if (customerprofile.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    var yesterday = date.AddDays(-1).ToString("dd/MM/yyyy");
                    // In the placeholder, numeric fields are 0 and text fields hold the
                    // four-character string "null", not a C# null, so they serialize as that
                    // literal text.
                    var placeholderRow = new CustomerProfile();
                    placeholderRow.CustomerId = 0;
                    placeholderRow.Zone = "null";
                    placeholderRow.State = "null";
                    placeholderRow.District = "null";
                    placeholderRow.Tehsil = "null";
                    placeholderRow.Village = "null";
                    placeholderRow.DealerCode = "null";
                    placeholderRow.DealerLocation = "null";
                    placeholderRow.AreaOffice = "null";
                    placeholderRow.TractorSerialNumber = "null";
                    placeholderRow.CropName = "null";
                    placeholderRow.LandSize = 0;

                    customerprofile.Add(placeholderRow);
                }
                // The list goes through XmlConvert.Trim first and the trimmed result is what gets
                // serialized to an XML string.
                var xmlBody = XmlConvert.Serialization(XmlConvert.Trim(customerprofile));
                // This is a plain text replace, so every occurrence of "CustomerProfile" in the
                // XML becomes "Row", including any inside longer element names or inside data
                // values.
                xmlBody = xmlBody.Replace("CustomerProfile", "Row");
                // Formatting runs after the rename so it works on the final element names.
                xmlBody = XmlConvert.FormatXml(xmlBody);
                result.Content = new StringContent(xmlBody, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in CustomerProfileData", ex);
                // Only the status is changed here; the returned message keeps whatever content it
                // already had, which is none because the content assignment is the try's last
                // step.
                result.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            }
            return result;
        }


        /// <summary>
        /// Web API binds Month and Year from the query string because they are simple types; when
        /// both are present this overload is chosen for the shared CustomerData route.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("CustomerData")]
        public HttpResponseMessage CustomerProfileData(int Month, int Year)
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            // Month and Year go to the service unchanged with no range check here, so a value such
            // as Month=13 reaches the service as given.
            IList<CustomerProfile> customerprofile = _bigQueryDataService.CustomerProfileData(Month,Year);
            try
            {
                // Same padding rule as the parameterless action: an empty month yields one
                // placeholder Row.
                if (customerprofile.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    var yesterday = date.AddDays(-1).ToString("dd/MM/yyyy");
                    var placeholderRow = new CustomerProfile();
                    placeholderRow.CustomerId = 0;
                    placeholderRow.Zone = "null";
                    placeholderRow.State = "null";
                    placeholderRow.District = "null";
                    placeholderRow.Tehsil = "null";
                    placeholderRow.Village = "null";
                    placeholderRow.DealerCode = "null";
                    placeholderRow.DealerLocation = "null";
                    placeholderRow.AreaOffice = "null";
                    placeholderRow.TractorSerialNumber = "null";
                    placeholderRow.CropName = "null";
                    placeholderRow.LandSize = 0;

                    customerprofile.Add(placeholderRow);
                }
                var xmlBody = XmlConvert.Serialization(XmlConvert.Trim(customerprofile));
                // Same text rename as above, applied to the month-filtered list.
                xmlBody = xmlBody.Replace("CustomerProfile", "Row");
                xmlBody = XmlConvert.FormatXml(xmlBody);
                result.Content = new StringContent(xmlBody, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in CustomerProfileData", ex);
                result.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            }
            return result;
        }
        /// <summary>
        /// GET DeliveryDataLM differs from DeliveryDataSLM only in the constant passed to the
        /// service.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("DeliveryDataLM")]
        public HttpResponseMessage DeliveryReportData()
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            // Passes 1, where the SLM action passes 2; the number is handed to the service as is.
            IList<DeliveryReport> deliveryReport = _bigQueryDataService.DeliveryReportData(1);
            try
            {
                if (deliveryReport.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    
                    // Kept as a DateTime, 24 hours before the server's local time, because it
                    // fills the DateDelivered field of the placeholder.
                    var yesterday = date.AddDays(-1);
                    var placeholderRow = new DeliveryReport();
                    placeholderRow.CustomerId = 0;
                    placeholderRow.Zone = "null";
                    placeholderRow.State = "null";
                    placeholderRow.DealerCode = "null";
                    placeholderRow.DealerLocation = "null";
                    placeholderRow.AreaOffice = "null";
                    placeholderRow.TractorSerialNumber = "null";
                    placeholderRow.ModelName = "null";
                    placeholderRow.HPCategory = "null";
                    placeholderRow.DateDelivered = yesterday;
                    placeholderRow.PaymentMode = "null";
                    placeholderRow.CustomerType = "null";
                    placeholderRow.CustomerName = "null";

                    deliveryReport.Add(placeholderRow);
                }
                var xmlBody = XmlConvert.Serialization(XmlConvert.Trim(deliveryReport));
                // Renames the DeliveryReport element text to Row with the same plain text replace
                // used for customer profiles.
                xmlBody = xmlBody.Replace("DeliveryReport", "Row");
                xmlBody = XmlConvert.FormatXml(xmlBody);
                result.Content = new StringContent(xmlBody, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in DeliveryReportData", ex);
                result.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            }
            return result;
        }
        /// <summary>
        /// GET DeliveryData takes Month and Year from the query string and returns that month's
        /// deliveries in the same XML shape as the LM and SLM actions.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("DeliveryData")]
        public HttpResponseMessage DeliveryReportData(int Month, int Year)
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            // Month and Year are forwarded unchanged to the service's month-based overload.
            IList<DeliveryReport> deliveryReport = _bigQueryDataService.DeliveryReportData( Month,  Year);
            try
            {
                if (deliveryReport.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    
                    var yesterday = date.AddDays(-1);
                    var placeholderRow = new DeliveryReport();
                    placeholderRow.CustomerId = 0;
                    placeholderRow.Zone = "null";
                    placeholderRow.State = "null";
                    placeholderRow.DealerCode = "null";
                    placeholderRow.DealerLocation = "null";
                    placeholderRow.AreaOffice = "null";
                    placeholderRow.TractorSerialNumber = "null";
                    placeholderRow.ModelName = "null";
                    placeholderRow.HPCategory = "null";
                    placeholderRow.DateDelivered = yesterday;
                    placeholderRow.PaymentMode = "null";
                    placeholderRow.CustomerType = "null";
                    placeholderRow.CustomerName = "null";

                    deliveryReport.Add(placeholderRow);
                }
                var xmlBody = XmlConvert.Serialization(XmlConvert.Trim(deliveryReport));
                xmlBody = xmlBody.Replace("DeliveryReport", "Row");
                xmlBody = XmlConvert.FormatXml(xmlBody);
                result.Content = new StringContent(xmlBody, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in DeliveryReportData", ex);
                result.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            }
            return result;
        }
        /// <summary>
        /// GET DeliveryDataSLM uses the same padding, rename and formatting as DeliveryDataLM.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("DeliveryDataSLM")]
        public HttpResponseMessage DeliveryReportDataSLM()
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            // Passes 2 to the service, the only difference from the LM action.
            IList<DeliveryReport> deliveryReport = _bigQueryDataService.DeliveryReportData(2);
            try
            {
                if (deliveryReport.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    
                    var yesterday = date.AddDays(-1);
                    var placeholderRow = new DeliveryReport();
                    placeholderRow.CustomerId = 0;
                    placeholderRow.Zone = "null";
                    placeholderRow.State = "null";
                    placeholderRow.DealerCode = "null";
                    placeholderRow.DealerLocation = "null";
                    placeholderRow.AreaOffice = "null";
                    placeholderRow.TractorSerialNumber = "null";
                    placeholderRow.ModelName = "null";
                    placeholderRow.HPCategory = "null";
                    placeholderRow.DateDelivered = yesterday;
                    placeholderRow.PaymentMode = "null";
                    placeholderRow.CustomerType = "null";
                    placeholderRow.CustomerName = "null";

                    deliveryReport.Add(placeholderRow);
                }
                var xmlBody = XmlConvert.Serialization(XmlConvert.Trim(deliveryReport));
                xmlBody = xmlBody.Replace("DeliveryReport", "Row");
                xmlBody = XmlConvert.FormatXml(xmlBody);
                result.Content = new StringContent(xmlBody, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in DeliveryReportData", ex);
                result.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            }
            return result;
        }
        /// <summary>
        /// GET JobcardData; the POST action on the same route is selected instead when the verb is
        /// POST.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("JobcardData")]
        public HttpResponseMessage JobcardReportData()
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            IList<JobcardReport> jobcardReport = _bigQueryDataService.JobcardReportData();
            try
            {
                if (jobcardReport.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    // The same value fills both CreationDate and CloseDate, so the placeholder
                    // shows a jobcard opened and closed at the same moment.
                    var yesterday = date.AddDays(-1);
                    var placeholderRow = new JobcardReport();
                    placeholderRow.CustomerId = 0;
                    placeholderRow.JobcardId = 0;
                    placeholderRow.ChasisNumber = "null";
                    placeholderRow.CreationDate = yesterday;
                    placeholderRow.CloseDate = yesterday;
                    placeholderRow.AreaOffice = "null";
                    placeholderRow.ServiceHours = 0;
                    placeholderRow.EstimatedCost =0;
                    placeholderRow.SparesAmount = 0;
                    placeholderRow.TotalInvoicedToCustomer = 0;

                    jobcardReport.Add(placeholderRow);
                }
                var xmlBody = XmlConvert.Serialization(XmlConvert.Trim(jobcardReport));
                // Renames JobcardReport to Row by text replace, as the other list actions do.
                xmlBody = xmlBody.Replace("JobcardReport", "Row");
                xmlBody = XmlConvert.FormatXml(xmlBody);
                result.Content = new StringContent(xmlBody, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in JobcardReportData", ex);
                result.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            }
            return result;
        }
        /// <summary>
        /// POST JobcardData binds JobcardRequest from the request body, the Web API default for
        /// complex types.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("JobcardData")]
        public HttpResponseMessage JobcardReportData( JobcardRequest jobcardRequest)
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            // The service returns a wrapper object, and only its JobcardReports list is checked
            // and padded below.
            var jobcardReportResponse = _bigQueryDataService.JobcardReportData(jobcardRequest);
            try
            {
                // If JobcardReports is null, Count() throws inside the try and the reply becomes
                // 500.
                if (jobcardReportResponse.JobcardReports.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    var yesterday = date.AddDays(-1);
                    var placeholderRow = new JobcardReport();
                    placeholderRow.CustomerId = 0;
                    placeholderRow.JobcardId = 0;
                    placeholderRow.ChasisNumber = "null";
                    placeholderRow.CreationDate = yesterday;
                    placeholderRow.CloseDate = yesterday;
                    // Unlike the GET placeholder, this one also fills InvoicedDate with the same
                    // timestamp as the other two dates.
                    placeholderRow.InvoicedDate = yesterday;
                    placeholderRow.AreaOffice = "null";
                    placeholderRow.ServiceHours = 0;
                    placeholderRow.EstimatedCost =0;
                    placeholderRow.SparesAmount = 0;
                    placeholderRow.TotalInvoicedToCustomer = 0;

                    jobcardReportResponse.JobcardReports.Add(placeholderRow);
                }
                // The whole wrapper is serialized with no Trim step and no rename, so element
                // names are whatever the serializer produces for the wrapper and JobcardReport
                // types.
                var xmlBody = XmlConvert.Serialization(jobcardReportResponse);
                xmlBody = XmlConvert.FormatXml(xmlBody);
                result.Content = new StringContent(xmlBody, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in JobcardReportData", ex);
                result.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            }
            return result;
        }
        /// <summary>
        /// POST JobcardDataMonthly takes a JobcardRequestV2 body; the compiler picks the service
        /// overload from that parameter type.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("JobcardDataMonthly")]
        public HttpResponseMessage JobcardReportData(JobcardRequestV2 jobcardRequest)
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            // Same flow as the JobcardRequest action, using the V2 service overload.
            var jobcardReportResponse = _bigQueryDataService.JobcardReportData(jobcardRequest);
            try
            {
                if (jobcardReportResponse.JobcardReports.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    var yesterday = date.AddDays(-1);
                    var placeholderRow = new JobcardReport();
                    placeholderRow.CustomerId = 0;
                    placeholderRow.JobcardId = 0;
                    placeholderRow.ChasisNumber = "null";
                    placeholderRow.CreationDate = yesterday;
                    placeholderRow.CloseDate = yesterday;
                    placeholderRow.InvoicedDate = yesterday;
                    placeholderRow.AreaOffice = "null";
                    placeholderRow.ServiceHours = 0;
                    placeholderRow.EstimatedCost =0;
                    placeholderRow.SparesAmount = 0;
                    placeholderRow.TotalInvoicedToCustomer = 0;

                    jobcardReportResponse.JobcardReports.Add(placeholderRow);
                }
                // Serialized as the whole wrapper with no rename, matching the other POST jobcard
                // action.
                var xmlBody = XmlConvert.Serialization(jobcardReportResponse);
                xmlBody = XmlConvert.FormatXml(xmlBody);
                result.Content = new StringContent(xmlBody, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in JobcardReportData", ex);
                result.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            }
            return result;
        }
        /// <summary>
        /// GET CustomerProfileFeedback returns the feedback list in the same Row-based XML shape as
        /// the other GET actions.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("CustomerProfileFeedback")]
        public HttpResponseMessage CustomerProfileFeedback()
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            IList<CustomerProfileFeedback> customerprofilefeedback = _bigQueryDataService.CustomerProfileFeedback();
            try
            {
                if (customerprofilefeedback.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    var yesterday = date.AddDays(-1).ToString("dd/MM/yyyy");
                    // The placeholder sets the feedback fields by their declared names; numeric
                    // ids and TM_Empno are 0 and text fields hold the literal "null".
                    var customerfeedbacks = new CustomerProfileFeedback();
                    customerfeedbacks.Customer_profile_summary_id = 0;
                    customerfeedbacks.exe_tenure = "null";
                    customerfeedbacks.mst_customer_id = 0;
                    customerfeedbacks.customer_name = "null";
                    customerfeedbacks.Zone_name = "null";
                    customerfeedbacks.district = "null";
                    customerfeedbacks.tehsil = "null";
                    customerfeedbacks.village = "null";


                    customerfeedbacks.state_name = "null";
                    customerfeedbacks.TM_Name = "null";
                    customerfeedbacks.TM_Empno = 0;
                    customerfeedbacks.TM_Email = "null";
                    customerfeedbacks.Dealer_AO = "null";
                    customerfeedbacks.dealer_location = "null";
                    customerfeedbacks.dealer_code = "null";
                    // The date uses the current time itself, whereas the other placeholders use
                    // the time 24 hours earlier.
                    customerfeedbacks.latest_buy_date = date;
                    customerfeedbacks.feedback_status = "null";


                    customerprofilefeedback.Add(customerfeedbacks);
                }
                var xmlBody = XmlConvert.Serialization(XmlConvert.Trim(customerprofilefeedback));
                // Renames CustomerProfileFeedback to Row; because it is a text replace, a longer
                // name containing that text would be renamed too.
                xmlBody = xmlBody.Replace("CustomerProfileFeedback", "Row");
                xmlBody = XmlConvert.FormatXml(xmlBody);
                result.Content = new StringContent(xmlBody, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = String.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in CustomerProfileFeedback", ex);
                result.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            }
            return result;
        }

        /// <summary>
        /// POST CustomerProfileFeedbackbulkUpload takes UserName and Password from the query
        /// string, since simple types bind from the URI, and returns a bare int as the response
        /// body.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("CustomerProfileFeedbackbulkUpload")]
        public int CustomerProfileFeedbackbulkUpload(string UserName, string Password)
        {
            // Stays 0 when the credentials do not match, so the caller sees 0 without the service
            // being called.
            int isSave = 0;
            // The user name is compared ignoring case and the password with exact ordinal case;
            // "ADMIN" matches "admin", but a password differing only in case does not. Equals is
            // called on the arguments, so a null UserName throws, and a null Password throws once
            // the user name has matched.
            if (UserName.Equals(Common.Common.BulkUploadUserName, StringComparison.OrdinalIgnoreCase) && Password.Equals(Common.Common.BulkUploadPassword, StringComparison.Ordinal))
            {
                // The service's return value is passed through as the response body.
                isSave = _bigQueryDataService.CustomerProfileFeedbackbulkUpload();
            }
            return isSave;
        }
    }
}
