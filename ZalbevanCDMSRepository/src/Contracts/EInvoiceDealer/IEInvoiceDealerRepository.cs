/*
 * Covers dealer e-invoice settings. It offers a filtered listing scoped by dealer, company and
 * user, and a single read by dealer id. An edit reports success as a bool, and there are API,
 * dealer and employee lists.
 */
using Zalbevan.CDMS.BusinessModel.EInvoiceDealer;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.EInvoiceDealer
{
    public interface IEInvoiceDealerRepository
    {
        IList<EInvoiceDealerModel> GetAll(string filter, int dealerId, int companyId, int userId);
        EInvoiceDealerModel Get(int DealerId);
        bool Edit(EInvoiceDealerModel eInvoiceDealerModel);
        IList<EInvoiceDealerAPIModel> GetAllAPI();
        IList<DealerModel> GetAllDealers();
        IList<Employee> GetEmployees();
    }
}
