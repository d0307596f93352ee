/*
 * Serves dealer billing, sale-return and tractor-count figures over HTTP GET, taking all data from
 * the injected billing service. Each XML action fetches a list from the service and adds one
 * placeholder row when the list is empty. It then serializes the list, renames each record element
 * to Row, formats the text and returns it as UTF-8 application/xml. Each _V2 route returns the
 * same service list unchanged, leaving the output format to Web API content negotiation and adding
 * no placeholder. Each action works from its own locals plus the injected service and the static
 * logger.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.BillingData;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.BillingData;
using static Zalbevan.CDMS.WebAPI.Models.UserModal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Web.Http;
using System.Web.Http.Description;


namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// Every route below is appended to this prefix, so SVDWise, for example, is served at
    /// API/CDMS/BillingData/SVDWise.
    /// </summary>
    [RoutePrefix("API/CDMS/BillingData")]
    public class BillingDataController : ApiController
    {
        private DataModal result;

        /// <summary>
        /// One logger for the whole class, named after the controller type and shared by every
        /// catch block below.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IBillingDataService _BillingDataService;
        /// <summary>
        /// The billing service is passed in by whatever constructs the controller, and every action
        /// reads its data only through it.
        /// </summary>
        public BillingDataController(IBillingDataService BillingDataService)
        {
            this._BillingDataService = BillingDataService;
        }

        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("SVDWise")]
        public HttpResponseMessage Billing()
        {
            Response response = new Response();
            HttpResponseMessage responseMessage = new HttpResponseMessage();
            // The list is fetched before the try block, so an exception thrown by the service
            // leaves this action directly instead of reaching the handler below.
            List<BillingData.BillingDataModel> Data = _BillingDataService.Billingdata();
            try
            {
                // An empty result would serialize with no Row elements at all, so one placeholder
                // row is added instead. Its text fields hold the literal string null and its date
                // is yesterday, so a call on the first of a month gives the last day of the
                // previous month in dd/MM/yyyy form.
                if (Data.Count() == 0)
                {
                    DateTime dateTime = DateTime.Now;
                    string currentDate = dateTime.AddDays(-1).ToString("dd/MM/yyyy");
                    BillingData.BillingDataModel tt = new BillingData.BillingDataModel();
                    tt.StateName = "null";
                    tt.DealerCode = "null";
                    tt.Variant = "null";
                    tt.BillingCount = "null";
                    tt.BillingDate = currentDate;
                    // Add changes the list the service returned, so that list has to be modifiable
                    // for the placeholder to be inserted.
                    Data.Add(tt);
                }
                // The list goes through Trim and is then serialized, and the Replace that follows
                // expects the model class name to appear in the resulting text.
                string BillingDataXml = XmlConvert.Serialization(XmlConvert.Trim(Data));
                // Replace is ordinal and affects every occurrence, so the class name becomes Row
                // wherever it appears, including inside a longer name such as a root element built
                // from it, or inside a field value.
                BillingDataXml = BillingDataXml.Replace("BillingDataModel", "Row");
                BillingDataXml = XmlConvert.FormatXml(BillingDataXml);
                // The XML text is set as raw content, which bypasses the Web API formatters, so
                // the client always gets XML with a UTF-8 charset whatever it asked for.
                responseMessage.Content = new StringContent(BillingDataXml, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                // On failure a fail-format message is built from the error code and error text,
                // and the exception is logged. The responseMessage is then returned as it stood
                // when the exception was thrown.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetBillingList", ex);
            }
            return responseMessage;
        }

        [HttpGet]
        [Route("SVDWise_V2")]
        public IList<BillingData.BillingDataModel> Billing_V2()
        {
            // Returns the service list as it is, so Web API serializes it according to the
            // request's Accept header, and an empty list stays empty.
            return _BillingDataService.Billingdata();
        }
        ///***Bill Return Count****///
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("SVDWiseSaleReturn")]
        public HttpResponseMessage GetSaleReturn()
        {
            Response response = new Response();
            HttpResponseMessage responseMessage = new HttpResponseMessage();
            var Data = _BillingDataService.SaleReturnData();
            try
            {
                // Same empty-list placeholder as SVDWise, with SaleReturnCount and SaleReturnDate
                // in place of the billing count and date.
                if (Data.Count() == 0)
                {
                    DateTime dateTime = DateTime.Now;
                    string currentDate = dateTime.AddDays(-1).ToString("dd/MM/yyyy");
                    BillingData.SaleReturnDataModel tt = new BillingData.SaleReturnDataModel();
                    tt.StateName = "null";
                    tt.DealerCode = "null";
                    tt.Variant = "null";
                    tt.SaleReturnCount = "null";
                    tt.SaleReturnDate = currentDate;
                    Data.Add(tt);
                }
                string BillingDataXml = XmlConvert.Serialization(XmlConvert.Trim(Data));
                // Renaming SaleReturnDataModel to Row gives the same XML shape as SVDWise apart
                // from the field names.
                BillingDataXml = BillingDataXml.Replace("SaleReturnDataModel", "Row");
                BillingDataXml = XmlConvert.FormatXml(BillingDataXml);
                responseMessage.Content = new StringContent(BillingDataXml, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSaleReturnData", ex);
            }
            return responseMessage;
        }
        ///***Bill Return Count****///
        [HttpGet]
        [Route("SVDWiseSaleReturn_V2")]
        public IList<BillingData.SaleReturnDataModel> GetSaleReturn_V2()
        {
            return _BillingDataService.SaleReturnData();
        }

        ///***Dealer Billing Data****///
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("DealerBillingData")]

        public HttpResponseMessage DealerBillingData()
        {
            Response response = new Response();
            HttpResponseMessage responseMessage = new HttpResponseMessage();
            // Uses DealerBillingModel, the same model as the return endpoint below, so both
            // produce Rows with the same columns.
            IList<DealerBillingModel> Data = _BillingDataService.DealerBillingData();
            try
            {
                if (Data.Count() == 0)
                {
                    DateTime dateTime = DateTime.Now;
                    string currentDate = dateTime.AddDays(-1).ToString("dd/MM/yyyy");
                    DealerBillingModel tt = new DealerBillingModel();
                    tt.DealerCode = "null";
                    tt.Material = "null";
                    tt.ChasisNumber = "null";
                    tt.InvoiceNumber = "null";
                    // Only InvoiceDate holds a real value in this placeholder; every other field
                    // is the string null.
                    tt.InvoiceDate = currentDate;
                    tt.Quanity = "null";
                    tt.BillingType = "null";
                    Data.Add(tt);
                }
                string BillingDataXml = XmlConvert.Serialization(XmlConvert.Trim(Data));
                BillingDataXml = BillingDataXml.Replace("DealerBillingModel", "Row");
                BillingDataXml = XmlConvert.FormatXml(BillingDataXml);
                responseMessage.Content = new StringContent(BillingDataXml, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in DealerBillingData", ex);
            }
            return responseMessage;
        }

        [HttpGet]
        [Route("DealerBillingData_V2")]
        public IEnumerable<DealerBillingModel> DealerBillingData_V2()
        {
            // Raw service list with no placeholder; the declared IEnumerable return type does not
            // change what Web API serializes.
            return _BillingDataService.DealerBillingData();
        }

        ///***Dealer Billing Return Data****///
        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("DealerBillingReturnData")]

        public HttpResponseMessage DealerBillingReturnData()
        {
            Response response = new Response();
            HttpResponseMessage responseMessage = new HttpResponseMessage();
            // Same flow as DealerBillingData, except that the list comes from the service's
            // return-data method.
            IList<DealerBillingModel> Data = _BillingDataService.DealerBillingReturnData();
            try
            {
                if (Data.Count() == 0)
                {
                    DateTime dateTime = DateTime.Now;
                    string currentDate = dateTime.AddDays(-1).ToString("dd/MM/yyyy");
                    DealerBillingModel tt = new DealerBillingModel();
                    tt.DealerCode = "null";
                    tt.Material = "null";
                    tt.ChasisNumber = "null";
                    tt.InvoiceNumber = "null";
                    tt.InvoiceDate = currentDate;
                    tt.Quanity = "null";
                    tt.BillingType = "null";
                    Data.Add(tt);
                }
                string BillingDataXml = XmlConvert.Serialization(XmlConvert.Trim(Data));
                BillingDataXml = BillingDataXml.Replace("DealerBillingModel", "Row");
                BillingDataXml = XmlConvert.FormatXml(BillingDataXml);
                responseMessage.Content = new StringContent(BillingDataXml, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in DealerBillingData", ex);
            }
            return responseMessage;
        }
        [HttpGet]
        [Route("DealerBillingReturnData_V2")]
        public IEnumerable<DealerBillingModel> DealerBillingReturnData_V2()
        {
            // Returns the return-data list directly, so an empty result is sent as an empty
            // collection.
            return _BillingDataService.DealerBillingReturnData();
        }

        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("DealerTractorCount")]
        public HttpResponseMessage DealerTractorCount()
        {
            Response response = new Response();
            HttpResponseMessage responseMessage = new HttpResponseMessage();
            IList<DealerTractorCountModel> Data = _BillingDataService.DealerTractorCountService();
            try
            {
                // The count fields here are numeric, so the placeholder sets them to 0 rather than
                // the string null.
                if (Data.Count() == 0)
                {
                    DateTime dateTime = DateTime.Now;
                    string currentDate = dateTime.AddDays(-1).ToString("dd/MM/yyyy");
                    DealerTractorCountModel tt = new DealerTractorCountModel();
                    tt.DealerCode = "null";
                    tt.StateName = "null";
                    tt.TMName = "null";
                    tt.BillingCount = 0;
                    tt.DeliveryCount = 0;
                    tt.TractorInventory = 0;
                    Data.Add(tt);
                }
                string BillingDataXml = XmlConvert.Serialization(XmlConvert.Trim(Data));
                BillingDataXml = BillingDataXml.Replace("DealerTractorCountModel", "Row");
                BillingDataXml = XmlConvert.FormatXml(BillingDataXml);
                responseMessage.Content = new StringContent(BillingDataXml, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in DealerTractorCount", ex);
            }
            return responseMessage;
        }
        [HttpGet]
        [Route("DealerTractorCount_V2")]
        public IList<DealerTractorCountModel> DealerTractorCount_V2()
        {
            Response response = new Response();
            HttpResponseMessage responseMessage = new HttpResponseMessage();
            // Returns the service list directly, with no placeholder row and no Row renaming.
            return _BillingDataService.DealerTractorCountService();

        }


        [HttpGet]
        [ResponseType(typeof(Response))]
        [Route("DealerTractorCountMonthly")]
        public HttpResponseMessage DealerTractorCountMonthly()
        {
            Response response = new Response();
            HttpResponseMessage responseMessage = new HttpResponseMessage();
            IList<DealerTractorCountMonthlyModel> Data = _BillingDataService.DealerTractorCountMonthly();
            try
            {
                // The monthly placeholder also sets ClosuerDate, and it uses the current moment
                // rather than yesterday.
                if (Data.Count() == 0)
                {
                    DateTime dateTime = DateTime.Now;
                    string currentDate = dateTime.AddDays(-1).ToString("dd/MM/yyyy");
                    DealerTractorCountMonthlyModel tt = new DealerTractorCountMonthlyModel();
                    tt.DealerCode = "null";
                    tt.StateName = "null";
                    tt.TMName = "null";
                    tt.BillingCount = 0;
                    tt.DeliveryCount = 0;
                    tt.TractorInventory = 0;
                    // Unlike the string dates in the other placeholders, ClosuerDate is a
                    // DateTime, so its text form depends on how the serializer writes dates, not
                    // on dd/MM/yyyy.
                    tt.ClosuerDate = dateTime;
                    Data.Add(tt);
                }
                string BillingDataXml = XmlConvert.Serialization(XmlConvert.Trim(Data));
                // Replacing the full monthly class name gives Row elements shaped like
                // DealerTractorCount's rows plus the ClosuerDate field.
                BillingDataXml = BillingDataXml.Replace("DealerTractorCountMonthlyModel", "Row");
                BillingDataXml = XmlConvert.FormatXml(BillingDataXml);
                responseMessage.Content = new StringContent(BillingDataXml, Encoding.UTF8, "application/xml");
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in DealerTractorCountMonthly", ex);
            }
            return responseMessage;
        }

    }
}
