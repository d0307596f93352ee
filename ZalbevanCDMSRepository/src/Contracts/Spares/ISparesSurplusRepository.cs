/*
 * Declares the spares data contract: paged lookups for sale orders, customers, labour and service
 * taxes, plus saving, viewing and deleting orders, checking part numbers, and recording surplus
 * stock and reading it for one dealer or across dealers by state. Most calls take dealer, company
 * and user ids alongside their own arguments.
 */
using Zalbevan.CDMS.BusinessModel.Spares;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.Repository.Contracts.Spares
{
    public interface ISparesSurplusRepository
    {
        /// <summary>
        /// Dates arrive as strings, so their format is settled by the implementation; recordsCount
        /// is an out parameter that every implementation must assign before returning.
        /// </summary>
        IList<SpareSaleOrder> GetSparesSaleOrderList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount);

        IList<Sale_Order_Customer> GetSaleOrderCustomerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount, string type);

        IList<Sale_Order_Labour> GetSaleOrderLabourList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        IList<TaxElement> GetServiceTaxList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        IList<BaseData> GetSaleOrderTypesList();

        int Save(SpareSaleOrder model, int dealerId, int companyId, int userId);

        SpareSaleOrder SparesSaleOrderView(int DocId, int dealerId, int companyId, int userId);

        List<M_PartNumber> GetPartNumber(string filter, int dealerId, int companyId, int branchId, int userId);

        bool ValidatePartNumber(string partnumber, int dealerId, int companyId, int userId);

        int Delete(int Id, int dealerid, int companyId, int branch_id, int userid);

        int SaveSparesSurplus(M_SparesSurplus surplus, int dealerId, int companyId, int branch_id, int userId);

        IList<M_SparesSurplus> GetSparesSurplus(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount);

        /// <summary>
        /// Unlike GetSparesSurplus, this takes no dealer id or paging and filters by state_id
        /// instead.
        /// </summary>
        IList<M_SurplusPanIndia> GetSurplusAllDealer(string filter, int companyId, int userId, int state_id);

    }
}
