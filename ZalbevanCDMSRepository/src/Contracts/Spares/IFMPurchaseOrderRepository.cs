/*
 * Declares the purchase-order and purchase-return contract for the FM side. Its members carry the
 * same names and signatures as the first part of IPurchaseOrderRepository in this document. The
 * main difference is that the model types are written with full namespaces. It lacks the jobcard,
 * GRN-part and server-side search members that IPurchaseOrderRepository adds. A save returns an
 * int and passes generated values back through ref parameters.
 */
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.Spares
{
    public interface IFMPurchaseOrderRepository
    {
        /// <summary>
        /// Isauto is an int rather than a bool and comes before the dealer and company scope.
        /// </summary>
        IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> GetOrderTypeList(int Isauto, int dealerId, int companyId);
        IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> GetPlantNameList();
        IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> GeConsigneeLocationList(int dealerId, int companyId);
        IList<Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder> GetPurchaseOrderList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// The dates are passed as strings, so this signature fixes no format. The paged total is
        /// returned through the out recordsCount.
        /// </summary>
        IList<Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder> GetPurchaseOrderList(string fromDate, string toDate, int pageIndex, int pageSize, string filter, string srchkey, int dealerId, int companyId, int userId, out int recordsCount);
        Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder GetPurchaseOrderById(int purchaseOrderId, int dealerId, int companyId, int userId);
        /// <summary>
        /// The order number, order type code and dealer outstanding amount come back through ref,
        /// so the caller must initialise all three. branchId sits among them, not with the model.
        /// </summary>
        int SavePurchaseOrder(Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder purchaseOrder, ref string po_no, ref string ord_type_code, int branchId, ref decimal dealer_final_outstanding_amount);
        int DeletePurchaseOrder(int purchaseOrderId, int dealerId, int companyId, int userId);
        int ValidateChasisNo(string ChasisNo, int dealerId, int companyId, int userId);
        PartsExcelUploadResponse ValidateParts(String FileContent, int DealerId, int CompanyId, int UserId);
        /// <summary>
        /// Quantity and Date are strings, and LostSaleId comes last after the scope ids. A
        /// misplaced int argument among dealerId, companyId, userId and LostSaleId still compiles.
        /// </summary>
        int SaveLostSales(string Date, int SupplierId, int PartId, string Remark, string Status, string Quantity, int dealerId, int companyId, int userId, int LostSaleId);
        int DeleteLostSales(int Id, int dealerId, int companyId, int userId);
        LostSales GetLostSalesById(int Id, int dealerId, int companyId, int userId);
        IList<PurchaseOrderLine> GetAutoOrderParts(int branchId, int dealerId, int companyId, int userId);
        IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> GetOrderReturnTypeList(int companyId);
        IList<Zalbevan.CDMS.BusinessModel.Spares.SpareReceivingList> GetGRNList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, string searchkey, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// The fourth argument is branchId, where most getters here take userId.
        /// </summary>
        Zalbevan.CDMS.BusinessModel.Spares.GRNDetails GetGrnDetailsById(int Id, int dealerId, int companyId, int branchId);
        /// <summary>
        /// parts is passed by ref, so the call can hand a string back alongside the int result.
        /// </summary>
        int SavePurchaseReturn(Zalbevan.CDMS.BusinessModel.Spares.GRNDetails GRNDetail, int branchId, ref string parts);
        Zalbevan.CDMS.BusinessModel.Spares.GRNDetails GetPurchaseReturnById(int purchasereturnId, int dealerId, int companyId, int userId);
        List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request);
        int SaveNotificationHistory(SparesNotificationHistory obj);
        /// <summary>
        /// Has the same signature as SaveNotificationHistory and differs only by name.
        /// </summary>
        int SaveNotificationHistoryDlr(SparesNotificationHistory obj);
        M_Employee_Details GetRoleInfomationByDealer(M_Employee_Detail_Request obj);
    }
}
