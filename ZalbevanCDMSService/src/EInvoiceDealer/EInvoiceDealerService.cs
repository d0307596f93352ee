/*
 * Edits, reads and lists e-invoice dealer settings and related dealer and employee lists through
 * the injected repository. Every method passes its arguments through, except GetAll, which takes
 * dealer, company and user ids from the Common.Common session helpers instead of its own
 * parameters.
 */
using Zalbevan.CDMS.BusinessModel.EInvoiceDealer;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.EInvoiceDealer;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.EInvoiceDealer
{
    public class EInvoiceDealerService : IEInvoiceDealerService
    {
        private readonly IEInvoiceDealerRepository _eInvoiceDealerRepository;

        public EInvoiceDealerService(IEInvoiceDealerRepository eInvoiceDealerRepository)
        {
            _eInvoiceDealerRepository = eInvoiceDealerRepository;
        }

        /// <summary>
        /// Returns the repository's bool result for the edit without further checks.
        /// </summary>
        public bool Edit(EInvoiceDealerModel model)
        {
            return _eInvoiceDealerRepository.Edit(model);
        }

        public EInvoiceDealerModel Get(int DealerId)
        {
            return _eInvoiceDealerRepository.Get(DealerId);
        }

        /// <summary>
        /// The dealerId, companyId and userId arguments are not used. The repository receives
        /// Session_DealerId, Session_CompanyId and Session_UserId instead, so results follow the
        /// current session.
        /// </summary>
        public IList<EInvoiceDealerModel> GetAll(string filter, int dealerId, int companyId, int userId)
        {
            return _eInvoiceDealerRepository.GetAll(filter, Common.Common.Session_DealerId(), Common.Common.Session_CompanyId(), Common.Common.Session_UserId());
        }

        public IList<EInvoiceDealerAPIModel> GetAllAPI()
        {
            return _eInvoiceDealerRepository.GetAllAPI();
        }

        public IList<DealerModel> GetAllDealers()
        {
            return _eInvoiceDealerRepository.GetAllDealers();
        }

        public IList<Employee> GetEmployees()
        {
            return _eInvoiceDealerRepository.GetEmployees();
        }
    }
}
