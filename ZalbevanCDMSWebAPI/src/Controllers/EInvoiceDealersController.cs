/*
 * Exposes read-only lists of e-invoice dealers, dealers and employees from an injected service
 * under API/CDMS/EInvoiceDealers, and a password decryption endpoint that calls
 * Common.Common.Decrypt. None of the list endpoints has a verb attribute, so Web API picks the
 * verb from the method name.
 */
using Zalbevan.CDMS.BusinessModel.EInvoiceDealer;
using Zalbevan.CDMS.Service.EInvoiceDealer;
using Zalbevan.CDMS.Common;
using System;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Cors;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/EInvoiceDealers")]
    public class EInvoiceDealersController : ApiController
    {
        private readonly IEInvoiceDealerService _eInvoiceDealerService;
        public EInvoiceDealersController(IEInvoiceDealerService eInvoiceDealerService)
        {
            _eInvoiceDealerService = eInvoiceDealerService;
        }

        #region All EInvoice Dealers
        /// <summary>
        /// The "Get" name prefix makes this a GET action under Web API's naming convention; it
        /// returns the service list as is, with no exception handling.
        /// </summary>
        [Route("GetAll")]
        public IList<EInvoiceDealerAPIModel> GetAll()
        {
            return _eInvoiceDealerService.GetAllAPI();
        }

        #endregion

        #region All Dealers
        [Route("GetAllDealers")]
        public IList<DealerModel> GetAllDealers()
        {
            return _eInvoiceDealerService.GetAllDealers();
        }

        #endregion

        #region All Employees
        [Route("GetEmployees")]
        public IList<Employee> GetEmployees()
        {
            return _eInvoiceDealerService.GetEmployees();
        }

        #endregion

        /// <summary>
        /// API for Decrypting Password
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        [Route("DecriptPassword")]
        public string DecriptPassword(string password)
        {
            string strRes = "";
            try
            {
                strRes = Common.Common.Decrypt(password);
            }
            catch (Exception)
            {
                // Any failure in Decrypt is replaced by this fixed text, so the caller gets a 200
                // string whether or not decryption worked.
                strRes = "Some Error Occurred.";
            }
            return strRes;
        }
    }
}
