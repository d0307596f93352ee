/*
 * Spares operations the service layer exposes: counter and credit-bill sales, part lookup and
 * stock, purchase orders with status, tracking, lapse and back orders, customers and jobcards,
 * stock transfers, purchase and sale returns, and document details paired with PDF-name updates.
 * Most methods return a second result through a ref int output, so callers must assign that
 * variable before the call, as C# requires for ref arguments. Many members come in plain, New and
 * FM_ forms with identical parameter lists, so a caller can switch form without changing its
 * arguments.
 */
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Spares;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Contracts.Spares
{
    public interface ISparesService
    {
        List<M_GetSparesSalesResponse> GetSparesSales(M_GetSparesSalesRequest request, ref int output);
        /// <summary>
        /// Returns the saved sales rows and also passes back, through ref, a status int and an
        /// invoice date string; SaveSparesSalesNew takes exactly the same parameters.
        /// </summary>
        List<M_GetSparesSalesResponse> SaveSparesSales(M_SaveSparesSales request, ref int output, ref string outInvoceDate);
        List<M_GetSparePartResponse> GetSparePart(M_GetSparePart request, ref int output);
        List<M_PurchaseOrderResult> SaveSpareOrder(M_PurchaseOrder_Request request, ref int output);
        /// <summary>
        /// Returns a bare int with no ref output, unlike most members here.
        /// </summary>
        int UpdateSpareOrderStatus(M_SpareOrder_Status_Update request);
        List<M_SpareOrder> GetSpareOrders(M_Get_SpareOrder request);
        /// <summary>
        /// Returns an int and can also pass an order number back through the ref string order_no,
        /// which the caller must initialise first.
        /// </summary>
        int DeleteSpareOrder(M_Delete_Spare_Order request, ref string order_no);
        int GetPartStock(M_GetPartStock request, ref int output);
        List<M_Get_Spare_Customer> SearchCustomer(M_Search_Spare_Customer request, ref int output);
        /// <summary>
        /// The result message comes back through a ref string rather than through a response
        /// object.
        /// </summary>
        int SaveCustomer(M_Save_Spare_Customer_Request request, ref string message);
        List<M_Spare_Jobcard> SearchJobcard(M_Search_Jobcard_Request request, ref int output);
        List<M_Quick_Stock_Spare> GetQuickStockSpares(M_Quick_Stock_Spares_Request request, ref int output);
        M_Order_Track_Response OrderTrack(M_Order_Track_Request request, ref int output);
        List<M_Stock_Transfer> GetStockTransfers(M_Stock_Transfer_Request request, ref int output);
        /// <summary>
        /// Returns the order details and can fill pdf_name and email through ref; UpdateOrderPDF
        /// takes the same request type with pdf_name passed by value.
        /// </summary>
        M_Order_Details GetOrderDetails(M_OrderPDF_Request request, ref int output, ref string pdf_name, ref string email);
        int UpdateOrderPDF(M_OrderPDF_Request request, string pdf_name);
        /// <summary>
        /// Adds inv_ctg and tax_type to the ref outputs, so a caller must declare and assign five
        /// variables before calling.
        /// </summary>
        M_Invoice_Details GetInvoiceDetails(M_InvoicePDF_Request request, ref int output, ref string pdf_name, ref string email, ref string inv_ctg, ref string tax_type);
        int UpdateInvoicePDF(M_InvoicePDF_Request request, string pdf_name);
        List<M_LapseOrder> GetLapseOrders(M_Get_LapseOrder request);
        List<M_Spare_Received> SearchSparesReceived(M_Get_Spare_Received_Request request, ref int output); 
        M_Purchase_Return_Response SavePurchaseReturn(M_Purchase_Return_Request request, ref int output);
        List<M_Purchase_Return_Tran> PurchaseReturns(M_Get_Purchase_Return_Request request, ref int output);
        List<M_Spare_Invoiced> SearchInvoices(M_Search_Spare_Invoice_Request request, ref int output);
        M_Sale_Return_Response SaveSaleReturn(M_Sale_Return_Request request, ref int output);
        List<M_Sale_Return_Tran> SaleReturns(M_Get_Sale_Return_Request request, ref int output);
        /// <summary>
        /// Follows the same details-plus-ref pdf_name and email pattern, paired with
        /// UpdateStockTransferPDF on the same request type.
        /// </summary>
        M_SpareStockTransfer_Details GetStockTransferDetails(M_GetSpareStockTransferPDF request, ref int output, ref string pdf_name, ref string email);
        int UpdateStockTransferPDF(M_GetSpareStockTransferPDF request, string pdf_name);
        List<M_GetSparesSalesResponse> GetCreditBillSparesSales(M_GetSparesSalesRequest request, ref int output);
        int SaveNotificationHistory(SparesNotificationHistory obj);
        /// <summary>
        /// Takes the same request type as SaveSpareOrder and returns the same result type.
        /// </summary>
        List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request);
        /// <summary>
        /// Has four ref outputs, the same as GetInvoiceDetails minus tax_type.
        /// </summary>
        M_ReturnInvoice_Details GetSpareReturnInvoiceDetails(M_SpareReturnInvoicePDF_Request request, ref int output, ref string pdf_name, ref string email, ref string inv_ctg);
        int UpdateReturnInvoicePDF(M_SpareReturnInvoicePDF_Request request, string pdf_name);

        List<M_BackOrder> GetBackOrders(M_Get_BackOrder request);
        M_Employee_Details GetRoleInfomationByDealer(M_Employee_Detail_Request obj);

        List<M_Spare_Jobcard> SearchJobcardMachinery(M_Search_Jobcard_Request request, ref int output);

        List<M_GetSparesSalesResponse> SaveSparesSalesNew(M_SaveSparesSales request, ref int output, ref string outInvoceDate);

        List<M_Stock_Transfer> GetStockTransfersNew(M_Stock_Transfer_Request request, ref int output);

        M_SpareStockTransfer_Details GetStockTransferDetailsNew(M_GetSpareStockTransferPDF request, ref int output, ref string pdf_name, ref string email);

        List<M_GetSparesSalesResponse> GetFMCreditBillSparesSales(M_GetSparesSalesRequest request, ref int output);

        /// <summary>
        /// FM_SaveSpareOrder, FM_GetLapseOrders, FM_GetSpareOrders and FM_OrderTrack mirror the
        /// signatures of their plain counterparts exactly.
        /// </summary>
        List<M_PurchaseOrderResult> FM_SaveSpareOrder(M_PurchaseOrder_Request request, ref int output);

        List<M_LapseOrder> FM_GetLapseOrders(M_Get_LapseOrder request);

        List<M_SpareOrder> FM_GetSpareOrders(M_Get_SpareOrder request);

        M_Order_Track_Response FM_OrderTrack(M_Order_Track_Request request, ref int output); 
    }
}
