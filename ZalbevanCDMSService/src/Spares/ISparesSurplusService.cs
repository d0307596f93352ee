/*
 * Declares the surplus-stock contract, repeating IQuatationService's sale order, surplus and
 * part-number members without its ServerSide list, and adding a surplus search across all dealers.
 * Paged lists report their count through an out recordsCount.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.Sync;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Spares
{
    public interface ISparesSurplusService
    {
        IList<SpareSaleOrder> GetSparesSaleOrderList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Sale_Order_Customer> GetSaleOrderCustomerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount,string type);
        IList<Sale_Order_Labour> GetSaleOrderLabourList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<TaxElement> GetServiceTaxList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);


        int Save(SpareSaleOrder model, int dealerId, int companyId, int userId);
        SpareSaleOrder SparesSaleOrderView(int DocId, int dealerId, int companyId, int userId);
        int Delete(int Id, int dealerid, int companyId, int branch_id, int userid);
        int SaveSparesSurplus(M_SparesSurplus surplus, int dealerId, int companyId, int branch_id, int userId);
        bool ValidatePartNumber(string partnumber, int dealerId, int companyId, int userId);
        List<M_PartNumber> GetPartNumber(string filter, int dealerId, int companyId, int branchId, int userId);

        /// <summary>
        /// Here branchId follows userId and comes ahead of the out count.
        /// </summary>
        IList<M_SparesSurplus> GetSparesSurplus(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount);

        /// <summary>
        /// Unlike the other lookups this takes no dealerId, so it is not scoped to one dealer; it
        /// is narrowed by company, state_id and filter.
        /// </summary>
        IList<M_SurplusPanIndia> GetSurplusAllDealer(string filter, int companyId, int userId, int state_id);
    }
}
