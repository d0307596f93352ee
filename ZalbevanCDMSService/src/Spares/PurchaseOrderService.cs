/*
 * Exposes spares purchase order, lost sales, GRN, purchase return and notification operations as a
 * service layer over one injected IPurchaseOrderRepository. Each method passes its arguments
 * straight to the repository method of the same name and returns that result unchanged, so any
 * paging, validation or persistence happens in the repository. Out and ref parameters carry the
 * repository's values back to the caller. The service keeps no state besides the repository
 * reference set in the constructor, and no call order is required. Several members are explicit
 * interface implementations, reachable only through an IPurchaseOrderService reference.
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
    public class PurchaseOrderService : IPurchaseOrderService
    {
        /// <summary>
        /// Assigned only in the constructor. The constructor does not check for null, so a null
        /// repository shows up as a NullReferenceException on the first method call rather than at
        /// construction.
        /// </summary>
        private IPurchaseOrderRepository _purchaseOrderRepository;

        public PurchaseOrderService(IPurchaseOrderRepository purchaseOrderRepository)
        {
            _purchaseOrderRepository = purchaseOrderRepository;
        }
        /// <summary>
        /// Because this is an explicit interface implementation, code holding a
        /// PurchaseOrderService variable must cast to IPurchaseOrderService to call it.
        /// </summary>
        PurchaseOrder IPurchaseOrderService.GetPurchaseOrderById(int purchaseOrderId, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.GetPurchaseOrderById(purchaseOrderId, dealerId, companyId, userId);
        }
        /// <summary>
        /// This overload takes only the dealer, the company and flag, and returns no count.
        /// </summary>
        IList<PurchaseOrder> IPurchaseOrderService.GetPurchaseOrderList(int dealerId, int companyId, bool flag)
        {
            return _purchaseOrderRepository.GetPurchaseOrderList(dealerId, companyId, flag);
        }
        /// <summary>
        /// This overload adds a date range, paging, filter and srchkey. recordsCount is assigned by
        /// the repository call, so the caller receives whatever total the repository reports
        /// alongside the page.
        /// </summary>
        IList<PurchaseOrder> IPurchaseOrderService.GetPurchaseOrderList(string fromDate, string toDate, int pageIndex, int pageSize, string filter, string srchkey, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _purchaseOrderRepository.GetPurchaseOrderList(fromDate, toDate, pageIndex, pageSize, filter, srchkey, dealerId, companyId, userId, out recordsCount);
        }
        /// <summary>
        /// po_no, ord_type_code and dealer_final_outstanding_amount are ref, so any values the
        /// repository writes into them replace the caller's variables. The int result is returned
        /// without interpretation.
        /// </summary>
        int IPurchaseOrderService.SavePurchaseOrder(PurchaseOrder purchaseOrder, ref string po_no, ref string ord_type_code, int branchId, ref decimal dealer_final_outstanding_amount)
        {
            return _purchaseOrderRepository.SavePurchaseOrder(purchaseOrder, ref po_no, ref ord_type_code, branchId,ref dealer_final_outstanding_amount);
        }
        /// <summary>
        /// Public members like this one can be called directly on a PurchaseOrderService variable,
        /// unlike the explicit implementations above.
        /// </summary>
        public IList<BaseData> GetOrderTypeList(int Isauto, int dealerId, int companyId)
        {
            return _purchaseOrderRepository.GetOrderTypeList(Isauto, dealerId, companyId);
        }
        public int DeletePurchaseOrder(int purchaseOrderId, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.DeletePurchaseOrder(purchaseOrderId, dealerId, companyId, userId);
        }
        public int ValidateChasisNo(string ChasisNo, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.ValidateChasisNo(ChasisNo, dealerId, companyId, userId);
        }
        public IList<BaseData> GetPlantNameList()
        {
            return _purchaseOrderRepository.GetPlantNameList();
        }
        public IList<BaseData> GeConsigneeLocationList(int dealerId, int companyId)
        {
            return _purchaseOrderRepository.GeConsigneeLocationList(dealerId, companyId);
        }
        /// <summary>
        /// Date and Quantity arrive as strings and are forwarded unparsed, so any format checking
        /// is up to the repository.
        /// </summary>
        public int SaveLostSales(string Date, int SupplierId, int PartId, string Remark, string Status, string Quantity, int dealerId, int companyId, int userId, int LostSaleId)
        {
            return _purchaseOrderRepository.SaveLostSales(Date, SupplierId, PartId, Remark, Status, Quantity, dealerId, companyId, userId, LostSaleId);
        }
        public int DeleteLostSales(int Id, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.DeleteLostSales(Id, dealerId, companyId, userId);
        }
        LostSales IPurchaseOrderService.GetLostSalesById(int lostSaleId, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.GetLostSalesById(lostSaleId, dealerId, companyId, userId);
        }
        public PartsExcelUploadResponse ValidateParts(string FileContent, int DealerId, int CompanyId, int UserId)
        {
            return _purchaseOrderRepository.ValidateParts(FileContent, DealerId, CompanyId, UserId);
        }
        IList<PurchaseOrderLine> IPurchaseOrderService.GetAutoOrderParts(int branchId, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.GetAutoOrderParts(branchId, dealerId, companyId, userId);
        }
        public IList<BaseData> GetOrderReturnTypeList(int companyId)
        {
            return _purchaseOrderRepository.GetOrderReturnTypeList(companyId);
        }
        /// <summary>
        /// Unlike the purchase order list overload, filter is an int here and the search text is
        /// named searchkey.
        /// </summary>
        IList<SpareReceivingList> IPurchaseOrderService.GetGRNList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, string searchkey, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _purchaseOrderRepository.GetGRNList(fromDate, toDate, pageIndex, pageSize, filter, searchkey, dealerId, companyId, userId, out recordsCount);
        }
        GRNDetails IPurchaseOrderService.GetGrnDetailsById(int Id, int dealerId, int companyId, int branchId)
        {
            return _purchaseOrderRepository.GetGrnDetailsById(Id, dealerId, companyId, branchId);
        }
        /// <summary>
        /// parts is ref, so text the repository writes into it is visible to the caller after
        /// return, alongside the int result.
        /// </summary>
        int IPurchaseOrderService.SavePurchaseReturn(GRNDetails GRNDetail, int branchId, ref string parts)
        {
            return _purchaseOrderRepository.SavePurchaseReturn(GRNDetail, branchId, ref parts);
        }
        GRNDetails IPurchaseOrderService.GetPurchaseReturnById(int purchaseReturnId, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.GetPurchaseReturnById(purchaseReturnId, dealerId, companyId, userId);
        }
        public List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request)
        {
            return _purchaseOrderRepository.GetNotificationDeviceKey(request);
        }
        public int SaveNotificationHistory(SparesNotificationHistory obj)
        {
            return _purchaseOrderRepository.SaveNotificationHistory(obj);
        }
        public int SaveNotificationHistoryDlr(SparesNotificationHistory obj)
        {
            return _purchaseOrderRepository.SaveNotificationHistoryDlr(obj);
        }
        /// <summary>
        /// The DealerMapping types are fully qualified because that namespace is not among the
        /// file's using directives.
        /// </summary>
        public Zalbevan.CDMS.BusinessModel.DealerMapping.M_Employee_Details GetRoleInfomationByDealer(Zalbevan.CDMS.BusinessModel.DealerMapping.M_Employee_Detail_Request obj)
        {
            return _purchaseOrderRepository.GetRoleInfomationByDealer(obj);
        }
        public IList<BaseData> GetJobcardDropdownList(int PurchaseOrderId, int dealerId)
        {
            return _purchaseOrderRepository.GetJobcardDropdownList(PurchaseOrderId, dealerId);
        }
        public Reference GetChassisNumberfromJobcard(int jobcardId)
        {
            return _purchaseOrderRepository.GetChassisNumberfromJobcard(jobcardId);
        }
        public int GetGrnIdForPurchaseReturn(int purchaseReturnId, int dealerId, int companyId)
        {
            return _purchaseOrderRepository.GetGrnIdForPurchaseReturn(purchaseReturnId, dealerId, companyId);
        }
        public int GetBranchIdForGRN(int grnId)
        {
            return _purchaseOrderRepository.GetBranchIdForGRN(grnId);
        }
        /// <summary>
        /// Returns List&lt;object&gt;, so callers must cast each item to whatever type the
        /// repository puts in the list.
        /// </summary>
        public List<object> GetAvailableGRNParts(int grnId, string filter, List<int> excludeIds, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.GetAvailableGRNParts(grnId, filter, excludeIds, dealerId, companyId, userId);
        }
        public object GetSpecificGRNPart(int grnId, string partNumber, List<int> excludeIds, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.GetSpecificGRNPart(grnId, partNumber, excludeIds, dealerId, companyId, userId);
        }
        /// <summary>
        /// Server-side paging: totalRecords is the out total the repository reports for the criteria, used by
        /// grids to size their pages.
        /// </summary>
        public IList<PurchaseOrder> GetSparePOListServerSide(Zalbevan.CDMS.BusinessModel.SearchCriteria.CommonSearchCriteria criteria, out int totalRecords)
        {
            return _purchaseOrderRepository.GetSparePOListServerSide(criteria, out totalRecords);
        }

        /// <summary>
        /// Follows the same criteria-and-out-count pattern as the purchase order list above, but
        /// its page is typed as LostSales. total is set by the repository.
        /// </summary>
        public IList<LostSales> GetPurchaseReturnServerSide(Zalbevan.CDMS.BusinessModel.SearchCriteria.CommonSearchCriteria criteria, out int total)
        {
            return _purchaseOrderRepository.GetPurchaseReturnServerSide(criteria, out total);
        }
    }
}
