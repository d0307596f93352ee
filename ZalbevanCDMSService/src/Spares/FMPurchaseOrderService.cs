/*
 * Handles spare-parts purchase orders, lost sales, receiving lists, purchase returns and
 * notification data. Each method passes its arguments unchanged to the repository injected through
 * the constructor and returns that repository's result. No method here adds checks, caching or
 * transformation, so every result, count and by-reference value comes straight from the
 * repository. The repository reference is the only state; it is set once in the constructor and
 * shared by all methods. Nothing here constrains the order in which callers use the methods.
 */
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Spares
{
    public class FMPurchaseOrderService : IFMPurchaseOrderService
    {
        /// <summary>
        /// Assigned only in the constructor. Each method calls through it without a null check, so
        /// a null repository given to the constructor surfaces as a NullReferenceException on the
        /// first call.
        /// </summary>
        private IFMPurchaseOrderRepository _purchaseOrderRepository;

        public FMPurchaseOrderService(IFMPurchaseOrderRepository purchaseOrderRepository)
        {
            _purchaseOrderRepository = purchaseOrderRepository;
        }
        public PurchaseOrder GetPurchaseOrderById(int purchaseOrderId, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.GetPurchaseOrderById(purchaseOrderId, dealerId, companyId, userId);
        }

        /// <summary>
        /// This is the unpaged overload; the meaning of flag is left entirely to the repository.
        /// </summary>
        public IList<PurchaseOrder> GetPurchaseOrderList(int dealerId, int companyId, bool flag)
        {
            return _purchaseOrderRepository.GetPurchaseOrderList(dealerId, companyId, flag);
        }

        /// <summary>
        /// This is the paged overload. recordsCount is an out parameter filled by the repository's
        /// out argument, so the caller reads that count beside the returned list.
        /// </summary>
        public IList<PurchaseOrder> GetPurchaseOrderList(string fromDate, string toDate, int pageIndex, int pageSize, string filter, string srchkey, int dealerId,
            int companyId, int userId, out int recordsCount)
        {
            return _purchaseOrderRepository.GetPurchaseOrderList(fromDate, toDate, pageIndex, pageSize, filter, srchkey, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// po_no, ord_type_code and dealer_final_outstanding_amount are passed by ref. The caller's
        /// starting values reach the repository, and whatever the repository leaves in them is what
        /// the caller sees afterwards. branchId sits between them and is passed by value.
        /// </summary>
        public int SavePurchaseOrder(PurchaseOrder purchaseOrder, ref string po_no, ref string ord_type_code,int branchId, ref decimal dealer_final_outstanding_amount)
        {
            return _purchaseOrderRepository.SavePurchaseOrder(purchaseOrder, ref po_no, ref ord_type_code,branchId,ref dealer_final_outstanding_amount);
        }

        public IList<BaseData> GetOrderTypeList(int Isauto, int dealerId, int companyId)
        {
            return _purchaseOrderRepository.GetOrderTypeList(Isauto, dealerId, companyId);
        }

        public int DeletePurchaseOrder(int purchaseOrderId, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.DeletePurchaseOrder(purchaseOrderId, dealerId, companyId, userId);
        }

        /// <summary>
        /// ChasisNo keeps the repository method's spelling; renaming only one side breaks the call.
        /// </summary>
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
        /// Date and Quantity travel as strings and are not parsed here. LostSaleId comes last,
        /// after the dealer, company and user identifiers, matching the repository signature
        /// position for position.
        /// </summary>
        public int SaveLostSales(string Date, int SupplierId, int PartId, string Remark, string Status, string Quantity, int dealerId, int companyId, int userId, int LostSaleId)
        {
            return _purchaseOrderRepository.SaveLostSales(Date, SupplierId, PartId, Remark, Status, Quantity, dealerId, companyId, userId, LostSaleId);
        }

        public int DeleteLostSales(int Id, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.DeleteLostSales(Id, dealerId, companyId, userId);
        }

        public LostSales GetLostSalesById(int lostSaleId, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.GetLostSalesById(lostSaleId, dealerId, companyId, userId);
        }
        /// <summary>
        /// FileContent goes to the repository as one string; this layer neither reads nor splits
        /// it.
        /// </summary>
        public PartsExcelUploadResponse ValidateParts(string FileContent, int DealerId, int CompanyId, int UserId)
        {
            return _purchaseOrderRepository.ValidateParts(FileContent, DealerId, CompanyId, UserId);
        }

        public IList<PurchaseOrderLine> GetAutoOrderParts(int branchId, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.GetAutoOrderParts(branchId, dealerId, companyId, userId);
        }

        public IList<BaseData> GetOrderReturnTypeList(int companyId)
        {
            return _purchaseOrderRepository.GetOrderReturnTypeList(companyId);
        }

        public IList<SpareReceivingList> GetGRNList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, string searchkey, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _purchaseOrderRepository.GetGRNList(fromDate, toDate, pageIndex, pageSize, filter, searchkey, dealerId, companyId, userId, out recordsCount);
        }

        public GRNDetails GetGrnDetailsById(int Id, int dealerId, int companyId, int branchId)
        {
            return _purchaseOrderRepository.GetGrnDetailsById(Id,  dealerId, companyId, branchId);
        }

        /// <summary>
        /// parts is passed by ref so the repository can hand a string back to the caller alongside
        /// the integer result.
        /// </summary>
        public int SavePurchaseReturn(GRNDetails GRNDetail, int branchId, ref  string parts)
        {
            return _purchaseOrderRepository.SavePurchaseReturn(GRNDetail,branchId,ref parts);
        }

        public GRNDetails GetPurchaseReturnById(int purchaseReturnId, int dealerId, int companyId, int userId)
        {
            return _purchaseOrderRepository.GetPurchaseReturnById(purchaseReturnId, dealerId, companyId, userId);
        }

        /// <summary>
        /// Returns List rather than IList like most list methods here, mirroring the repository's
        /// return type.
        /// </summary>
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
        public M_Employee_Details GetRoleInfomationByDealer(M_Employee_Detail_Request obj)
        {
            return _purchaseOrderRepository.GetRoleInfomationByDealer(obj);
        }
    }
}
