/*
 * Exposes HTTP endpoints for the tractor purchase flow: browsing the product, model and variant
 * catalogue, managing a dealer's cart, submitting and listing orders, approving or rejecting them,
 * paging purchase orders and generating chassis numbers, with all data reads and writes going
 * through the injected IAdminService. Most endpoints return Account.Response, with
 * Common.SuccessResponse or a FailResponseFormat string in Type, and most of those put a
 * JavaScriptSerializer JSON string in Text. Three push endpoints read the same pending order
 * records from the service, map them into request record types, serialise them to XML with
 * whitespace stripped, and return that XML either plain or signed and encrypted through
 * PGPEncryption. The inbound response endpoint runs the reverse path: it reads the raw body,
 * decrypts it, rewrites namespace prefixes, deserialises it and saves the records through the
 * service.
 */
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Admin;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Text.RegularExpressions;
using System.Text;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Account;
using System.Web.Script.Serialization;
using System.Net.Http;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    using Account = Zalbevan.CDMS.BusinessModel.Account;
    using Common = Zalbevan.CDMS.Common.Common;

    /// <summary>
    /// Groups every endpoint under the API/CDMS/TractorPurchase prefix, and each Route attribute
    /// adds one segment, so GetTractors answers GET API/CDMS/TractorPurchase/GetProducts.
    /// </summary>
    [RoutePrefix("API/CDMS/TractorPurchase")]
    public class TractorPurchaseController : ApiController
    {
        /// <summary>
        /// Single service reference set once in the constructor; every endpoint that touches data
        /// calls through it, and none of them checks it for null first.
        /// </summary>
        private IAdminService _AdminService;
        /// <summary>
        /// One log4net logger shared by all instances and named after the declaring type; it
        /// receives the error traces from the catch blocks and the payload traces of the push and
        /// inbound endpoints.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public TractorPurchaseController(IAdminService AdminService)
        {
            // Stored as given, so a null service is not rejected here and only fails at the first
            // endpoint call that uses it.
            _AdminService = AdminService;
        }

        #region TractorMaster
        /// <summary>
        /// Returns the top-level catalogue entries: the full master list is fetched, then only rows
        /// with ParentId 0 are kept, so child models stay out and are fetched through
        /// GetProductModels with a parent id.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("GetProducts")]
        public Account.Response GetTractors()
        {
            Account.Response response = new Account.Response();
            // Text starts empty so that a failure response carries "" rather than null in Text.
            response.Text = "";
            try
            {

                int dealerId = 0;
                IEnumerable<TractorPurchase> tractormodels;
                // If the service returned null, the Where below would throw ArgumentNullException,
                // and the catch would turn that into the ErrorOccured response.
                tractormodels = _AdminService.GetTractorMasterList();
                // ToList materialises the filter, so the result is not null here; an empty match
                // still takes the success branch and serialises as "[]".
                tractormodels = tractormodels.Where(a => a.ParentId == 0).ToList();
                if (tractormodels != null)
                {
                    foreach (TractorPurchase product in tractormodels)
                    {
                        // Prefixes each ImageName in place with the ImageUrl app setting, e.g.
                        // setting "U/" and name "t1.png" give "U/t1.png"; a missing setting makes
                        // ToString throw, which lands in the catch below.
                        product.ImageName = ConfigurationManager.AppSettings["ImageUrl"].ToString() + product.ImageName;
                    }
                    response.Type = Common.SuccessResponse;
                    var jsonString = new JavaScriptSerializer();
                    // JavaScriptSerializer limits output to 2097152 characters by default and
                    // throws past that, so raising the limit to int.MaxValue lets large lists
                    // serialise.
                    jsonString.MaxJsonLength = int.MaxValue;
                    // The list travels as a JSON string inside Text, so a client parses Text a
                    // second time to get the objects.
                    response.Text = jsonString.Serialize(tractormodels);
                }
                else if (dealerId == -99)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                }
                else if (dealerId == -1)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                }
                else if (dealerId == 0)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
                else
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                }

            }
            catch (Exception ex)
            {
                // Any exception ends here: the client gets the ErrorOccured failure with empty
                // Text, and the exception detail goes only to the log.
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractors", ex);
            }
            return response;
        }
        #endregion

        #region Function to Get Tractor Models Master
        /// <summary>
        /// Follows the same steps as GetTractors but keeps the rows whose ParentId equals the query
        /// value, so parentId 5 returns the entries under 5, and parentId 0 returns the same list
        /// as GetProducts.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("GetProductModels")]
        public Account.Response GetTractorModels(int parentId)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                int dealerId = 0;

                IEnumerable<TractorPurchase> tractormodels;
                tractormodels = _AdminService.GetTractorMasterList();
                // An unknown parentId gives an empty list and therefore a success response with
                // Text "[]", not a NoData failure.
                tractormodels = tractormodels.Where(a => a.ParentId == parentId).ToList();
                if (tractormodels != null)
                {
                    foreach (TractorPurchase product in tractormodels)
                    {
                        // Applies the same in-place ImageUrl prefix as GetTractors, but only to
                        // the filtered models.
                        product.ImageName = ConfigurationManager.AppSettings["ImageUrl"].ToString() + product.ImageName;
                    }
                    response.Type = Common.SuccessResponse;
                    var jsonString = new JavaScriptSerializer();
                    jsonString.MaxJsonLength = int.MaxValue;
                    response.Text = jsonString.Serialize(tractormodels);
                }
                else if (dealerId == -99)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                }
                else if (dealerId == -1)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                }
                else if (dealerId == 0)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
                else
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                }

            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetProductsModels", ex);
            }
            return response;
        }
        #endregion

        #region Function to Get Variant Details
        /// <summary>
        /// Looks up the variants of one model: the service result is serialised unchanged, with no
        /// filtering or image prefixing in this method.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("GetModelVariants")]
        public Account.Response GetTractorModelVariants(int modelid)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                IList<VariantDetails> tractorvariants = new List<VariantDetails>();
                int dealerId = 0;

                tractorvariants = _AdminService.GetVariantDetails(modelid);
                // Only a null from the service counts as failure; an empty list is a success with
                // Text "[]".
                if (tractorvariants != null)
                {
                    response.Type = Common.SuccessResponse;
                    var jsonString = new JavaScriptSerializer();
                    jsonString.MaxJsonLength = int.MaxValue;
                    response.Text = jsonString.Serialize(tractorvariants);
                }
                else if (dealerId == -99)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                }
                else if (dealerId == -1)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                }
                else if (dealerId == 0)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
                else
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorModelVariants", ex);
            }
            return response;
        }
        #endregion

        #region Function to Get Tractor Cart details
        /// <summary>
        /// Returns the cart rows the service holds for the dealerId taken from the query string,
        /// serialised as JSON in Text.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("GetTractorCart")]
        public Account.Response GetTractorCart(int dealerId)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                IList<TractorCartDetails> tractorcart = new List<TractorCartDetails>();
                int var = 0;

                tractorcart = _AdminService.GetCartDetails(dealerId);
                // Follows the same rule as the variant lookup: null from the service means
                // failure, while an empty cart is a success with "[]".
                if (tractorcart != null)
                {
                    response.Type = Common.SuccessResponse;
                    var jsonString = new JavaScriptSerializer();
                    jsonString.MaxJsonLength = int.MaxValue;
                    response.Text = jsonString.Serialize(tractorcart);
                }
                else if (var == -99)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                }
                else if (var == -1)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                }
                else if (var == 0)
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
                else
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorModelVariants", ex);
            }
            return response;
        }
        #endregion

        #region Function to Add a Product to Cart
        /// <summary>
        /// Adds one line to a dealer's cart through a GET request: the query values are copied into
        /// a new TractorCartDetails and handed to the service together with dealerId.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("AddToCart")]
        public Account.Response AddToCart(int sapId, string modelCode, int quantity, string modelMasterCode, int dealerId)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                int temp = 0;
                int result = 0;
                TractorCartDetails cart = new TractorCartDetails();
                cart.SapId = sapId;
                cart.Quantity = quantity;
                // The values cross over here: modelMasterCode fills ModelCode and modelCode fills
                // ModelName, so callers must send each code under the parameter name that lands it
                // in the intended field.
                cart.ModelCode = modelMasterCode;
                cart.ModelName = modelCode;

                // The integer from the service is not checked; it is serialised as returned, e.g.
                // 1 becomes Text "1", and the response is marked success unless the call throws.
                result = _AdminService.AddProductToCart(cart, dealerId);


                response.Type = Common.SuccessResponse;
                var jsonString = new JavaScriptSerializer();
                jsonString.MaxJsonLength = int.MaxValue;
                response.Text = jsonString.Serialize(result);


            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorModelVariants", ex);
            }
            return response;
        }
        #endregion

        #region Function to Submit Order
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("SubmitOrder")]
        public Account.Response SubmitOrder(string order, int dealerId, int branchId)
        {
            Account.Response response = new Account.Response();
            response.Text = "";

            // No try block surrounds this action, so an exception from the service is not turned
            // into an Account.Response and reaches the Web API pipeline instead.
            string result = "";
            int errorcode = 0;
            result = _AdminService.SubmitOrder(dealerId, branchId, order);
            // A null or empty result goes to the branches below; errorcode stays 0 there, so the
            // client receives the NoData failure.
            if (result != null && result != "")
            {
                response.Type = Common.SuccessResponse;
                var jsonstring = new JavaScriptSerializer();
                jsonstring.MaxJsonLength = int.MaxValue;
                // Serialising a string wraps it in JSON quotes, so a service result ORD12 arrives
                // in Text as the seven characters "ORD12", quote marks included.
                response.Text = jsonstring.Serialize(result);
            }
            else if (errorcode == -99)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            else if (errorcode == -1)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
            }
            else if (errorcode == 0)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
            }
            else
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
            }
            return response;
        }
        #endregion

        #region Function to delete a product from cart
        /// <summary>
        /// Removes one product from the dealer's cart. Only a service result of exactly 1 counts as
        /// success; any other value, such as 0 or 2, gives the NoData failure because errorcode
        /// stays 0.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("DeleteItem")]
        public Account.Response DeleteCartItem(string product, int dealerId)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            int result;
            int errorcode = 0;
            // This action has no try block either, so a service exception propagates out of it.
            result = _AdminService.DeleteItem(dealerId, product);
            if (result == 1)
            {
                response.Type = Common.SuccessResponse;
                var jsonstring = new JavaScriptSerializer();
                jsonstring.MaxJsonLength = int.MaxValue;
                response.Text = jsonstring.Serialize(result);
            }
            else if (errorcode == -99)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            else if (errorcode == -1)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
            }
            else if (errorcode == 0)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
            }
            else
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
            }
            return response;
        }
        #endregion

        #region Function to get cart count
        /// <summary>
        /// Returns the number of cart entries for the dealer as JSON text, e.g. a count of 3
        /// becomes Text "3".
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("CartCount")]
        public Account.Response GetCartCount(int dealerId)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            int errorcode = 0;
            int result = _AdminService.GetCartCount(dealerId);
            // Zero is a valid count and still succeeds; a negative value matches neither errorcode
            // check and gives the "Some issue occured" failure.
            if (result >= 0)
            {
                response.Type = Common.SuccessResponse;
                var jsonstring = new JavaScriptSerializer();
                jsonstring.MaxJsonLength = int.MaxValue;
                response.Text = jsonstring.Serialize(result);
            }
            else if (errorcode == -99)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            else if (errorcode == -1)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
            }
            else
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
            }
            return response;
        }
        #endregion

        #region Function to Get All Variants
        /// <summary>
        /// Lists variants by calling the same service method as GetModelVariants with model id 0
        /// and serialising whatever comes back; no try block surrounds the call.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("AllVariants")]
        public Account.Response Models()
        {
            Account.Response response = new Account.Response();
            response.Text = "";

            int dealerId = 0;
            IList<VariantDetails> vehiclemodels = new List<VariantDetails>();

            vehiclemodels = _AdminService.GetVariantDetails(0);
            if (vehiclemodels != null)
            {
                response.Type = Common.SuccessResponse;
                var jsonstring = new JavaScriptSerializer();
                jsonstring.MaxJsonLength = int.MaxValue;
                response.Text = jsonstring.Serialize(vehiclemodels);
            }
            else if (dealerId == -99)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            else if (dealerId == -1)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
            }
            else if (dealerId == 0)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
            }
            else
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
            }
            return response;
        }
        #endregion

        #region Function to Get Past Orders
        /// <summary>
        /// Lists past orders grouped per order. Filtering and grouping happen in GetOrders, whose
        /// result is a new list and not null, so this action reports success unless GetOrders
        /// throws.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("MyOrders")]
        public Account.Response GetOrderDetails(int dealerId, string role, string orderid, string product, string startdate, string endDate, string status, string dealer)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            int var = 0;
            IEnumerable<OrderVariantDetails> orderdetailsList = new List<OrderVariantDetails>();
            orderdetailsList = GetOrders(dealerId, role, orderid, product, startdate, endDate, status, dealer);
            if (orderdetailsList != null)
            {
                response.Type = Common.SuccessResponse;
                var jsonstring = new JavaScriptSerializer();
                jsonstring.MaxJsonLength = int.MaxValue;
                response.Text = jsonstring.Serialize(orderdetailsList);
            }
            else if (var == -99)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            else if (var == -1)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
            }
            else if (var == 0)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
            }
            else
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
            }
            return response;

        }

        /// <summary>
        /// Fetches order line rows from the service, prefixes their image names, then folds the
        /// rows into one OrderVariantDetails per order, with that order's lines under Products.
        /// </summary>
        public IEnumerable<OrderVariantDetails> GetOrders(int dealerId, string role, string orderid, string product, string startdate, string endDate, string status, string dealer)
        {
            IList<OrderDetails> orderdetailsList = new List<OrderDetails>();
            // For role DADM the dealer filter comes from the dealer string instead of dealerId: ""
            // gives 0, "42" gives 42, null also gives 0 through Convert.ToInt32, and a non-numeric
            // string throws FormatException, which nothing here catches. Other roles keep the
            // dealerId passed in.
            if (role == "DADM")
            {
                if (dealer == "")
                {
                    dealerId = 0;
                }
                else
                {
                    dealerId = Convert.ToInt32(dealer);
                }
            }
            IList<OrderVariantDetails> orderdetailsfinalList = new List<OrderVariantDetails>();
            IList<OrderVariantDetails> orderdetailsfinalList1 = new List<OrderVariantDetails>();
            // The filter strings and the role are forwarded unchanged, and the last argument is an
            // empty string on every call.
            orderdetailsList = _AdminService.GetPastOrderdetails(dealerId, orderid, product, startdate, endDate, status, role, "");
            foreach (OrderDetails items in orderdetailsList)
            {
                // Applies the same in-place ImageUrl prefix as the catalogue endpoints; doing it
                // before grouping means every line later placed in Products carries the full path.
                items.ImageName = ConfigurationManager.AppSettings["ImageUrl"].ToString() + items.ImageName;
            }
            // Rows sharing orderId, orderDate, DealerCode, Dealerid and SapOrderNo form one group;
            // e.g. three lines of order 7 and one of order 8 give two entries, the first with
            // three Products. Rows with the same orderId that differ in another key field, such as
            // SapOrderNo, split into separate entries, and groups keep the order in which their
            // first row appeared.
            var sample = orderdetailsList.GroupBy(c => new { c.orderId, c.orderDate, c.DealerCode, c.Dealerid, c.SapOrderNo })
                        .Select(ords => new OrderVariantDetails
                        {
                            orderId = ords.Key.orderId,
                            orderDate = ords.Key.orderDate,
                            DealerCode = ords.Key.DealerCode,
                            Dealerid = ords.Key.Dealerid,
                            SapOrderNo = ords.Key.SapOrderNo,
                            Products = ords.ToList()
                        });
            {
                // The grouping query is deferred, and this loop runs it once, copying six fields
                // into fresh objects, so any other OrderVariantDetails property keeps its default
                // value in the returned list.
                foreach (OrderVariantDetails item in sample)
                {
                    OrderVariantDetails items = new OrderVariantDetails();
                    items.Products = item.Products;
                    items.orderDate = item.orderDate;
                    items.DealerCode = item.DealerCode;
                    items.Dealerid = item.Dealerid;
                    items.SapOrderNo = item.SapOrderNo;
                    items.orderId = item.orderId;
                    orderdetailsfinalList1.Add(items);
                }
            }
            return orderdetailsfinalList1;

        }
        #endregion

        #region Function to Push Vehicle Orders to SAP
        /// <summary>
        /// Builds the encrypted order upload: pending order records from the service are mapped
        /// into request records, serialised to XML, stripped of whitespace, signed and encrypted,
        /// and the ciphertext is returned as a raw string.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("PushTractorOrderToSAP")]
        public string PushTractorOrderToSAP()
        {
            string result = "";
            try
            {
                List<SAP_TractorOrder_Push_Record> tractorOrderRecords = _AdminService.PushTractorOrderToSAP();
                // A null or empty record list skips the XML step and returns the NoData failure
                // string.
                if (tractorOrderRecords != null && tractorOrderRecords.Any())
                {
                    DT_PRIVINOR_TractorSaleOrderUpload_Sen_Req tractorOrderRequest = new DT_PRIVINOR_TractorSaleOrderUpload_Sen_Req();
                    List<DT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord> tractorOrderList = new List<DT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord>();

                    foreach (SAP_TractorOrder_Push_Record tractorOrderRecord in tractorOrderRecords)
                    {
                        // Creates one request record per service record; several names differ
                        // between the two types, e.g. PartNo feeds material_no and PlantCode feeds
                        // plant.
                        DT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord tractorOrderstatus = new DT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord();
                        tractorOrderstatus.ADD_FIELD_1 = tractorOrderRecord.Field1;
                        tractorOrderstatus.ADD_FIELD_2 = tractorOrderRecord.Field2;
                        tractorOrderstatus.ADD_FIELD_3 = tractorOrderRecord.Field3;
                        tractorOrderstatus.dealer_code = tractorOrderRecord.DealerCode;
                        tractorOrderstatus.order_type = tractorOrderRecord.OrderType;
                        tractorOrderstatus.ORDERNO = tractorOrderRecord.OrderNo;
                        tractorOrderstatus.material_no = tractorOrderRecord.PartNo;
                        tractorOrderstatus.plant = tractorOrderRecord.PlantCode;
                        tractorOrderstatus.quantity = tractorOrderRecord.Quantity;
                        tractorOrderstatus.sales_org = tractorOrderRecord.SalesOrg;
                        tractorOrderstatus.distriburtion_ch = tractorOrderRecord.distriburtion_ch;
                        tractorOrderstatus.division = tractorOrderRecord.division;
                        tractorOrderList.Add(tractorOrderstatus);
                    }
                    tractorOrderRequest.TractorSaleOrderUpload = tractorOrderList.ToArray();

                    string xmlRequest = XmlConvert.Serialize<DT_PRIVINOR_TractorSaleOrderUpload_Sen_Req>(tractorOrderRequest, "ns0", "http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload", true);
                    // The substring replacement matches inside both <ns0:TractorSaleOrderUpload>
                    // and </ns0:TractorSaleOrderUpload>, so these elements lose the prefix while
                    // other prefixed names stay as serialised.
                    xmlRequest = xmlRequest.Replace("ns0:TractorSaleOrderUpload", "TractorSaleOrderUpload");
                    // Removes every carriage return, line feed and whitespace character in the
                    // whole text, within element values as well as between tags, so a field value
                    // "A B" becomes "AB".
                    xmlRequest = Regex.Replace(xmlRequest, @"\r\n?|\n?|\s", "");
                    xmlRequest = Regex.Replace(xmlRequest, @"\r\n\s+", "");
                    xmlRequest = Regex.Replace(xmlRequest, @"\r\n", "");
                    // The plain XML is logged before encryption, so the log holds the readable
                    // payload of each push.
                    log.Info(string.Format("PurchaseOrderPush Xml Request: {0}", xmlRequest));

                    bool isErrorResult = false;
                    string errorMessage = string.Empty;
                    // Failure is read from the isErrorResult flag passed by ref; errorMessage is
                    // passed as well but is not used by this method afterwards.
                    string encryptedXmlRequest = PGPEncryption.SignAndEncrypt(xmlRequest, ref isErrorResult, ref errorMessage, true);
                    if (!isErrorResult)
                    {
                        log.Info(string.Format("PurchaseOrderPush encrypted Request: {0}", encryptedXmlRequest));
                        // Double quotes in the ciphertext are swapped for single quotes before the
                        // string is returned.
                        result = encryptedXmlRequest.Replace("\"", "'");
                    }
                    else
                    {
                        result = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                }
                else
                {
                    result = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.NoData);
                }
            }
            catch (Exception ex)
            {
                result = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in PushTractorOrderToSAP", ex);
            }
            return result;
        }
        #endregion

        #region Function to Push Vehicle Orders to SAP in XML format
        /// <summary>
        /// Uses the same record mapping as PushTractorOrderToSAP, but into the MT_ request types,
        /// and returns the unencrypted XML as an application/xml HttpResponseMessage.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("PushTractorOrderXMLToSAP")]
        public HttpResponseMessage PushTractorOrderXMLToSAP()
        {
            try
            {
                List<SAP_TractorOrder_Push_Record> tractorOrderRecords = _AdminService.PushTractorOrderToSAP();
                if (tractorOrderRecords != null && tractorOrderRecords.Any())
                {
                    MT_PRIVINOR_TractorSaleOrderUpload_Sen_Req tractorOrderRequest = new MT_PRIVINOR_TractorSaleOrderUpload_Sen_Req();
                    List<MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord> tractorOrderList = new List<MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord>();

                    foreach (SAP_TractorOrder_Push_Record tractorOrderRecord in tractorOrderRecords)
                    {
                        MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord tractorOrderstatus = new MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord();
                        tractorOrderstatus.ADD_FIELD_1 = tractorOrderRecord.Field1;
                        tractorOrderstatus.ADD_FIELD_2 = tractorOrderRecord.Field2;
                        tractorOrderstatus.ADD_FIELD_3 = tractorOrderRecord.Field3;
                        tractorOrderstatus.dealer_code = tractorOrderRecord.DealerCode;
                        tractorOrderstatus.order_type = tractorOrderRecord.OrderType;
                        // This record type spells the order number property OrderNo, where the DT_
                        // record uses ORDERNO.
                        tractorOrderstatus.OrderNo = tractorOrderRecord.OrderNo;
                        tractorOrderstatus.material_no = tractorOrderRecord.PartNo;
                        tractorOrderstatus.plant = tractorOrderRecord.PlantCode;
                        tractorOrderstatus.quantity = tractorOrderRecord.Quantity;
                        tractorOrderstatus.sales_org = tractorOrderRecord.SalesOrg;
                        tractorOrderstatus.distriburtion_ch = tractorOrderRecord.distriburtion_ch;
                        tractorOrderstatus.division = tractorOrderRecord.division;
                        tractorOrderList.Add(tractorOrderstatus);
                    }
                    tractorOrderRequest.TractorSaleOrderUpload = tractorOrderList.ToArray();

                    string xmlRequest = XmlConvert.Serialize<MT_PRIVINOR_TractorSaleOrderUpload_Sen_Req>(tractorOrderRequest, "ns0", "http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload", true);
                    // Both the opening and the closing TractorSaleOrderUpload tags are deleted
                    // outright, so the fields they enclosed sit directly in the enclosing element;
                    // only these exact tag forms without attributes are matched.
                    xmlRequest = xmlRequest.Replace("<ns0:TractorSaleOrderUpload>", "");
                    xmlRequest = xmlRequest.Replace("</ns0:TractorSaleOrderUpload>", "");
                    xmlRequest = Regex.Replace(xmlRequest, @"\r\n?|\n?|\s", "");
                    xmlRequest = Regex.Replace(xmlRequest, @"\r\n\s+", "");
                    xmlRequest = Regex.Replace(xmlRequest, @"\r\n", "");
                    log.Info(string.Format("PurchaseOrderPush Xml Request: {0}", xmlRequest));

                    string purchaseOrderData = string.Empty;
                    // The response keeps the default 200 status, with the XML as its UTF-8 body.
                    return new HttpResponseMessage()
                    {
                        Content = new StringContent(xmlRequest, Encoding.UTF8, "application/xml")
                    };
                }
                else
                {
                    // With no pending records the body is the text No Records Available, labelled
                    // as application/xml and still sent with status 200.
                    return new HttpResponseMessage()
                    {
                        Content = new StringContent("No Records Available", Encoding.UTF8, "application/xml")
                    };
                }
            }
            catch (Exception ex)
            {
                // After an exception the method logs and falls through to the final return, so the
                // caller sees the same No Records Available body as for an empty record list.
                string result = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in PushTractorOrderToSAP", ex);
            }


            return new HttpResponseMessage()
            {
                Content = new StringContent("No Records Available", Encoding.UTF8, "application/xml")
            };
        }
        #endregion

        #region Function to Push Vehicle Orders to SAP in String format
        /// <summary>
        /// Returns the MT_ payload signed and encrypted, as application/text. Unlike the other two
        /// push endpoints, it produces XML even when nothing is pending, by using one blank record.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(Account.Response))]
        [Route("PushTractorOrderStringToSAP")]
        public HttpResponseMessage PushTractorOrderStringToSAP()
        {
            try
            {


                List<SAP_TractorOrder_Push_Record> vehicleOrderRecords = _AdminService.PushTractorOrderToSAP();
                MT_PRIVINOR_TractorSaleOrderUpload_Sen_Req vehicleOrderRequest = new MT_PRIVINOR_TractorSaleOrderUpload_Sen_Req();
                List<MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord> vehicleOrderList = new List<MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord>();
                if (vehicleOrderRecords != null && vehicleOrderRecords.Any())
                {

                    foreach (SAP_TractorOrder_Push_Record vehicleOrderRecord in vehicleOrderRecords)
                    {
                        MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord vehicleOrderstatus = new MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord();
                        vehicleOrderstatus.ADD_FIELD_1 = vehicleOrderRecord.Field1;
                        vehicleOrderstatus.ADD_FIELD_2 = vehicleOrderRecord.Field2;
                        vehicleOrderstatus.ADD_FIELD_3 = vehicleOrderRecord.Field3;
                        vehicleOrderstatus.dealer_code = vehicleOrderRecord.DealerCode;
                        vehicleOrderstatus.order_type = vehicleOrderRecord.OrderType;
                        vehicleOrderstatus.OrderNo = vehicleOrderRecord.OrderNo;
                        vehicleOrderstatus.material_no = vehicleOrderRecord.PartNo;
                        vehicleOrderstatus.plant = vehicleOrderRecord.PlantCode;
                        vehicleOrderstatus.quantity = vehicleOrderRecord.Quantity;
                        vehicleOrderstatus.sales_org = vehicleOrderRecord.SalesOrg;
                        vehicleOrderstatus.distriburtion_ch = vehicleOrderRecord.distriburtion_ch;
                        vehicleOrderstatus.division = vehicleOrderRecord.division;
                        vehicleOrderList.Add(vehicleOrderstatus);
                    }
                }
                else
                {
                    // Every field of the placeholder record is set to "", so the payload still
                    // holds one record, with empty values, when the service returns no records.
                    MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord vehicleOrderstatus = new MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord();
                    vehicleOrderstatus.ADD_FIELD_1 = "";
                    vehicleOrderstatus.ADD_FIELD_2 = "";
                    vehicleOrderstatus.ADD_FIELD_3 = "";
                    vehicleOrderstatus.dealer_code = "";
                    vehicleOrderstatus.order_type = "";
                    vehicleOrderstatus.OrderNo = "";
                    vehicleOrderstatus.material_no = "";
                    vehicleOrderstatus.plant = "";
                    vehicleOrderstatus.quantity = "";
                    vehicleOrderstatus.sales_org = "";
                    vehicleOrderstatus.distriburtion_ch = "";
                    vehicleOrderstatus.division = "";
                    vehicleOrderList.Add(vehicleOrderstatus);
                }
                vehicleOrderRequest.TractorSaleOrderUpload = vehicleOrderList.ToArray();

                string xmlRequest = XmlConvert.Serialize<MT_PRIVINOR_TractorSaleOrderUpload_Sen_Req>(vehicleOrderRequest, "ns0", "http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload", true);
                xmlRequest = xmlRequest.Replace("<ns0:TractorSaleOrderUpload>", "");
                xmlRequest = xmlRequest.Replace("</ns0:TractorSaleOrderUpload>", "");
                xmlRequest = Regex.Replace(xmlRequest, @"\r\n?|\n?|\s", "");
                xmlRequest = Regex.Replace(xmlRequest, @"\r\n\s+", "");
                xmlRequest = Regex.Replace(xmlRequest, @"\r\n", "");
                log.Info(string.Format("PurchaseOrderPush Xml Request: {0}", xmlRequest));

                bool isErrorResult = false;
                string errorMessage = string.Empty;
                // Makes the same SignAndEncrypt call as PushTractorOrderToSAP, but here the
                // ciphertext is returned without the quote swap.
                string encryptedXmlRequest = PGPEncryption.SignAndEncrypt(xmlRequest, ref isErrorResult, ref errorMessage, true);
                if (!isErrorResult)
                {
                    return new HttpResponseMessage()
                    {
                        Content = new StringContent(encryptedXmlRequest, Encoding.UTF8, "application/text")
                    };
                }
                else
                {
                    // An encryption failure is reported with the same No Records Available text as
                    // the fallback after an exception, so the body alone does not tell these cases
                    // apart.
                    return new HttpResponseMessage()
                    {
                        Content = new StringContent("No Records Available", Encoding.UTF8, "application/text")
                    };
                }
            }
            catch (Exception ex)
            {
                string result = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in PushTractorOrderToSAP", ex);
            }
            return new HttpResponseMessage()
            {
                Content = new StringContent("No Records Available", Encoding.UTF8, "application/text")
            };
        }
        #endregion

        #region Funtion to Get Vehicle PO Order response from SAP

        //RestMethod for Service Prodvider for consuming
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("TractorOrderResponseFromSAP")]
        public string TractorOrderResponseFromSAP(string op = "")
        {
            // Receives the encrypted order response posted to this endpoint: only op "to" is
            // processed, the raw body is decrypted, namespace prefixes are rewritten, the XML is
            // deserialised and its records are saved through the service. The result is plain
            // text: Success, Error, Invalid Request Content, Invalid Operation, or the decryption
            // error message.
            log.Info("TractorOrderResponseFromSAP Page load Start: ");
            string result = "";
            string requestContent = string.Empty;
            try
            {
                // ToLower makes the check case-insensitive, so op=TO also passes, while the
                // default "" gives Invalid Operation.
                if (op.ToLower() == "to")
                {
                    // The body is read directly from HttpContext rather than through model
                    // binding, which is why the action declares no body parameter.
                    using (Stream dataStream = HttpContext.Current.Request.InputStream)
                    {
                        // Rewinds the stream to the start so the whole body is read even if
                        // earlier pipeline code has already consumed it.
                        dataStream.Position = 0;
                        using (var stmReader = new StreamReader(dataStream, Encoding.UTF8))
                        {
                            requestContent = stmReader.ReadToEnd();
                        }
                    }
                    log.Info("Request Content: " + requestContent);
                    // An empty or whitespace-only body is rejected before decryption.
                    if (!string.IsNullOrWhiteSpace(requestContent))
                    {
                        bool isErrorResult = false;
                        string errorMessage = string.Empty;
                        string xmlRequest = PGPEncryption.DecryptApi(requestContent, ref isErrorResult, ref errorMessage);
                        // The decrypted text is logged before the error flag is checked.
                        log.Info(string.Format("TractorSaleOrderUpload: Request Xml: {0}", xmlRequest));
                        if (!isErrorResult)
                        {
                            // Strips the ns1: element prefixes and turns the ns1 declaration into
                            // a default namespace, e.g. <ns1:Res xmlns:ns1="u"><ns1:Records>
                            // becomes <Res xmlns="u"><Records>. The first replacement leaves
                            // xmlns:ns1 alone, because that text has = after ns1 rather than a
                            // colon.
                            xmlRequest = xmlRequest.Replace("ns1:", "").Replace("xmlns:ns1", "xmlns");
                            MT_PRIVINOR_TractorSaleOrderUpload_Sen_Res outputResult = XmlConvert.Deserialize<MT_PRIVINOR_TractorSaleOrderUpload_Sen_Res>(xmlRequest);

                            // A null result gives Invalid Request Content, while a null Records
                            // collection would make Any throw and end as Error through the catch.
                            if (outputResult != null && outputResult.Records.Any())
                            {
                                // A count above 0 means at least one row was saved and gives
                                // Success; 0 gives Error.
                                int count = _AdminService.SaveTractorOrderUpload(outputResult.Records);
                                if (count > 0)
                                {
                                    // The logged number is the count of records received, not the
                                    // saved count returned by the service.
                                    log.Info(string.Format("TractorOrderResponseFromSAP: Successfully saved: {0} records", outputResult.Records.Count()));
                                    result = "Success";
                                }
                                else
                                {
                                    log.Info(string.Format("TractorOrderResponseFromSAP: Error while saving"));
                                    result = "Error";
                                }
                            }
                            else
                            {
                                result = "Invalid Request Content";
                            }
                        }
                        else
                        {
                            // A decryption failure returns the decryptor's own errorMessage to the
                            // caller when one is set, otherwise the text Error.
                            if (!string.IsNullOrWhiteSpace(errorMessage))
                            {
                                result = errorMessage;
                            }
                            else
                            {
                                result = "Error";
                            }
                        }
                    }
                    else
                    {
                        result = "Invalid Request Content";
                    }
                }
                else
                {
                    result = "Invalid Operation";
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a failed stream read or deserialisation, is logged and
                // answered with the plain text Error.
                log.Error("TractorOrderResponseFromSAP: Error: ", ex);
                result = "Error";
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Diagnostic POST endpoint that logs one line and returns fixed text; the bound ob
        /// argument is not read.
        /// </summary>
        [HttpPost]
        [Route("TestMethod")]
        public string TestMethod(object ob)
        {
            log.Info("TestMethod Page load Start: ");
            return "its wroking " ;
        }

        /// <summary>
        /// Works like TestMethod but takes no parameter.
        /// </summary>
        [HttpPost]
        [Route("TestMethod1")]
        public string TestMethod1()
        {
            log.Info("TestMethod1 Page load Start: ");
            return "its wroking " ;
        }

        #region Function to Approve or Reject Order
        /// <summary>
        /// Records a manager's decision on an order; when the service returns true, Text holds a
        /// plain message rather than JSON.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("ApproveOrRejectOrder")]
        public Account.Response ApproveOrRejectOrder(ApproveOrderRequest request)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                // Null Remarks are sent as an empty string; a null request body throws here, and
                // the catch returns the error response.
                bool result = _AdminService.ApproveOrRejectOrder(request.OrderId, request.ManagerId, request.IsApproved, request.Remarks ?? string.Empty);

                if (result)
                {
                    response.Type = Common.SuccessResponse;
                    // The message follows IsApproved, so the same endpoint reports either an
                    // approval or a rejection.
                    response.Text = request.IsApproved ? "Order approved successfully." : "Order rejected successfully.";
                }
                else
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid order or unable to process the request.");
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in ApproveOrRejectOrder", ex);
            }
            return response;
        }
        #endregion

        #region Function to Get Vehicle Orders

        /// <summary>
        /// Pages purchase orders for a dealer and company within the date and status filters;
        /// unlike the other endpoints, the payload goes into response.Data as an object, and Text
        /// stays empty.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("GetVehiclePO")]
        public Account.Response GetVehiclePO([FromBody] VehiclePODetails request)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                int TotalRecords = 0;

                // TotalRecords comes back through the out parameter and is sent beside the page so
                // the client can size its pager; a null Filter is sent as "".
                IList<PurchaseOrderTractorDto> vehicleOrderList = _AdminService.GetPurchaseOrderTractorList(

                    request.PageIndex, request.PageSize, request.Filter ?? "", request.DealerId, request.CompanyId, out TotalRecords, request.FromDate, request.ToDate, request.Status);

                if (vehicleOrderList != null && vehicleOrderList.Any())
                {
                    response.Type = Common.SuccessResponse;
                    // If UIBaseUrl is missing, baseUrl is null, and C# concatenation treats that
                    // as empty, giving a relative path that starts with /TractorPurchase.
                    string baseUrl = ConfigurationManager.AppSettings["UIBaseUrl"];
                    // The anonymous projection limits the serialised fields to this list and adds
                    // InvoicePdfUrl, e.g. base "B" and Po_number "PO9" give
                    // "B/TractorPurchase/DownloadInvoice?orderId=PO9"; Select is deferred, so the
                    // projection runs when the response is serialised.
                    var result = new
                    {
                        vehicleOrderList = vehicleOrderList.Select(x => new
                        {
                            x.TrnPurchaseOrderTractorId,
                            x.Amount,
                            x.OrderDate,
                            x.ModelCode,
                            x.Quantity,
                            x.StatusName,
                            x.DealerName,
                            x.VariantName,
                            x.VariantDescription,
                            x.ModelName,
                            x.ModelShortName,
                            x.Color,
                            x.PartyName,
                            x.BankName,
                            x.PaymentMode,
                            x.BillTo,
                            x.ShipTo,
                            x.PurchaseOrderList,
                            x.TotalRecords,
                            x.Po_number,
                            x.Remark,
                            InvoicePdfUrl = baseUrl + "/TractorPurchase/DownloadInvoice?orderId=" + x.Po_number
                        }),
                        TotalRecords
                    };
                    response.Data = result;
                }
                else if (TotalRecords == 0)
                {
                    // An empty page with TotalRecords 0 means no matching orders; an empty page
                    // with a nonzero total, such as a page index past the last page, falls through
                    // to the generic failure below.
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
                else
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occurred");
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetVehiclePO", ex);
            }
            return response;
        }
        #endregion

        #region Function to Generate Chassis Number

        /// <summary>
        /// Passes the request to the service and wraps its result. Success and failure both answer
        /// with HTTP 200 and are told apart by the success flag; on failure the exception's Message
        /// is returned as message.
        /// </summary>
        [HttpPost]
        [Route("GenerateChassisForPO")]
        public IHttpActionResult GenerateChassisForPO(GenerateChassisRequest request)
        {
            try
            {
   
                var responses = _AdminService.GenerateChassisForPO(request);
                return Ok(new { success = true, data = responses });
            }
            catch (Exception ex)
            {
                log.Error("Error in GenerateChassisForPO", ex);
                return Ok(new { success = false, message = ex.Message });
            }
        }
        #endregion
    }
}
