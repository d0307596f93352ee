/*
 * Exposes two POST endpoints under API/CDMS/ProductDetails that fetch variant data from the
 * injected IProductDetailsService and wrap it in a ResponseWithData. Each action passes a status
 * integer by ref, which the service sets. The action then combines that status with whether data
 * came back to choose a success type or a formatted fail type. The controller keeps no per-request
 * state beyond the service instance given to its constructor.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.ProductDetails;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.ProductDetails;
using System;
using System.Reflection;
using System.Web.Http;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    using Common = Zalbevan.CDMS.Common.Common;

    [RoutePrefix("API/CDMS/ProductDetails")]
    public class ProductDetailsController : ApiController
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IProductDetailsService _productDetailsService;
        public ProductDetailsController(IProductDetailsService productDetailsService)
        {
            _productDetailsService = productDetailsService;
        }

        #region Get Method
        /// <summary>
        /// Both parameters are simple types, so Web API binds them from the query string rather
        /// than the body, even though this is a POST.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Description.ResponseType(typeof(ResponseWithData))]
        [System.Web.Http.Route("GetVariantDetails")]
        public ResponseWithData GetVariantDetails(string req,int dealerid)
        {
            log.Info("GetVariants START");
            // Starts at 0, so if the service leaves it unchanged the request falls through to the
            // generic fail branch.
            int returnval = 0;
            VariantDetails ResponseData = _productDetailsService.GetDetails(req, dealerid, ref returnval);
            ResponseWithData Result = new ResponseWithData();
            // The checks run in order, so a positive code with data wins even when the code is
            // 200. For example, returnval 200 with data reports success, while 200 with null data
            // skips this branch and reports NoData.
            if (returnval > 0 && ResponseData != null)
            {
                Result.Type = Common.SuccessResponse;
                var Json = new System.Web.Script.Serialization.JavaScriptSerializer();   // Web.Extensio
                Json.MaxJsonLength = int.MaxValue;
                Result.Data = ResponseData;

            }
            else if (returnval == -99)
            {
                // Only -99 is reported with the Error code; every other failure uses the Fail
                // code.
                Result.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            else if (returnval == 200)
            {
                Result.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
            }
            else
            {
                // Reached for 0, for negative codes other than -99, and for positive codes other
                // than 200 when no data came back.
                Result.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, " Some issue occured");
            }
            log.Info("GetVariants END");
            return Result;
        }

        /// <summary>
        /// Takes a SearchProduct complex type bound from the body and uses the same status mapping
        /// as GetVariantDetails.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Description.ResponseType(typeof(ResponseWithData))]
        [System.Web.Http.Route("GetVariants")]
        public ResponseWithData GetVariants(SearchProduct req)
        {
            log.Info("GetVariants START");
            int returnval = 0;
            VariantList ResponseData = _productDetailsService.GetVariant(req, ref returnval);
            ResponseWithData Result = new ResponseWithData();
            // Success here also needs the Variants collection to be non-null, not just the
            // returned VariantList.
            if (returnval > 0 && ResponseData.Variants != null)
            {
                Result.Type = Common.SuccessResponse;
                var Json = new System.Web.Script.Serialization.JavaScriptSerializer();   // Web.Extensio
                Json.MaxJsonLength = int.MaxValue;
                Result.Data = ResponseData;

            }
            else if (returnval == -99)
            {
                Result.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            else if (returnval == 200)
            {
                Result.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
            }
            else
            {
                Result.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, " Some issue occured");
            }
            log.Info("GetVarients END");
            return Result;
        }
        #endregion
    }
}
