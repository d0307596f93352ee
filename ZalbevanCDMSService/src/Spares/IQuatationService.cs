/*
 * Declares the spare-part sale order contract: paged lookups of orders, customers, labour and
 * service taxes, then saving, viewing and deleting an order. It also covers recording surplus
 * stock, with part-number lookup and validation. Paged methods report their count through an out
 * recordsCount, while the ServerSide variant takes paging and filters in one CommonSearchCriteria.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Spares
{
    public interface IQuatationService
    {
        IList<SpareSaleOrder> GetSparesSaleOrderList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// The type argument comes after the out parameter, so callers must pass it last.
        /// </summary>
        IList<Sale_Order_Customer> GetSaleOrderCustomerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount,string type);
        IList<Sale_Order_Labour> GetSaleOrderLabourList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<TaxElement> GetServiceTaxList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);


        int Save(SpareSaleOrder model, int dealerId, int companyId, int userId);
        SpareSaleOrder SparesSaleOrderView(int DocId, int dealerId, int companyId, int userId);
        /// <summary>
        /// Unlike Save, Delete also takes a branch id.
        /// </summary>
        int Delete(int Id, int dealerid, int companyId, int branch_id, int userid);
        int SaveSparesSurplus(M_SparesSurplus surplus, int dealerId, int companyId, int branch_id, int userId);
        bool ValidatePartNumber(string partnumber, int dealerId, int companyId, int userId);
        List<M_PartNumber> GetPartNumber(string filter, int dealerId, int companyId, int branchId, int userId);

        IList<M_SparesSurplus> GetSparesSurplus(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount);
        IList<SpareSaleOrder> GetSparesSaleOrderListServerSide(CommonSearchCriteria criteria, out int total);
    }
}
