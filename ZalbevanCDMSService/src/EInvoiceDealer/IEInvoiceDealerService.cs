/*
 * E-invoice settings per dealer: a filtered listing, fetch and edit of one dealer's settings, an
 * API-model list, and plain dealer and employee lists.
 */
using Zalbevan.CDMS.BusinessModel.EInvoiceDealer;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.EInvoiceDealer
{
    public interface IEInvoiceDealerService
    {
        IList<EInvoiceDealerModel> GetAll(string filter, int dealerId, int companyId, int userId);
        EInvoiceDealerModel Get(int DealerId);
        bool Edit(EInvoiceDealerModel model);

        IList<EInvoiceDealerAPIModel> GetAllAPI();

        IList<DealerModel> GetAllDealers();

        IList<Employee> GetEmployees();
    }
}
