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
    [RoutePrefix("API/CDMS/BigQueryData")]
    public class BigQueryDataController : ApiController
    {
        private readonly IBigQueryDataService _bigQueryDataService;
        private DataModal result;
        public BigQueryDataController(IBigQueryDataService bigQueryDataService)
        {
            _bigQueryDataService = bigQueryDataService;
        }
        
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("CustomerData")]
        public HttpResponseMessage CustomerProfileData()
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            IList<CustomerProfile> customerprofile = _bigQueryDataService.CustomerProfileData();
            try
            {
                if (customerprofile.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    var yesterday = date.AddDays(-1).ToString("dd/MM/yyyy");
                    var customertypes = new CustomerProfile();
                    customertypes.CustomerId = 0;
                    customertypes.Zone = "null";
                    customertypes.State = "null";
                    customertypes.District = "null";
                    customertypes.Tehsil = "null";
                    customertypes.Village = "null";
                    customertypes.DealerCode = "null";
                    customertypes.DealerLocation = "null";
                    customertypes.AreaOffice = "null";
                    customertypes.TractorSerialNumber = "null";
                    customertypes.CropName = "null";
                    customertypes.LandSize = 0;

                    customerprofile.Add(customertypes);
                }
                var sacrMasterCT = XmlConvert.Serialization(XmlConvert.Trim(customerprofile));
                sacrMasterCT = sacrMasterCT.Replace("CustomerProfile", "Row");
                sacrMasterCT = XmlConvert.FormatXml(sacrMasterCT);
                result.Content = new StringContent(sacrMasterCT, Encoding.UTF8, "application/xml");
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


        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("CustomerData")]
        public HttpResponseMessage CustomerProfileData(int Month, int Year)
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            IList<CustomerProfile> customerprofile = _bigQueryDataService.CustomerProfileData(Month,Year);
            try
            {
                if (customerprofile.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    var yesterday = date.AddDays(-1).ToString("dd/MM/yyyy");
                    var customertypes = new CustomerProfile();
                    customertypes.CustomerId = 0;
                    customertypes.Zone = "null";
                    customertypes.State = "null";
                    customertypes.District = "null";
                    customertypes.Tehsil = "null";
                    customertypes.Village = "null";
                    customertypes.DealerCode = "null";
                    customertypes.DealerLocation = "null";
                    customertypes.AreaOffice = "null";
                    customertypes.TractorSerialNumber = "null";
                    customertypes.CropName = "null";
                    customertypes.LandSize = 0;

                    customerprofile.Add(customertypes);
                }
                var sacrMasterCT = XmlConvert.Serialization(XmlConvert.Trim(customerprofile));
                sacrMasterCT = sacrMasterCT.Replace("CustomerProfile", "Row");
                sacrMasterCT = XmlConvert.FormatXml(sacrMasterCT);
                result.Content = new StringContent(sacrMasterCT, Encoding.UTF8, "application/xml");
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
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("DeliveryDataLM")]
        public HttpResponseMessage DeliveryReportData()
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            IList<DeliveryReport> deliveryReport = _bigQueryDataService.DeliveryReportData(1);
            try
            {
                if (deliveryReport.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    
                    var yesterday = date.AddDays(-1);
                    var customertypes = new DeliveryReport();
                    customertypes.CustomerId = 0;
                    customertypes.Zone = "null";
                    customertypes.State = "null";
                    customertypes.DealerCode = "null";
                    customertypes.DealerLocation = "null";
                    customertypes.AreaOffice = "null";
                    customertypes.TractorSerialNumber = "null";
                    customertypes.ModelName = "null";
                    customertypes.HPCategory = "null";
                    customertypes.DateDelivered = yesterday;
                    customertypes.PaymentMode = "null";
                    customertypes.CustomerType = "null";
                    customertypes.CustomerName = "null";

                    deliveryReport.Add(customertypes);
                }
                var sacrMasterCT = XmlConvert.Serialization(XmlConvert.Trim(deliveryReport));
                sacrMasterCT = sacrMasterCT.Replace("DeliveryReport", "Row");
                sacrMasterCT = XmlConvert.FormatXml(sacrMasterCT);
                result.Content = new StringContent(sacrMasterCT, Encoding.UTF8, "application/xml");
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
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("DeliveryData")]
        public HttpResponseMessage DeliveryReportData(int Month, int Year)
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            IList<DeliveryReport> deliveryReport = _bigQueryDataService.DeliveryReportData( Month,  Year);
            try
            {
                if (deliveryReport.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    
                    var yesterday = date.AddDays(-1);
                    var customertypes = new DeliveryReport();
                    customertypes.CustomerId = 0;
                    customertypes.Zone = "null";
                    customertypes.State = "null";
                    customertypes.DealerCode = "null";
                    customertypes.DealerLocation = "null";
                    customertypes.AreaOffice = "null";
                    customertypes.TractorSerialNumber = "null";
                    customertypes.ModelName = "null";
                    customertypes.HPCategory = "null";
                    customertypes.DateDelivered = yesterday;
                    customertypes.PaymentMode = "null";
                    customertypes.CustomerType = "null";
                    customertypes.CustomerName = "null";

                    deliveryReport.Add(customertypes);
                }
                var sacrMasterCT = XmlConvert.Serialization(XmlConvert.Trim(deliveryReport));
                sacrMasterCT = sacrMasterCT.Replace("DeliveryReport", "Row");
                sacrMasterCT = XmlConvert.FormatXml(sacrMasterCT);
                result.Content = new StringContent(sacrMasterCT, Encoding.UTF8, "application/xml");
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
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("DeliveryDataSLM")]
        public HttpResponseMessage DeliveryReportDataSLM()
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            IList<DeliveryReport> deliveryReport = _bigQueryDataService.DeliveryReportData(2);
            try
            {
                if (deliveryReport.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    
                    var yesterday = date.AddDays(-1);
                    var customertypes = new DeliveryReport();
                    customertypes.CustomerId = 0;
                    customertypes.Zone = "null";
                    customertypes.State = "null";
                    customertypes.DealerCode = "null";
                    customertypes.DealerLocation = "null";
                    customertypes.AreaOffice = "null";
                    customertypes.TractorSerialNumber = "null";
                    customertypes.ModelName = "null";
                    customertypes.HPCategory = "null";
                    customertypes.DateDelivered = yesterday;
                    customertypes.PaymentMode = "null";
                    customertypes.CustomerType = "null";
                    customertypes.CustomerName = "null";

                    deliveryReport.Add(customertypes);
                }
                var sacrMasterCT = XmlConvert.Serialization(XmlConvert.Trim(deliveryReport));
                sacrMasterCT = sacrMasterCT.Replace("DeliveryReport", "Row");
                sacrMasterCT = XmlConvert.FormatXml(sacrMasterCT);
                result.Content = new StringContent(sacrMasterCT, Encoding.UTF8, "application/xml");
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
                    var yesterday = date.AddDays(-1);
                    var customertypes = new JobcardReport();
                    customertypes.CustomerId = 0;
                    customertypes.JobcardId = 0;
                    customertypes.ChasisNumber = "null";
                    customertypes.CreationDate = yesterday;
                    customertypes.CloseDate = yesterday;
                    customertypes.AreaOffice = "null";
                    customertypes.ServiceHours = 0;
                    customertypes.EstimatedCost =0;
                    customertypes.SparesAmount = 0;
                    customertypes.TotalInvoicedToCustomer = 0;

                    jobcardReport.Add(customertypes);
                }
                var sacrMasterCT = XmlConvert.Serialization(XmlConvert.Trim(jobcardReport));
                sacrMasterCT = sacrMasterCT.Replace("JobcardReport", "Row");
                sacrMasterCT = XmlConvert.FormatXml(sacrMasterCT);
                result.Content = new StringContent(sacrMasterCT, Encoding.UTF8, "application/xml");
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
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("JobcardData")]
        public HttpResponseMessage JobcardReportData( JobcardRequest jobcardRequest)
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            var jobcardReportResponse = _bigQueryDataService.JobcardReportData(jobcardRequest);
            try
            {
                if (jobcardReportResponse.JobcardReports.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    var yesterday = date.AddDays(-1);
                    var customertypes = new JobcardReport();
                    customertypes.CustomerId = 0;
                    customertypes.JobcardId = 0;
                    customertypes.ChasisNumber = "null";
                    customertypes.CreationDate = yesterday;
                    customertypes.CloseDate = yesterday;
                    customertypes.InvoicedDate = yesterday;
                    customertypes.AreaOffice = "null";
                    customertypes.ServiceHours = 0;
                    customertypes.EstimatedCost =0;
                    customertypes.SparesAmount = 0;
                    customertypes.TotalInvoicedToCustomer = 0;

                    jobcardReportResponse.JobcardReports.Add(customertypes);
                }
                var sacrMasterCT = XmlConvert.Serialization(jobcardReportResponse);
                sacrMasterCT = XmlConvert.FormatXml(sacrMasterCT);
                result.Content = new StringContent(sacrMasterCT, Encoding.UTF8, "application/xml");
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
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("JobcardDataMonthly")]
        public HttpResponseMessage JobcardReportData(JobcardRequestV2 jobcardRequest)
        {
            var response = new Response();
            HttpResponseMessage result = new HttpResponseMessage();
            var jobcardReportResponse = _bigQueryDataService.JobcardReportData(jobcardRequest);
            try
            {
                if (jobcardReportResponse.JobcardReports.Count() == 0)
                {
                    DateTime date = DateTime.Now;
                    var yesterday = date.AddDays(-1);
                    var customertypes = new JobcardReport();
                    customertypes.CustomerId = 0;
                    customertypes.JobcardId = 0;
                    customertypes.ChasisNumber = "null";
                    customertypes.CreationDate = yesterday;
                    customertypes.CloseDate = yesterday;
                    customertypes.InvoicedDate = yesterday;
                    customertypes.AreaOffice = "null";
                    customertypes.ServiceHours = 0;
                    customertypes.EstimatedCost =0;
                    customertypes.SparesAmount = 0;
                    customertypes.TotalInvoicedToCustomer = 0;

                    jobcardReportResponse.JobcardReports.Add(customertypes);
                }
                var sacrMasterCT = XmlConvert.Serialization(jobcardReportResponse);
                sacrMasterCT = XmlConvert.FormatXml(sacrMasterCT);
                result.Content = new StringContent(sacrMasterCT, Encoding.UTF8, "application/xml");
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
                    customerfeedbacks.latest_buy_date = date;
                    customerfeedbacks.feedback_status = "null";


                    customerprofilefeedback.Add(customerfeedbacks);
                }
                var sacrMasterCT = XmlConvert.Serialization(XmlConvert.Trim(customerprofilefeedback));
                sacrMasterCT = sacrMasterCT.Replace("CustomerProfileFeedback", "Row");
                sacrMasterCT = XmlConvert.FormatXml(sacrMasterCT);
                result.Content = new StringContent(sacrMasterCT, Encoding.UTF8, "application/xml");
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

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("CustomerProfileFeedbackbulkUpload")]
        public int CustomerProfileFeedbackbulkUpload(string UserName, string Password)
        {
            int isSave = 0;
            if (UserName.ToLower() == ("admin") && Password.ToLower() == ("password_placeholder"))
            {
                isSave = _bigQueryDataService.CustomerProfileFeedbackbulkUpload();
            }
            return isSave;
        }
    }
}
