/*
 * Exposes spares sale orders, their customer, labour and service tax lookups, and dealer surplus
 * stock records as a pass-through layer over one injected ISparesSurplusRepository. Each method
 * returns the repository result unchanged. The paged list methods hand back the repository's total
 * through recordsCount. No state besides the repository reference is held, so calls may come in
 * any order.
 */
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System.Collections.Generic;
using System.Transactions;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
namespace Zalbevan.CDMS.Service.Spares
{
    public class SparesSurplusService : ISparesSurplusService
    {
        /// <summary>
        /// Every member below calls through the spares surplus repository.
        /// </summary>
        private ISparesSurplusRepository _sparesSurplusRepository;

        /// <summary>
        /// The repository is stored without a null check; a null argument fails only when a method
        /// is later called.
        /// </summary>
        public SparesSurplusService(ISparesSurplusRepository sparesSurplusRepository)
        {
            _sparesSurplusRepository = sparesSurplusRepository;
        }
        public IList<SpareSaleOrder> GetSparesSaleOrderList(int pageIndex, int pageSize, string filter
            , string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesSurplusRepository.GetSparesSaleOrderList(pageIndex, pageSize, filter
           , fromdate, todate, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// type is declared after the out parameter and is forwarded in that same position.
        /// </summary>
        public IList<Sale_Order_Customer> GetSaleOrderCustomerList(int pageIndex, int pageSize, string filter
            , int dealerId, int companyId, int userId, out int recordsCount,string type)
        {
            return _sparesSurplusRepository.GetSaleOrderCustomerList(pageIndex, pageSize, filter, dealerId
                , companyId, userId, out recordsCount,type);
        }
        public IList<Sale_Order_Labour> GetSaleOrderLabourList(int pageIndex, int pageSize, string filter
           , int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesSurplusRepository.GetSaleOrderLabourList(pageIndex, pageSize, filter, dealerId
                , companyId, userId, out recordsCount);
        }
        public IList<TaxElement> GetServiceTaxList(int pageIndex, int pageSize, string filter
           , int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesSurplusRepository.GetServiceTaxList(pageIndex, pageSize, filter, dealerId
                , companyId, userId, out recordsCount);
        }

        /// <summary>
        /// The int result comes straight from the repository; the service attaches no meaning to
        /// it.
        /// </summary>
        public int Save(SpareSaleOrder model, int dealerId, int companyId, int userId)
        {
            return _sparesSurplusRepository.Save(model, dealerId, companyId, userId);
        }
        public SpareSaleOrder SparesSaleOrderView(int DocId, int dealerId, int companyId, int userId)
        {
            return _sparesSurplusRepository.SparesSaleOrderView(DocId, dealerId, companyId, userId);
        }

        /// <summary>
        /// Unlike the sale order lists, the surplus list also takes branchId before the out count.
        /// </summary>
        public IList<M_SparesSurplus> GetSparesSurplus(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount)
        {
            return _sparesSurplusRepository.GetSparesSurplus(pageIndex, pageSize, filter, dealerId, companyId, userId, branchId, out recordsCount);
        }

        public List<M_PartNumber> GetPartNumber(string filter, int dealerId, int companyId, int branchId, int userId)
        {
            return _sparesSurplusRepository.GetPartNumber(filter, dealerId, companyId, branchId, userId);
        }

        /// <summary>
        /// Takes no dealerId, only the company, user and state_id, so scoping across dealers is
        /// left to the repository.
        /// </summary>
        public IList<M_SurplusPanIndia> GetSurplusAllDealer(string filter, int companyId, int userId,int state_id)
        {
            return _sparesSurplusRepository.GetSurplusAllDealer(filter, companyId, userId, state_id);
        }

        /// <summary>
        /// Returns the repository's bool directly, with no extra check on partnumber.
        /// </summary>
        public bool ValidatePartNumber(string partnumber, int dealerId, int companyId, int userId)
        {
            return _sparesSurplusRepository.ValidatePartNumber(partnumber, dealerId, companyId, userId);
        }

        /// <summary>
        /// The branch is named branch_id here, and dealerid and userid are in lower case, yet they
        /// are passed in the same order the repository expects.
        /// </summary>
        public int Delete(int Id, int dealerid, int companyId, int branch_id, int userid)
        {
            return _sparesSurplusRepository.Delete(Id, dealerid, companyId, branch_id, userid);
        }

        public int SaveSparesSurplus(M_SparesSurplus surplus, int dealerId, int companyId, int branch_id, int userId)
        {
            return _sparesSurplusRepository.SaveSparesSurplus(surplus, dealerId, companyId, branch_id, userId);
        }
    }
}
