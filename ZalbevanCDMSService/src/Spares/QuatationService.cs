/*
 * Passes every spares sale-order, customer, labour, tax, surplus and part-number request straight
 * to the IQuatationRepository supplied at construction and returns its result unchanged. No method
 * adds checks, caching or conversion, so paging, filtering, validation and the dealer, company and
 * user scoping all happen in the repository. The repository reference is the only state; it is set
 * once in the constructor and read by every call, so an instance built with a null repository
 * throws NullReferenceException on its first method call.
 */
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using Zalbevan.CDMS.Service.Contracts.Spares;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;

namespace Zalbevan.CDMS.Service.Spares
{
    public class QuatationService : IQuatationService
    {
        /// <summary>
        /// Assigned only in the constructor; it is not readonly, but nothing in this class
        /// reassigns it.
        /// </summary>
        private IQuatationRepository _quatationrepository;

        public QuatationService(IQuatationRepository quatationrepository)
        {
            _quatationrepository = quatationrepository;
        }

        /// <summary>
        /// The date range arrives as strings and is forwarded unparsed, so any date format rules
        /// belong to the repository; recordsCount is whatever the repository assigns to its out
        /// parameter.
        /// </summary>
        public System.Collections.Generic.IList<Zalbevan.CDMS.BusinessModel.Spares.SpareSaleOrder> GetSparesSaleOrderList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _quatationrepository.GetSparesSaleOrderList(pageIndex, pageSize, filter, fromdate, todate, dealerId, companyId, userId, out recordsCount);
        }


        /// <summary>
        /// Here type sits after the out parameter, and arguments are passed by position in that
        /// same order.
        /// </summary>
        public System.Collections.Generic.IList<Zalbevan.CDMS.BusinessModel.Spares.Sale_Order_Customer> GetSaleOrderCustomerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount, string type)
        {
            return _quatationrepository.GetSaleOrderCustomerList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount, type);
        }

        public System.Collections.Generic.IList<Zalbevan.CDMS.BusinessModel.Spares.Sale_Order_Labour> GetSaleOrderLabourList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _quatationrepository.GetSaleOrderLabourList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public System.Collections.Generic.IList<Zalbevan.CDMS.BusinessModel.Master.TaxElement> GetServiceTaxList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _quatationrepository.GetServiceTaxList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// The int result is returned as the repository produced it; this class gives it no meaning
        /// of its own.
        /// </summary>
        public int Save(Zalbevan.CDMS.BusinessModel.Spares.SpareSaleOrder model, int dealerId, int companyId, int userId)
        {
            return _quatationrepository.Save(model, dealerId, companyId, userId);
        }

        public SpareSaleOrder SparesSaleOrderView(int DocId, int dealerId, int companyId, int userId)
        {
            return _quatationrepository.SparesSaleOrderView(DocId, dealerId, companyId, userId);
        }


        /// <summary>
        /// Unlike the other paged lists here, this one is also narrowed by branchId.
        /// </summary>
        public System.Collections.Generic.IList<Zalbevan.CDMS.BusinessModel.Spares.M_SparesSurplus> GetSparesSurplus(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount)
        {
            return _quatationrepository.GetSparesSurplus(pageIndex, pageSize, filter, dealerId, companyId, userId, branchId, out recordsCount);
        }
        /// <summary>
        /// Returns a List with no paging arguments or record count, so the repository alone decides
        /// how many part numbers come back for the filter.
        /// </summary>
        public System.Collections.Generic.List<Zalbevan.CDMS.BusinessModel.Spares.M_PartNumber> GetPartNumber(string filter, int dealerId, int companyId, int branchId, int userId)
        {
            return _quatationrepository.GetPartNumber(filter, dealerId, companyId, branchId, userId);
        }


        /// <summary>
        /// The true or false answer comes entirely from the repository; nothing here checks the
        /// part number first.
        /// </summary>
        public bool ValidatePartNumber(string partnumber, int dealerId, int companyId, int userId)
        {
            return _quatationrepository.ValidatePartNumber(partnumber, dealerId, companyId, userId);
        }

        /// <summary>
        /// Takes a branch as well as dealer and company, and the int result passes back unchanged.
        /// </summary>
        public int Delete(int Id, int dealerid, int companyId, int branch_id, int userid)
        {
            return _quatationrepository.Delete(Id, dealerid, companyId, branch_id, userid);
        }
        public int SaveSparesSurplus(M_SparesSurplus surplus, int dealerId, int companyId, int branch_id, int userId)
        {
            return _quatationrepository.SaveSparesSurplus(surplus, dealerId, companyId, branch_id, userId);
        }


        /// <summary>
        /// A criteria object replaces the separate paging and filter arguments; total is filled by
        /// the repository through out.
        /// </summary>
        public IList<SpareSaleOrder> GetSparesSaleOrderListServerSide(CommonSearchCriteria criteria, out int total)
        {
            return _quatationrepository.GetSparesSaleOrderListServerSide(criteria, out total);
        }
    }
}
