/*
 * Hands each spares request to the ISparesRepository injected in the constructor and returns
 * whatever it gives back unchanged. The requests cover sales, purchase orders, stock, customers,
 * job cards, order tracking, returns, PDF records, notifications and the FM_ variants. Most
 * methods take one request model plus ref parameters. Because these are ref rather than out,
 * callers must initialise the variables first, and afterwards they hold whatever the repository
 * wrote, or their old value if it wrote nothing. No member validates or transforms anything, so
 * every rule lives in the repository.
 */
using Zalbevan.CDMS.Service.Contracts.Spares;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.DealerMapping;

namespace Zalbevan.CDMS.Service.Spares
{
    public class SparesService : ISparesService
    {
        #region Constructor
        /// <summary>
        /// The only state; it is assigned once here and shared by every method.
        /// </summary>
        private ISparesRepository _SparesRepository;

        public SparesService(ISparesRepository SparesRepository)
        {
            _SparesRepository = SparesRepository;
        }
        #endregion
        /// <summary>
        /// output is ref, so the caller's variable carries in its starting value and comes back
        /// holding what the repository left in it.
        /// </summary>
        public List<M_GetSparesSalesResponse> GetSparesSales(M_GetSparesSalesRequest request, ref int output)
        {
            return _SparesRepository.GetSparesSales(request, ref output);

        }
        /// <summary>
        /// Besides the list and output, the repository can pass back an invoice date string through
        /// outInvoceDate.
        /// </summary>
        public List<M_GetSparesSalesResponse> SaveSparesSales(M_SaveSparesSales request, ref int output, ref string outInvoceDate)
        {
            return _SparesRepository.SaveSparesSales(request, ref output, ref outInvoceDate);

        }
        public List<M_GetSparePartResponse> GetSparePart(M_GetSparePart request, ref int output)
        {
            return _SparesRepository.GetSparePart(request, ref output);

        }
        public List<M_PurchaseOrderResult> SaveSpareOrder(M_PurchaseOrder_Request request, ref int output)
        {
            return _SparesRepository.SaveSpareOrder(request, ref output);

        }
        /// <summary>
        /// Returns a plain int with no ref channel, unlike most members here.
        /// </summary>
        public int UpdateSpareOrderStatus(M_SpareOrder_Status_Update request)
        {
            return _SparesRepository.UpdateSpareOrderStatus(request);
        }
        public List<M_SpareOrder> GetSpareOrders(M_Get_SpareOrder request)
        {
            return _SparesRepository.GetSpareOrders(request);

        }
        /// <summary>
        /// order_no is ref, so the repository can report an order number back alongside the int
        /// result.
        /// </summary>
        public int DeleteSpareOrder(M_Delete_Spare_Order request, ref string order_no)
        {
            return _SparesRepository.DeleteSpareOrder(request, ref order_no);

        }
        /// <summary>
        /// Two int channels come back: the return value and the ref output, and each is set only by
        /// the repository.
        /// </summary>
        public int GetPartStock(M_GetPartStock request, ref int output)
        {
            return _SparesRepository.GetPartStock(request, ref output);

        }
        public List<M_Get_Spare_Customer> SearchCustomer(M_Search_Spare_Customer request, ref int output)
        {
            return _SparesRepository.SearchCustomer(request, ref output);

        }
        /// <summary>
        /// message is ref, giving the repository a way to return text together with the int result.
        /// </summary>
        public int SaveCustomer(M_Save_Spare_Customer_Request request, ref string message)
        {
            return _SparesRepository.SaveCustomer(request, ref message);

        }
        public List<M_Spare_Jobcard> SearchJobcard(M_Search_Jobcard_Request request, ref int output)
        {
            return _SparesRepository.SearchJobcard(request, ref output);

        }
        public List<M_Quick_Stock_Spare> GetQuickStockSpares(M_Quick_Stock_Spares_Request request, ref int output)
        {
            return _SparesRepository.GetQuickStockSpares(request, ref output);

        }

        /// <summary>
        /// Returns one response object rather than a list; output works as in the other ref
        /// methods.
        /// </summary>
        public M_Order_Track_Response OrderTrack(M_Order_Track_Request request, ref int output)
        {
            return _SparesRepository.OrderTrack(request, ref output);

        }
        public List<M_Stock_Transfer> GetStockTransfers(M_Stock_Transfer_Request request, ref int output)
        {
            return _SparesRepository.GetStockTransfers(request, ref output);

        }
        /// <summary>
        /// pdf_name and email come back through ref. A later UpdateOrderPDF call takes a pdf_name
        /// by value, but this class does not tie the two calls together or enforce their order.
        /// </summary>
        public M_Order_Details GetOrderDetails(M_OrderPDF_Request request, ref int output, ref string pdf_name, ref string email)
        {
            return _SparesRepository.GetOrderDetails(request, ref output, ref pdf_name, ref email);

        }
        /// <summary>
        /// pdf_name is by value here, so nothing flows back to the caller except the int.
        /// </summary>
        public int UpdateOrderPDF(M_OrderPDF_Request request, string pdf_name)
        {
            return _SparesRepository.UpdateOrderPDF(request, pdf_name);

        }
        /// <summary>
        /// Five ref channels: output, pdf_name, email, inv_ctg and tax_type; any the repository
        /// leaves alone keep the caller's values.
        /// </summary>
        public M_Invoice_Details GetInvoiceDetails(M_InvoicePDF_Request request, ref int output, ref string pdf_name, ref string email, ref string inv_ctg, ref string tax_type)
        {
            return _SparesRepository.GetInvoiceDetails(request, ref output, ref pdf_name, ref email, ref inv_ctg, ref tax_type);

        }
        /// <summary>
        /// Counterpart that takes pdf_name for invoices; its int result is passed through.
        /// </summary>
        public int UpdateInvoicePDF(M_InvoicePDF_Request request, string pdf_name)
        {
            return _SparesRepository.UpdateInvoicePDF(request, pdf_name);

        }
        public List<M_LapseOrder> GetLapseOrders(M_Get_LapseOrder request)
        {
            return _SparesRepository.GetLapseOrders(request);

        }
        /// <summary>
        /// Same request-plus-ref-output shape as the other searches; paging or limits, if any, are
        /// inside the request model.
        /// </summary>
        public List<M_Spare_Received> SearchSparesReceived(M_Get_Spare_Received_Request request, ref int output)
        {
            return _SparesRepository.SearchSparesReceived(request, ref output);

        }
        /// <summary>
        /// Returns a single response object; output is an extra ref channel filled by the
        /// repository.
        /// </summary>
        public M_Purchase_Return_Response SavePurchaseReturn(M_Purchase_Return_Request request, ref int output)
        {
            return _SparesRepository.SavePurchaseReturn(request, ref output);

        }
        public List<M_Purchase_Return_Tran> PurchaseReturns(M_Get_Purchase_Return_Request request, ref int output)
        {
            return _SparesRepository.PurchaseReturns(request, ref output);

        }
        public List<M_Spare_Invoiced> SearchInvoices(M_Search_Spare_Invoice_Request request, ref int output)
        {
            return _SparesRepository.SearchInvoices(request, ref output);

        }
        public M_Sale_Return_Response SaveSaleReturn(M_Sale_Return_Request request, ref int output)
        {
            return _SparesRepository.SaveSaleReturn(request, ref output);

        }
        public List<M_Sale_Return_Tran> SaleReturns(M_Get_Sale_Return_Request request, ref int output)
        {
            return _SparesRepository.SaleReturns(request, ref output);

        }
        /// <summary>
        /// Like GetOrderDetails, it returns pdf_name and email through ref for a stock-transfer
        /// record.
        /// </summary>
        public M_SpareStockTransfer_Details GetStockTransferDetails(M_GetSpareStockTransferPDF request, ref int output, ref string pdf_name, ref string email)
        {
            return _SparesRepository.GetStockTransferDetails(request, ref output, ref pdf_name, ref email);

        }
        /// <summary>
        /// Takes the pdf_name for a stock transfer by value and returns the repository's int.
        /// </summary>
        public int UpdateStockTransferPDF(M_GetSpareStockTransferPDF request, string pdf_name)
        {
            return _SparesRepository.UpdateStockTransferPDF(request, pdf_name);

        }
        public List<M_GetSparesSalesResponse> GetCreditBillSparesSales(M_GetSparesSalesRequest request, ref int output)
        {
            return _SparesRepository.GetCreditBillSparesSales(request, ref output);

        }
        /// <summary>
        /// The history object is forwarded whole; the int result comes straight from the
        /// repository.
        /// </summary>
        public int SaveNotificationHistory(SparesNotificationHistory obj)
        {
            return _SparesRepository.SaveNotificationHistory(obj);

        }
        /// <summary>
        /// Reuses the purchase-order request type but has no ref output, so the list is the only
        /// result.
        /// </summary>
        public List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request)
        {
            return _SparesRepository.GetNotificationDeviceKey(request);
        }

        /// <summary>
        /// Four ref channels; unlike GetInvoiceDetails there is no tax_type.
        /// </summary>
        public M_ReturnInvoice_Details GetSpareReturnInvoiceDetails(M_SpareReturnInvoicePDF_Request request, ref int output, ref string pdf_name, ref string email, ref string inv_ctg)
        {
            return _SparesRepository.GetSpareReturnInvoiceDetails(request, ref output, ref pdf_name, ref email, ref inv_ctg);

        }
        public int UpdateReturnInvoicePDF(M_SpareReturnInvoicePDF_Request request, string pdf_name)
        {
            return _SparesRepository.UpdateReturnInvoicePDF(request, pdf_name);

        }
        public List<M_BackOrder> GetBackOrders(M_Get_BackOrder request)
        {
            return _SparesRepository.GetBackOrders(request);

        }
        /// <summary>
        /// Accepts a request object and returns one details object, with no ref channel.
        /// </summary>
        public M_Employee_Details GetRoleInfomationByDealer(M_Employee_Detail_Request obj)
        {
            return _SparesRepository.GetRoleInfomationByDealer(obj);
        }

        /// <summary>
        /// Same request type and ref output as SearchJobcard, but it calls a separate repository
        /// method, so results may differ.
        /// </summary>
        public List<M_Spare_Jobcard> SearchJobcardMachinery(M_Search_Jobcard_Request request, ref int output)
        {
            return _SparesRepository.SearchJobcardMachinery(request, ref output);

        }
        /// <summary>
        /// Identical signature to SaveSparesSales; the only difference is which repository method
        /// handles the request.
        /// </summary>
        public List<M_GetSparesSalesResponse> SaveSparesSalesNew(M_SaveSparesSales request, ref int output, ref string outInvoceDate)
        {
            return _SparesRepository.SaveSparesSalesNew(request, ref output, ref outInvoceDate);

        }
        /// <summary>
        /// Mirrors GetStockTransfers exactly but forwards to the repository's New variant.
        /// </summary>
        public List<M_Stock_Transfer> GetStockTransfersNew(M_Stock_Transfer_Request request, ref int output)
        {
            return _SparesRepository.GetStockTransfersNew(request, ref output);

        }
        /// <summary>
        /// Mirrors GetStockTransferDetails, including the ref pdf_name and email, through the New
        /// repository method.
        /// </summary>
        public M_SpareStockTransfer_Details GetStockTransferDetailsNew(M_GetSpareStockTransferPDF request, ref int output, ref string pdf_name, ref string email)
        {
            return _SparesRepository.GetStockTransferDetailsNew(request, ref output, ref pdf_name, ref email);

        }

        /// <summary>
        /// Same request type and ref output as GetCreditBillSparesSales, sent to a different
        /// repository method.
        /// </summary>
        public List<M_GetSparesSalesResponse> GetFMCreditBillSparesSales(M_GetSparesSalesRequest request, ref int output)
        {
            return _SparesRepository.GetFMCreditBillSparesSales(request, ref output);
        }
        /// <summary>
        /// The FM_ members copy the signatures of their non-FM counterparts and differ only in the
        /// repository method they call.
        /// </summary>
        public List<M_PurchaseOrderResult> FM_SaveSpareOrder(M_PurchaseOrder_Request request, ref int output)
        {
            return _SparesRepository.FM_SaveSpareOrder(request, ref output);

        }
        public List<M_LapseOrder> FM_GetLapseOrders(M_Get_LapseOrder request)
        {
            return _SparesRepository.FM_GetLapseOrders(request);
        }
        /// <summary>
        /// Returns the list with no ref output, like GetSpareOrders.
        /// </summary>
        public List<M_SpareOrder> FM_GetSpareOrders(M_Get_SpareOrder request)
        {
            return _SparesRepository.FM_GetSpareOrders(request);
        }
        /// <summary>
        /// Same shape as OrderTrack: one response object plus a ref output.
        /// </summary>
        public M_Order_Track_Response FM_OrderTrack(M_Order_Track_Request request, ref int output)
        {
            return _SparesRepository.FM_OrderTrack(request, ref output);
        }
    }
}
