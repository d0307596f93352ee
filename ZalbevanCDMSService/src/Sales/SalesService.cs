/*
 * Serves as the sales service layer by passing each call to one ISalesRepository that the
 * constructor stores in a private field, which every member shares. Almost every method forwards
 * its arguments unchanged and returns the repository's result, so ref and out parameters carry
 * values straight back from the repository to the caller. Only two members add behaviour:
 * GetVariantDetails returns null without querying when the material id is zero or negative, and
 * DeleteFleet rewraps any repository exception. No other state is kept, so nothing in this class
 * ties calls to a fixed order.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Service.Contracts.Sales;
using Zalbevan.CDMS.BusinessModel.Sync;
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Marketing;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.StandAlone;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.GatePass;
namespace Zalbevan.CDMS.Service.Sales
{
    /// <summary>
    /// Implements ISalesService, so callers depend on that contract while this class depends only
    /// on ISalesRepository; a different repository implementation can be injected without touching
    /// these forwarding bodies.
    /// </summary>
    public class SalesService : ISalesService
    {
        /// <summary>
        /// Assigned only in the constructor within this class and dereferenced by every member, so
        /// it must be non-null before any method runs.
        /// </summary>
        private ISalesRepository _SalesRepository;
        /// <summary>
        /// No null check is made here, so a null repository is accepted silently and only surfaces
        /// as a NullReferenceException on the first forwarded call.
        /// </summary>
        public SalesService(ISalesRepository SalesRepository)
        {
            this._SalesRepository = SalesRepository;
        }
        #region Customer VIN Details
        /// <summary>
        /// The service neither checks the model for null nor interprets the returned int; the value
        /// reaches the caller exactly as the repository produced it.
        /// </summary>
        public int InsertAllotedVinNumber(CustomerVinDetails model)
        {
            return _SalesRepository.InsertAllotedVinNumber(model);
        }
        #endregion

        #region Sales Order
        /// <summary>
        /// Because output is passed by ref, the caller must give it a value before calling, and
        /// whatever the repository writes to it is visible to the caller afterwards, next to the
        /// returned result list.
        /// </summary>
        public List<M_SalesOrder_Result> SaveSalesOrder(M_SalesOrder_Request salesorder, ref int output)
        {
            return _SalesRepository.SaveSalesOrder(salesorder, ref output);
        }

        /// <summary>
        /// Forwards the attachment model as is; no size, type or content check happens in this
        /// layer, so any such rule has to live in the caller or the repository.
        /// </summary>
        public int SaveSalesOrderAttachment(M_SalesOrderAttachment request)
        {
            return _SalesRepository.SaveSalesOrderAttachment(request);
        }

        /// <summary>
        /// Besides the details object, three values come back by ref: output, pdf_name and email.
        /// Each must be definitely assigned at the call site, and the repository's assignments
        /// overwrite those initial values.
        /// </summary>
        public M_SaleOrder_Details GetSaleOrderDetails(M_GetSaleOrderPDF request, ref int output, ref string pdf_name, ref string email)
        {
            return _SalesRepository.GetSaleOrderDetails(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// Takes the same M_GetSaleOrderPDF request type as GetSaleOrderDetails plus a plain
        /// pdf_name string, so a name obtained through that method's ref parameter can be handed in
        /// here; this class does not enforce that order.
        /// </summary>
        public int UpdateSaleOrderPDF(M_GetSaleOrderPDF request, string pdf_name)
        {
            return _SalesRepository.UpdateSaleOrderPDF(request, pdf_name);
        }

        /// <summary>
        /// customerName and dealercode travel by ref alongside output, letting a single repository
        /// call return the tractor response and two strings at once.
        /// </summary>
        public M_GetTractorDetailsResponse GetTractorDetails(M_GetTractorDetails request, ref int output, ref string customerName, ref string dealercode)
        {
            return _SalesRepository.GetTractorDetails(request, ref output, ref customerName, ref dealercode);
        }

        /// <summary>
        /// recieved_date and salesterm_date are strings passed by ref, so any date the repository
        /// reports arrives in whatever text form it writes; no parsing or formatting happens here.
        /// </summary>
        public M_SaveAllotment_Response SaveAllotmentWithOE(M_SaveAllotment request, ref int output, ref string recieved_date, ref string salesterm_date)
        {
            return _SalesRepository.SaveAllotmentWithOE(request, ref output, ref recieved_date, ref salesterm_date);
        }

        /// <summary>
        /// Same pass-through pattern as SaveSalesOrderAttachment, with M_AllotmentAttachment as the
        /// model; the int result is returned uninterpreted.
        /// </summary>
        public int SaveAllotmentAttachment(M_AllotmentAttachment request)
        {
            return _SalesRepository.SaveAllotmentAttachment(request);
        }

        /// <summary>
        /// Follows the save pattern of SaveSalesOrder, a result list plus ref output, with ref
        /// allotment_date and return_date as two more strings filled by the same call.
        /// </summary>
        public List<M_DeliveryChallan_Result> SaveDeliveryChallan(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date)
        {
            return _SalesRepository.SaveDeliveryChallan(request, ref output, ref allotment_date, ref return_date);
        }

        /// <summary>
        /// No validation of the challan attachment occurs in this layer; the repository's int is
        /// returned as is.
        /// </summary>
        public int SaveDeliveryChallanAttachment(M_DeliveryChallanAttachment request)
        {
            return _SalesRepository.SaveDeliveryChallanAttachment(request);
        }

        /// <summary>
        /// Same shape as GetSaleOrderDetails: the details object is returned while output, pdf_name
        /// and email come back by ref and need initial values before the call.
        /// </summary>
        public M_DeliveryChallan_Details GetDeliveryChallanDetails(M_GetDeliveryChallanPDF request, ref int output, ref string pdf_name, ref string email)
        {
            return _SalesRepository.GetDeliveryChallanDetails(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// Uses the same M_GetDeliveryChallanPDF request type as GetDeliveryChallanDetails, so the
        /// pdf_name that method produced can be passed in here.
        /// </summary>
        public int UpdateDeliveryChallanPDF(M_GetDeliveryChallanPDF request, string pdf_name)
        {
            return _SalesRepository.UpdateDeliveryChallanPDF(request, pdf_name);
        }

        /// <summary>
        /// Unlike the sales order and challan saves, this returns a DBResponse and reports the
        /// invoice number through ref invoice_no rather than through an int output.
        /// </summary>
        public DBResponse SaveInvoice(M_SaleInvoice request, ref string invoice_no)
        {
            return _SalesRepository.SaveInvoice(request, ref invoice_no);
        }

        /// <summary>
        /// M_GetSalesInvoicePDF is shared with GeSalesCertificateDetails and both update methods
        /// below, so one request object can drive both the invoice and the certificate lookups.
        /// </summary>
        public M_SalesInvoice_Details GeSalesInvoiceDetails(M_GetSalesInvoicePDF request, ref int output, ref string pdf_name, ref string email)
        {
            return _SalesRepository.GeSalesInvoiceDetails(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// Identical arguments to GeSalesInvoiceDetails; only the repository method and the
        /// returned M_SalesCertificate_Details type differ.
        /// </summary>
        public M_SalesCertificate_Details GeSalesCertificateDetails(M_GetSalesInvoicePDF request, ref int output, ref string pdf_name, ref string email)
        {
            return _SalesRepository.GeSalesCertificateDetails(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// Returns the repository's int for the invoice PDF update; pdf_name is passed by value, so
        /// the caller's variable is never changed here.
        /// </summary>
        public int UpdateSalesInvoicePDF(M_GetSalesInvoicePDF request, string pdf_name)
        {
            return _SalesRepository.UpdateSalesInvoicePDF(request, pdf_name);
        }

        /// <summary>
        /// Mirrors UpdateSalesInvoicePDF with the same request type and argument order; only the
        /// repository target differs.
        /// </summary>
        public int UpdateSalesCertificatePDF(M_GetSalesInvoicePDF request, string pdf_name)
        {
            return _SalesRepository.UpdateSalesCertificatePDF(request, pdf_name);
        }
        #endregion

        #region Stock Transfer

        /// <summary>
        /// Returns a bare int with no ref values, unlike the sales order saves, so anything beyond
        /// that int has to be read back through GetStockTransfers.
        /// </summary>
        public int SaveStockTransferWithOE(M_SaveStockTransfer request)
        {
            return _SalesRepository.SaveStockTransferWithOE(request);
        }

        /// <summary>
        /// Returns the repository's list directly; the service adds no filtering, sorting or paging
        /// of its own.
        /// </summary>
        public List<M_GetStockTransfersResponse> GetStockTransfers(M_Get_StockTransfer_Request request)
        {
            return _SalesRepository.GetStockTransfers(request);
        }

        /// <summary>
        /// Returns DBResponse like SaveInvoice but has no ref invoice number, so if the repository
        /// generates a number, the DBResponse is the only way it can reach the caller.
        /// </summary>
        public DBResponse SaveStockTransferInvoice(M_GenerateInvoiceStockTransfer request)
        {
            return _SalesRepository.SaveStockTransferInvoice(request);
        }

        /// <summary>
        /// Placed in the stock transfer region but takes a general M_DeleteFileRequest; the int
        /// result passes through uninterpreted.
        /// </summary>
        public int DeleteFile(M_DeleteFileRequest request)
        {
            return _SalesRepository.DeleteFile(request);
        }

        /// <summary>
        /// Same ref triple as the other detail lookups: output, pdf_name and email must be assigned
        /// before the call and receive the repository's values afterwards.
        /// </summary>
        public M_StockTransfer_Details GetStockTransferDetails(M_GetStockTransferPDF request, ref int output, ref string pdf_name, ref string email)
        {
            return _SalesRepository.GetStockTransferDetails(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// Shares M_GetStockTransferPDF with GetStockTransferDetails, so the pdf_name produced by
        /// that lookup fits this call.
        /// </summary>
        public int UpdateStockTransferPDF(M_GetStockTransferPDF request, string pdf_name)
        {
            return _SalesRepository.UpdateStockTransferPDF(request, pdf_name);
        }

        /// <summary>
        /// Uses its own request type, M_GetStockTransferInvoicePDF, so the transfer document and
        /// the transfer invoice are looked up independently.
        /// </summary>
        public M_StockTransferInvoice_Details GetStockTransferInvoiceDetails(M_GetStockTransferInvoicePDF request, ref int output, ref string pdf_name, ref string email)
        {
            return _SalesRepository.GetStockTransferInvoiceDetails(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// Pairs with GetStockTransferInvoiceDetails through the shared request type; pdf_name is
        /// passed by value.
        /// </summary>
        public int UpdateStockTransferInvoicePDF(M_GetStockTransferInvoicePDF request, string pdf_name)
        {
            return _SalesRepository.UpdateStockTransferInvoicePDF(request, pdf_name);
        }
        #endregion

        #region Delete Saved Allotment
        /// <summary>
        /// Cancellation result is the repository's int, returned unchanged, with no check on the
        /// request in this layer.
        /// </summary>
        public int CancelSavedAllotment(M_CancelAllotmentRequest request)
        {
            return _SalesRepository.CancelSavedAllotment(request);
        }
        #endregion

        #region Normal Sales Order New Screens

        /// <summary>
        /// Takes the same M_SalesOrder_Request and ref output contract as SaveSalesOrder, so a
        /// caller can switch between the two without changing arguments; only the repository method
        /// differs.
        /// </summary>
        public List<M_SalesOrder_Result> SaveSalesOrderNew(M_SalesOrder_Request salesorder, ref int output)
        {
            return _SalesRepository.SaveSalesOrderNew(salesorder, ref output);
        }

        /// <summary>
        /// Signature matches GetTractorDetails exactly, including the ref customerName and
        /// dealercode, so the difference lies only in which repository method is called.
        /// </summary>
        public M_GetTractorDetailsResponse GetTractorDetailsNew(M_GetTractorDetails request, ref int output, ref string customerName, ref string dealercode)
        {
            return _SalesRepository.GetTractorDetailsNew(request, ref output, ref customerName, ref dealercode);
        }

        /// <summary>
        /// Same argument list and ref date strings as SaveAllotmentWithOE, routed to the
        /// repository's New method.
        /// </summary>
        public M_SaveAllotment_Response SaveAllotmentWithOENew(M_SaveAllotment request, ref int output, ref string recieved_date, ref string salesterm_date)
        {
            return _SalesRepository.SaveAllotmentWithOENew(request, ref output, ref recieved_date, ref salesterm_date);
        }


        #endregion


        #region Delete Saved Allotmen2 New Sales Order

        public int CancelSavedAllotmentNew(M_CancelAllotmentRequest request)
        {
            // Takes the same M_CancelAllotmentRequest as CancelSavedAllotment and forwards it to
            // the repository's New counterpart.
            return _SalesRepository.CancelSavedAllotmentNew(request);
        }

        #endregion

        #region Normal Delivery Challan New Screens

        public List<M_DeliveryChallan_Result> SaveDeliveryChallanNew(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date)
        {
            // Same ref output, allotment_date and return_date contract as SaveDeliveryChallan,
            // routed to the New repository method.
            return _SalesRepository.SaveDeliveryChallanNew(request, ref output, ref allotment_date, ref return_date);
        }
        #endregion

        #region  Delivery Challan New Screens ConsentImage

        public List<M_DeliveryChallan_Result> SaveDeliveryChallanNewConsentImage(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date)
        {
            // Shares its request type and ref parameters with SaveDeliveryChallanNew, so whatever
            // separates the consent image flow is decided by the repository method called, not by
            // the arguments.
            return _SalesRepository.SaveDeliveryChallanNewConsentImage(request, ref output, ref allotment_date, ref return_date);
        }
        #endregion

        #region Normal Invoice Challan New Screens

        public DBResponse SaveInvoiceNew(M_SaleInvoice request, ref string invoice_no)
        {
            // Like SaveInvoice, the invoice number comes back through ref invoice_no next to the
            // returned DBResponse.
            return _SalesRepository.SaveInvoiceNew(request, ref invoice_no);
        }
        #endregion

        #region Sales Order For FM New

        public List<M_SalesOrder_Result> SaveSalesOrderFM(M_SalesOrder_Request salesorder, ref int output)
        {
            // Same contract as SaveSalesOrder and SaveSalesOrderNew; output is by ref and the
            // result list comes straight from the repository.
            return _SalesRepository.SaveSalesOrderFM(salesorder, ref output);
        }

        #endregion

        #region Delete Saved Allotmen2 FM
        public int CancelSavedAllotmentFM(M_CancelAllotmentRequest request)
        {
            // The FM counterpart of the allotment cancellations, taking the same request type and
            // returning the repository's int.
            return _SalesRepository.CancelSavedAllotmentFM(request);
        }
        #endregion

        #region Get Farm machinery Leads 

        public M_TransactionResponse_lead getMachineryLeads(M_Lead_Request request)
        {
            // Method name starts in lower case, and callers must use it exactly as written; the
            // response object comes straight from the repository.
            return _SalesRepository.getMachineryLeads(request);
        }

        #endregion

        #region Get FM Transactions 
        public M_TransactionResponse_FM GetFMTransactions(M_Lead_Request request)
        {
            // Takes the same M_Lead_Request as getMachineryLeads but returns
            // M_TransactionResponse_FM.
            return _SalesRepository.GetFMTransactions(request);
        }

        #endregion
        #region Normal Sales Order New Screens for FM
        public M_GetTractorDetailsResponse GetFMDetailsNew(M_GetTractorDetails request, ref int output, ref string customerName)
        {
            // Unlike GetTractorDetailsNew there is no dealercode ref parameter, so only output and
            // customerName come back besides the response.
            return _SalesRepository.GetFMDetailsNew(request, ref output, ref customerName);
        }
        public M_SaveAllotment_Response SaveAllotmentFM(M_SaveAllotment request, ref int output, ref string recieved_date, ref string salesterm_date)
        {
            // Same argument list and ref date strings as SaveAllotmentWithOE, forwarded to the FM
            // repository method.
            return _SalesRepository.SaveAllotmentFM(request, ref output, ref recieved_date, ref salesterm_date);
        }
        #endregion


        #region FM Invoice challan
        public List<M_DeliveryChallan_Result> SaveDeliveryChallanFM(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date)
        {
            // Same contract as the other delivery challan saves: a result list plus ref output,
            // allotment_date and return_date.
            return _SalesRepository.SaveDeliveryChallanFM(request, ref output, ref allotment_date, ref return_date);
        }
        #endregion

        #region Get FM Invoices 
        public M_InvoiceResponse_FM GetFMInvoices(M_Lead_Request request)
        {
            // GetFMInvoices, GetInvoicesCollection, FM_GetInvoicesCollection, GetInvoices and
            // GetCollectionInvoices all take M_Lead_Request and return M_InvoiceResponse_FM,
            // differing only in the repository method they call.
            return _SalesRepository.GetFMInvoices(request);
        }
        #endregion

        #region Normal Invoice Challan New Screens FM

        public DBResponse SaveInvoiceFM(M_SaleInvoice request, ref string invoice_no)
        {
            // Same ref invoice_no contract as SaveInvoice and SaveInvoiceNew.
            return _SalesRepository.SaveInvoiceFM(request, ref invoice_no);
        }
        #endregion

        #region Sales Order Print and Email FM

        public M_SaleOrder_Details GetSaleOrderDetailsFM(M_GetSaleOrderPDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Same ref triple as GetSaleOrderDetails, forwarded to the FM repository method.
            return _SalesRepository.GetSaleOrderDetailsFM(request, ref output, ref pdf_name, ref email);
        }
        #endregion

        #region Invoice Print and Email FM

        public M_SalesInvoice_Details GeSalesInvoiceDetailsFM(M_GetSalesInvoicePDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Same ref triple as GeSalesInvoiceDetails, forwarded to the FM repository method.
            return _SalesRepository.GeSalesInvoiceDetailsFM(request, ref output, ref pdf_name, ref email);
        }
        #endregion

        #region Normal Sales Order New Screens for FM collection
        public M_InvoiceResponse_FM GetInvoicesCollection(M_Lead_Request request)
        {
            return _SalesRepository.GetInvoicesCollection(request);
        }
        #endregion


        #region Save StockTransfer FM
        public int SaveStockTransferWithOEFM(M_SaveStockTransfer request)
        {
            // Returns only the repository's int, like SaveStockTransferWithOE.
            return _SalesRepository.SaveStockTransferWithOEFM(request);
        }
        #endregion

        #region GetStockTransfers FM

        public List<M_GetStockTransfersResponse> GetStockTransfersFM(M_Get_StockTransfer_Request request)
        {
            // Same request and list types as GetStockTransfers; no paging or filtering is added
            // here.
            return _SalesRepository.GetStockTransfersFM(request);
        }

        #endregion

        #region Stock Tranfer Print and Email FM

        public M_StockTransfer_Details GetStockTransferDetailsFM(M_GetStockTransferPDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Output, pdf_name and email need values before the call and receive the repository's
            // values afterwards.
            return _SalesRepository.GetStockTransferDetailsFM(request, ref output, ref pdf_name, ref email);
        }
        #endregion

        #region Generate StockTransfer invoice FM
        public DBResponse SaveStockTransferInvoiceFM(M_GenerateInvoiceStockTransfer request)
        {
            // Returns DBResponse without a ref number, mirroring SaveStockTransferInvoice.
            return _SalesRepository.SaveStockTransferInvoiceFM(request);
        }
        #endregion

        #region Stock Tranfer Invoice Print and Email FM

        public M_StockTransferInvoice_Details GetStockTransferInvoiceDetailsFM(M_GetStockTransferInvoicePDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Same ref triple as the other detail lookups, forwarded to the FM repository method.
            return _SalesRepository.GetStockTransferInvoiceDetailsFM(request, ref output, ref pdf_name, ref email);
        }
        #endregion

        #region closed serivce invoice for transfer 
        public List<M_ServiceInvoiceClosed> GetClosedSaleInvoices(M_ServiceInvoiceClosedRequest request, ref int output)
        {
            // Returns the list and also passes output by ref, so the caller receives two results
            // from one call.
            return _SalesRepository.GetClosedSaleInvoices(request, ref output);
        }
        #endregion

        #region Save Attachment In FM
        public int FM_SaveSalesOrderAttachment(M_SalesOrderAttachment request)
        {
            // FM version of the sales order attachment save; the model is forwarded with no checks
            // in this layer.
            return _SalesRepository.FM_SaveSalesOrderAttachment(request);
        }

        public int FM_SaveAllotmentAttachment(M_AllotmentAttachment request)
        {
            // FM version of the allotment attachment save, returning the repository's int.
            return _SalesRepository.FM_SaveAllotmentAttachment(request);
        }

        public int FM_SaveDeliveryChallanAttachment(M_DeliveryChallanAttachment request)
        {
            // FM version of the delivery challan attachment save, returning the repository's int.
            return _SalesRepository.FM_SaveDeliveryChallanAttachment(request);
        }
        public M_InvoiceResponse_FM FM_GetInvoicesCollection(M_Lead_Request request)
        {
            return _SalesRepository.FM_GetInvoicesCollection(request);
        }
        #endregion
        #region Sales MobileApp
        public M_MasterResponse SaleTermDropdownData(int DealerId, int CompanyId, int UserId, int BranchId)
        {
            // The four ints are forwarded in DealerId, CompanyId, UserId, BranchId order; swapping
            // two of them at a call site still compiles, so the order has to be kept by hand.
            return _SalesRepository.SaleTermDropdownData(DealerId, CompanyId, UserId, BranchId);
        }
        public FinanceInstitute FinanceIntitutename(int FinanceInstituteId)
        {
            // Looks up by a single id and returns the repository's FinanceInstitute object as is.
            return _SalesRepository.FinanceIntitutename(FinanceInstituteId);
        }
        public Sales_Term_List GetLeads(M_Lead_Request req, string search, string status, int salesmanId, out int recordsCount)
        {
            // recordsCount is an out parameter, so the caller needs no initial value and C#
            // requires the repository to assign it before returning.
            return _SalesRepository.GetLeads(req, search, status, salesmanId, out recordsCount);
        }
        public List<M_Prospect_lead> GetSalesManList(M_Lead_Request req)
        {
            return _SalesRepository.GetSalesManList(req);
        }
        public Sales_Term_List GetSalesterm(M_Lead_Request req, out int recordsCount)
        {
            // Same out recordsCount rule as GetLeads, without the search, status and salesman
            // filters.
            return _SalesRepository.GetSalesterm(req, out recordsCount);
        }
        public Sales_Term_List GetAllotmentList(M_Lead_Request req, string search, out int recordsCount)
        {
            // Takes a search string and returns the count through out recordsCount, like
            // GetDeliveryList and GetInvoiceList.
            return _SalesRepository.GetAllotmentList(req, search, out recordsCount);
        }
        public Sales_Term_List GetDeliveryList(M_Lead_Request req, string search, out int recordsCount)
        {
            return _SalesRepository.GetDeliveryList(req, search, out recordsCount);
        }
        public M_Prospect_lead GetDeliveryDetail(int SaleorderId, M_Lead_Request req, string search)
        {
            // The sale order id comes first, ahead of the request and search string; the order of
            // the arguments matches the repository call.
            return _SalesRepository.GetDeliveryDetail(SaleorderId, req, search);
        }
        public M_MasterResponse GetWinReasonsList(M_Lead_Request obj)
        {
            // The request object is forwarded as is, with no check on its contents here.
            return _SalesRepository.GetWinReasonsList(obj);
        }
        public TaxValue TaxAmountCal(int Taxid)
        {
            // Takes only a tax id and returns the repository's TaxValue; no arithmetic happens in
            // this layer.
            return _SalesRepository.TaxAmountCal(Taxid);
        }
        public M_SalesOrder_List GetSalesOrderDetail(M_GetSaleOrderPDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Same ref output, pdf_name and email as GetSaleOrderDetails, but returns
            // M_SalesOrder_List.
            return _SalesRepository.GetSalesOrderDetail(request, ref output, ref pdf_name, ref email);
        }
        public M_GetTractorDetailsResponse AllotmetOEDetails(M_BaseData request)
        {
            // Takes the general M_BaseData rather than M_GetTractorDetails, yet returns the same
            // M_GetTractorDetailsResponse type as the tractor lookups.
            return _SalesRepository.AllotmetOEDetails(request);
        }
        public M_SalesOrder_List GetLeadsDetails(M_Lead_Detail_Request req)
        {
            return _SalesRepository.GetLeadsDetails(req);
        }
        public M_Prospect_lead EditLeadsDetails(M_Lead_Detail_Request req)
        {
            return _SalesRepository.EditLeadsDetails(req);
        }
        public List<M_ProspectFollowUp_Result> SaveFollowupDiscussion(M_Save_Followup_Discussion_Request discussion, ref int output)
        {
            // Returns the result list and also reports through ref output.
            return _SalesRepository.SaveFollowupDiscussion(discussion, ref output);
        }
        public List<M_Followup_Discussion> GetFollowupDiscussions(M_Get_Followup_Discussion_Request request, ref int output)
        {
            // Same ref output pattern as SaveFollowupDiscussion.
            return _SalesRepository.GetFollowupDiscussions(request, ref output);
        }
        public List<M_EndResultResponse> SaveEndResult(List<M_EndResult> endresult, ref int output)
        {
            // Accepts a whole list and forwards it in one call; an empty or null list reaches the
            // repository unchanged.
            return _SalesRepository.SaveEndResult(endresult, ref output);
        }

        public IList<State> GetStateList(int dealerId, int companyId, int userId, string context)
        {
            // The context string is forwarded untouched; nothing here restricts its values.
            return _SalesRepository.GetStateList(dealerId, companyId, userId, context);
        }

        public List<M_District> GetDistrict(int DealerId, int state_id)
        {
            // GetDistrict, GetTehsil and GetVillage share the shape (DealerId, parent id) and pass
            // both ints in that order.
            return _SalesRepository.GetDistrict(DealerId, state_id);
        }

        public List<M_Tehsil> GetTehsil(int DealerId, int district_id)
        {
            return _SalesRepository.GetTehsil(DealerId, district_id);
        }

        public List<M_Village> GetVillage(int DealerId, int tehsil_id)
        {
            return _SalesRepository.GetVillage(DealerId, tehsil_id);
        }

        public List<M_Model> GetVariants(int DealerId, int model_id,int materialId)
        {
            // Three ints are forwarded in DealerId, model_id, materialId order; a swapped pair
            // would still compile.
            return _SalesRepository.GetVariants(DealerId, model_id, materialId);
        }

        public List<M_Post> GetPost(int DealerId)
        {
            // Scoped only by DealerId, like GetBlock.
            return _SalesRepository.GetPost(DealerId);
        }

        public List<M_Block> GetBlock(int DealerId)
        {
            return _SalesRepository.GetBlock(DealerId);
        }

        public M_TransactionResponse_FM GetSaleTermData1(M_Lead_Request request)
        {
            // Not an overload of GetSaleTermData: it takes M_Lead_Request and returns
            // M_TransactionResponse_FM, while GetSaleTermData uses the Follow_up request and
            // response types.
            return this._SalesRepository.GetSaleTermData1(request);
        }

        public Follow_up_Api_Response GetSaleTermData(Follow_up_Request request)
        {
            return this._SalesRepository.GetSaleTermData(request);
        }

        public M_TransactionResponse_lead GetNPCCLeads(M_Lead_Request request)
        {
            // Same request and response types as getMachineryLeads, routed to a different
            // repository method.
            return _SalesRepository.GetNPCCLeads(request);
        }


        public M_InvoiceResponse_FM GetInvoices(M_Lead_Request request)
        {
            return _SalesRepository.GetInvoices(request);
        }

        public M_InvoiceResponse_FM GetCollectionInvoices(M_Lead_Request request)
        {
            return _SalesRepository.GetCollectionInvoices(request);
        }

        public List<M_Model> GetModelByBrand(int brandId)
        {
            // Takes only a brand id; no dealer or company scope is passed.
            return _SalesRepository.GetModelByBrand(brandId);
        }

        public M_DeliveryData GetDeliveryInvoice(int saleorderId, int outwardId)
        {
            // Two ints in saleorderId, outwardId order, forwarded positionally.
            return _SalesRepository.GetDeliveryInvoice(saleorderId, outwardId);
        }

        public Sales_Term_List GetInvoiceList(M_Lead_Request req, string search, out int recordsCount)
        {
            // Same out recordsCount rule as the other list methods; the caller's variable is
            // assigned by the repository.
            return _SalesRepository.GetInvoiceList(req, search, out recordsCount);
        }

        public WarrantyCouponRequest GetCouponDetails(string couponNo)
        {
           // The coupon number string is forwarded without trimming or checking for null.
           return _SalesRepository.GetCouponDetails(couponNo);
        }

        public void SaveCoupon(WarrantyCouponRequest request, bool isUsed = false)
        {
            // Returns nothing, so success shows only as the absence of an exception; when the
            // caller omits isUsed, false is passed explicitly to the repository.
            _SalesRepository.SaveCoupon(request,isUsed);
        }

        public SalesOrderReceiptViewModel GetFinalPaymentReceiptDTL(int customerId, string chasisNo)
        {
            // The chassis number string and customer id are forwarded unchanged.
            return _SalesRepository.GetFinalPaymentReceiptDTL(customerId, chasisNo);
        }

        public bool UpsertLeadTransfer(int preEnquiryId, int fromEmployeeId, int toEmployeeId, string transferType, int? durationMinutes, DateTime? expiryAt, int userId, string remarks, out int transferId)
        {
            // Nine values are forwarded positionally; durationMinutes and expiryAt are nullable
            // and pass through as null when absent, and transferId is out, so it needs no initial
            // value and is assigned by the repository.
            return _SalesRepository.UpsertLeadTransfer(preEnquiryId, fromEmployeeId, toEmployeeId, transferType, durationMinutes, expiryAt, userId, remarks, out transferId);
        }

        public int CancelSavedDeliveryNew(M_CancelDeliveryRequest request)
        {
            // Takes its own M_CancelDeliveryRequest type and returns the repository's int.
            return _SalesRepository.CancelSavedDeliveryNew(request);
        }

        public int CancelSavedInvoiceNew(M_CancelInvoiceRequest request)
        {
            // Takes M_CancelInvoiceRequest and returns the repository's int.
            return _SalesRepository.CancelSavedInvoiceNew(request);
        }

        public Delivery_Detailed GetDeliveryReportDetails(DeliveryReportSearch_Criteria obj)
        {
            // Overloaded with the RequestModel version below; C# picks this one for a
            // DeliveryReportSearch_Criteria argument, and the two return different types.
            return _SalesRepository.GetDeliveryReportDetails(obj);
        }

        public Enquiry_Detailed GetEnquiryDetailedReport(EnquiryReportSearch_Criteria obj)
        {
            // The search criteria object is forwarded whole and the report object is returned
            // unchanged.
            return _SalesRepository.GetEnquiryDetailedReport(obj);
        }

        public DealerStockReport GetDealerStockReport(DealerStockReport obj)
        {
            // Takes and returns the same DealerStockReport type, so the request object and the
            // result share one shape.
            return _SalesRepository.GetDealerStockReport(obj);
        }
        public List<GridConfiguration> GetGridConfigurations(string viewId)
        {
            // viewId is forwarded as a string with no check for null or empty.
            return _SalesRepository.GetGridConfigurations(viewId);
        }
        public FilterData GetFilterData()
        {
            // Takes no arguments, so any scoping is left to the repository.
            return _SalesRepository.GetFilterData();
        }
        public FilterData GetFilterStateData(int? zoneId)
        {
            // zoneId is nullable and reaches the repository as null when the caller passes none.
            return _SalesRepository.GetFilterStateData(zoneId);
        }
        public List<IdName> GetAreaByZone(int zoneId)
        {
            // Returns id-name pairs for one zone id.
            return _SalesRepository.GetAreaByZone(zoneId);
        }
        public List<IdName> GetDealersByAreaOffice(string areaOffice, int companyId)
        {
            // areaOffice is a string, not an id, and is forwarded with companyId in that order.
            return _SalesRepository.GetDealersByAreaOffice(areaOffice, companyId);
        }
        public List<IdName> GetVendors(int companyId)
        {
            // Scoped only by companyId.
            return _SalesRepository.GetVendors(companyId);
        }
        public List<IdName> GetModels(int dealerId, int companyId, string isCompetitor = "y", bool flag = true)
        {
            // When only dealerId and companyId are given, isCompetitor is "y" and flag is true;
            // GetModels(5, 2) reaches the repository as GetModels(5, 2, "y", true).
            return _SalesRepository.GetModels(dealerId, companyId, isCompetitor, flag);
        }

        public List<IdName> GetMaterialsByModel(int modelId, int companyId)
        {
            // Two ints in modelId, companyId order.
            return _SalesRepository.GetMaterialsByModel(modelId, companyId);
        }

        public List<IdName> GetFinancialYears()
        {
            // Takes no arguments and returns the repository's list as is.
            return _SalesRepository.GetFinancialYears();
        }

        public List<IdName> GetSalesmenByManager(int parentId, int companyId)
        {
            // parentId comes first, then companyId.
            return _SalesRepository.GetSalesmenByManager(parentId, companyId);
        }

        public (IList<VehicleStock> List, int TotalItems) GetVehicleStockList(int companyId, int dealerId, int? branchId = null, int? modelId = null, int? variantId = null, string financialYear = null, DateTime? fromDate = null, DateTime? toDate = null, string search = null, int pageNo = 1, int pageSize = 20)
        {
            // Filters default to null and paging to pageNo 1 and pageSize 20, so
            // GetVehicleStockList(1, 7) forwards (1, 7, null, null, null, null, null, null, null,
            // 1, 20). The overload taking a RequestModel is chosen when a single RequestModel is
            // passed.
            return _SalesRepository.GetVehicleStockList(companyId, dealerId, branchId, modelId, variantId, financialYear, fromDate, toDate, search, pageNo, pageSize);
        }
        #endregion

        #region User Hierarchy
        public string GetRoleCodeFromUserId(int userId)
        {
            // Returns the repository's string unchanged, including null if that is what it
            // returns.
            return _SalesRepository.GetRoleCodeFromUserId(userId);
        }

        public EmployeeHierarchy GetEmployeeHierarchy(int admUserId, string role)
        {
            // The role string is forwarded together with the user id.
            return _SalesRepository.GetEmployeeHierarchy(admUserId, role);
        }
        #endregion

        #region insurance
        public int SaveInsurance(string insurance, int saleOrderId, int invoiceId, bool external_insurance, string policyCode)
        {
            // The insurance value arrives as one string and is forwarded untouched along with
            // external_insurance and policyCode; no parsing happens here.
            return _SalesRepository.SaveInsurance(insurance, saleOrderId, invoiceId, external_insurance, policyCode);
        }

        public IList<Insurance> GetSelectedInsuranceList(int saleOrderId)
        {
            // Looks up by sale order id only.
            return _SalesRepository.GetSelectedInsuranceList(saleOrderId);
        }
        #endregion

        #region ConversionEnquiry Report

        public ConversionEnquiry_Detailed GetConversionEnquiryReportDetails(ConversionEnquiryReportSearch_Criteria criteria)
        {
            // The criteria object is forwarded whole.
            return _SalesRepository.GetConversionEnquiryReportDetails(criteria);
        }
        #endregion



        public M_DeliveryDetailsView GetDeliveryDetailsView(int? deliveryChallanId, int? enquiryId, M_Lead_Request request)
        {
            // Both ids are nullable and are forwarded as given, so either may reach the repository
            // as null.
            return _SalesRepository.GetDeliveryDetailsView(deliveryChallanId, enquiryId, request);
        }

        public DeliverySearchResult GetDeliverySearchList(M_Lead_Request request, DeliverySearchFilters filters, string role, int pageNo, int pageSize)
        {
            // pageNo and pageSize have no defaults here, so every caller must supply them.
            return _SalesRepository.GetDeliverySearchList(request, filters, role, pageNo, pageSize);
        }

        public EnquirySearchResult GetEnquirySearchList(M_Lead_Request request, EnquirySearchFilters filters, string role, int pageNo, int pageSize)
        {
            // Same paging and role arguments as GetDeliverySearchList.
            return _SalesRepository.GetEnquirySearchList(request, filters, role, pageNo, pageSize);
        }

        public M_MasterResponse GetDropdownMasters(int dealerId, int companyId, int userId, int branchId)
        {
            // Same DealerId, CompanyId, UserId, BranchId order as SaleTermDropdownData.
            return _SalesRepository.GetDropdownMasters(dealerId, companyId, userId,branchId);
        }
        public (IList<VehicleStock> List, int TotalItems) GetVehicleStockList(RequestModel model)
        {
            // Overload of the parameter-list version above; the tuple from the repository is
            // returned unchanged.
            return _SalesRepository.GetVehicleStockList(model);
        }
        #region Delivery_Report
        public (IList<DeliveryDetails> List, int TotalItems) GetDeliveryReportDetails(RequestModel model)
        {
            // Returns the repository's tuple as is; List and TotalItems are only the names of the
            // tuple's elements.
            return _SalesRepository.GetDeliveryReportDetails(model);
        }
        #endregion
        #region EnquiryConversion_Report
        public (IList<EnquiryConversion> List, int TotalItems) GetEnquiryConversionList(RequestModel model)
        {
            // Same tuple pass-through pattern, for EnquiryConversion rows.
            return _SalesRepository.GetEnquiryConversionList(model);
        }
        #endregion
        #region DeliveryChallan_Report
        public (IList<DeliveryChallan> List, int TotalItems) GetDeliveryChallanList(RequestModel model)
        {
            // Same tuple pass-through pattern, for DeliveryChallan rows.
            return _SalesRepository.GetDeliveryChallanList(model);
        }
        #endregion
        #region InvoicReport
        public (IList<InvoiceReport> List, int TotalItems) GetInvoiceReportList(RequestModel model)
        { 
            // Same tuple pass-through pattern, for InvoiceReport rows.
            return _SalesRepository.GetInvoiceReportList(model);
        }

        #endregion
        
        public M_InvoiceDetailsView GetInvoiceDetailsView(int? invoiceId, int? enquiryId, M_InvoiceRequest request)
        {
            // invoiceId and enquiryId are nullable and forwarded as given, with an
            // M_InvoiceRequest rather than M_Lead_Request.
            return _SalesRepository.GetInvoiceDetailsView(invoiceId, enquiryId, request);
        }

        public InvoiceSearchResult GetInvoiceSearchList(M_Lead_Request request, InvoiceSearchFilters filters, string role, int pageNo, int pageSize)
        {
            // Same paging and role arguments as the other search lists.
            return _SalesRepository.GetInvoiceSearchList(request, filters, role, pageNo, pageSize);
        }

        public EnquirySearchResultForInvoice GetEnquirySearchListForInvoice(M_Lead_Request request, InvoiceSearchFilters filters, string role, int pageNo, int pageSize)
        {
            // Takes InvoiceSearchFilters but returns enquiry results.
            return _SalesRepository.GetEnquirySearchListForInvoice(request, filters, role, pageNo, pageSize);
        }

        #region EnquiryReport
        public (IList<M_OpenLeads> List, int TotalItems) GetEnquiryReport(RequestModel model)
        {
            // Same tuple pass-through pattern, for M_OpenLeads rows.
            return _SalesRepository.GetEnquiryReport(model);
        }
        #endregion
        public bool DeleteFleet(int fleetId, int userId)
        {
            // Any exception from the repository is caught and rethrown as a plain Exception: the
            // original becomes InnerException and its message is appended to the fixed prefix. A
            // repository error "X" therefore surfaces as "Error in FleetService.DeleteFleet: X",
            // and callers that catch a specific exception type will not match it directly.
            try
            {
                return _SalesRepository.DeleteFleet(fleetId, userId);
            }
            catch (Exception exp)
            {
                throw new Exception(string.Concat(new string[]
                {
            "Error in FleetService.DeleteFleet: ",
            exp.Message
                }), exp);
            }
        }
        #region FatReport
        public (IList<FatReport> List, int TotalItems) GetFatReportList(RequestModel model)
        {
            // Same tuple pass-through pattern, for FatReport rows.
            return _SalesRepository.GetFatReportList(model);
        }
        #endregion
        public IList<IdName> GetDealerBranches(int DealerId)
        {
            // Returns the repository's branch list for one dealer id.
            return _SalesRepository.GetDealerBranches(DealerId);
        }
        #region SalesQuotationReport
        public (IList<SalesQuotation> List, int TotalItems) GetSalesQuotationList(RequestModel model)
        {
            // Same tuple pass-through pattern, for SalesQuotation rows.
            return _SalesRepository.GetSalesQuotationList(model);
        }
        #endregion
        public IList<IdName> GetSalesManagers(int branchId)
        {
            // Scoped only by branchId.
            return _SalesRepository.GetSalesManagers(branchId);
        }

        public IList<IdName> GetSalesmenBySalesManager(int managerId)
        {
            // Takes a manager id and returns the repository's list as is.
            return _SalesRepository.GetSalesmenBySalesManager(managerId);
        }

        public IList<VehicleFeedbackAttribute> GetVehicleFeedbackAttributeList()
        {
            // Takes no arguments and returns the whole attribute list the repository provides.
            return _SalesRepository.GetVehicleFeedbackAttributeList();
        }

        #region FollowUp History API
        public M_SalesOrder_List GetFollowUpHistoryList(int EnquiryId)
        {
            // Takes an enquiry id and returns M_SalesOrder_List, the same type as GetLeadsDetails.
            return _SalesRepository.GetFollowUpHistoryList(EnquiryId);
        }

        #endregion


        #region FollowUp Report
        public (IList<FollowUpReport> List, int TotalItems) GetFollowUpReport(RequestModel model)
        {
            // Same tuple pass-through pattern, for FollowUpReport rows.
            return _SalesRepository.GetFollowUpReport(model);
        }
        #endregion
        #region EnquiryAnalyticReport
        public (IList<EnquiryReportModel> List, int TotalItems) GetEnquiryAnalyticReport(RequestModel model)
        {
            // Same tuple pass-through pattern, for EnquiryReportModel rows.
            return _SalesRepository.GetEnquiryAnalyticReport(model);
        }
        #endregion

        public int SaveVehicleDemo(VehicleDemoModel model)
        {
            // The demo model is forwarded whole and the repository's int is returned.
            return _SalesRepository.SaveVehicleDemo(model);
        }

        public (IList<VehicleDemoModel>,int) GetLeadsList(string fromdate = "",string todate = "",string customerName = "",string mobileNumber = "",int PageIndex = 1, int PageSize = 10)
        {
            // Filters default to empty strings rather than null, with PageIndex 1 and PageSize 10,
            // so GetLeadsList() forwards ("", "", "", "", 1, 10).
            return _SalesRepository.GetLeadsList(fromdate, todate, customerName, mobileNumber, PageIndex, PageSize);
        }

        public (IList<VehicleDemoModel>, int) GetVehicleDemoList(string demoNo = "", string enquiryNo = "", string customerName = "", string mobileNo = "", string fromDate = "", string toDate = "", int PageIndex = 1, int PageSize = 10)
        {
            // Every text filter defaults to an empty string and paging to 1 and 10; the eight
            // values are forwarded in declaration order.
            return _SalesRepository.GetVehicleDemoList(demoNo, enquiryNo,customerName,mobileNo,fromDate,toDate, PageIndex, PageSize); 
        }
        public (IList<VehicleFeedbackModel>,int) GetPreviousDemoFeedbackList(string enquiryNo,int PageIndex = 1, int PageSize = 10)
        {
            // enquiryNo is required, and paging defaults to PageIndex 1 and PageSize 10.
            return _SalesRepository.GetPreviousDemoFeedbackList(enquiryNo,PageIndex,PageSize);
        }

        public M_SalesQuotationDetail GetQuotationDetail(int userId, int branchId, int dealerId, int companyId, int enquiryId)
        {
            // Calls the repository's GetSalesQuotationDetail under a shorter service name,
            // forwarding userId, branchId, dealerId, companyId, enquiryId in that order.
            return _SalesRepository.GetSalesQuotationDetail(userId, branchId, dealerId, companyId, enquiryId);
        }

        public int AddSalesQuotation(M_SalesQuotationDetail model)
        {
            // Returns the repository's int for the new quotation.
            return _SalesRepository.AddSalesQuotation(model);
        }

        public M_SalesQuotationDetail GetQuotationFullDetail(int quotationId)
        {
            // Looks up by quotation id only, with no dealer or company scope.
            return _SalesRepository.GetQuotationFullDetail(quotationId);
        }

        public int SaveUpdateGatePass(GatePass model)
        {
            // One method handles both save and update; the model is forwarded whole.
            return _SalesRepository.SaveUpdateGatePass(model);
        }

        public List<GatePass> GetGatePassList(string gatePassNumber, DateTime? fromDate, DateTime? toDate, int? dealerId, int? companyId)
        {
            // Every filter except gatePassNumber is nullable and forwarded as given.
            return _SalesRepository.GetGatePassList(gatePassNumber, fromDate, toDate, dealerId, companyId);
        }

        public GatePass GetGatePassById(int gatePassId)
        {
            // Looks up by id only.
            return _SalesRepository.GetGatePassById(gatePassId);
        }

        public bool DeleteGatePass(int gatePassId, int userId)
        {
            // The user id travels with the gate pass id; the repository's bool is returned
            // unchanged.
            return _SalesRepository.DeleteGatePass(gatePassId, userId);
        }

        public List<M_Color> GetColorsByVariant(int dealerId, int companyId, int userId, int branchId, int variantId)
        {
            // Five ints in dealerId, companyId, userId, branchId, variantId order, forwarded
            // positionally.
            return _SalesRepository.GetColorsByVariant(dealerId, companyId, userId, branchId, variantId);
        }

        #region Sold Chassis List
        public IList<SoldChassisModel> GetSoldChassisList(int pageNumber, int pageSize, string searchText)
        {
            // Paging and search text are forwarded with no defaults, and no total count is
            // returned alongside the list.
            return _SalesRepository.GetSoldChassisList(pageNumber, pageSize, searchText);
        }
        #endregion
        #region Feedback Service

        //Get Feedback Questions for the given model/material/vehicle group.
        public IList<FeedbackQuestionModel> GetFeedbackQuestions(int modelId, int variantId, int vehicleGroup, string chassisNo = null, string invoiceNo = null) 
        {
            // chassisNo and invoiceNo default to null, so a caller that omits them passes null to
            // the repository.
            return _SalesRepository.GetFeedbackQuestions(modelId, variantId, vehicleGroup, chassisNo, invoiceNo);
        }

        //Save the Feedback to the database
        public int SaveFeedback(List<FeedbackQuestionModel> feedbacks)
        {
            // The whole list is forwarded in one call and the repository's int is returned.
            return _SalesRepository.SaveFeedback(feedbacks);
        }
        //get DemoDetailForPDf
        public VehicleDemoModel GetVehicleDemoDetailForPdf(string demoNo, string enquiryNo)
        {
            // Both demoNo and enquiryNo are forwarded as given.
            return _SalesRepository.GetVehicleDemoDetailForPdf(demoNo, enquiryNo);
        }

        #endregion

        #region Employee Sales Report
        public (IList<EmployeeSalesTargetReport> List, int TotalItems) GetEmployeeSalesReport(RequestModel model)
        {
            // Same tuple pass-through pattern, for EmployeeSalesTargetReport rows.
            return _SalesRepository.GetEmployeeSalesReport(model);

        }

        public IList<EmployeeSalesTarget> GetEmployeeSalesReportDetailed(int saleTargetId, int yearId, int employeeId)
        {
            // Three ints in saleTargetId, yearId, employeeId order.
            return _SalesRepository.GetEmployeeSalesReportDetailed(saleTargetId, yearId, employeeId);

        }
        #endregion

        #region Vehicle Return Service

        public InvoiceSearchResult GetInvoiceSearchListForReturn(M_Lead_Request request, InvoiceSearchFilters filters, string role, int pageNo, int pageSize)
        {
            // Same paging and role arguments as GetInvoiceSearchList, routed to the
            // return-specific repository method.
            return _SalesRepository.GetInvoiceSearchListForReturn(request, filters, role, pageNo, pageSize);
        }

        public M_InvoiceDetailsForReturnView GetInvoiceDetailsForReturn(int? invoiceId, M_InvoiceRequest request)
        {
            // invoiceId is nullable and forwarded as given.
            return _SalesRepository.GetInvoiceDetailsForReturn(invoiceId, request);
        }

        public List<M_ReturnReason> GetReturnReasons(M_Lead_Request request)
        {
            // Takes M_Lead_Request and returns the reason list unchanged.
            return _SalesRepository.GetReturnReasons(request);
        }

        public M_VehicleReturnResult SaveVehicleReturn(M_VehicleReturnRequest request)
        {
            // The return request is forwarded whole and the result object comes straight back.
            return _SalesRepository.SaveVehicleReturn(request);
        }

        public M_ReturnDetailsForEmail GetReturnDetailsForEmail(int invoiceId, int dealerId, int companyId)
        {
            // Three ints in invoiceId, dealerId, companyId order.
            return _SalesRepository.GetReturnDetailsForEmail(invoiceId, dealerId, companyId);
        }

        public ReturnSearchResult GetReturnSearchList(M_Lead_Request request, InvoiceSearchFilters filters, string role, int pageNo, int pageSize)
        {
            // Reuses InvoiceSearchFilters but returns ReturnSearchResult.
            return _SalesRepository.GetReturnSearchList(request, filters, role, pageNo, pageSize);
        }

        public M_InvoiceDetailsForReturnView GetReturnDetails(string docNo, M_InvoiceRequest request)
        {
            // Looks up by document number string rather than by numeric id, and returns the same
            // view type as GetInvoiceDetailsForReturn.
            return _SalesRepository.GetReturnDetails(docNo, request);
        }

        public M_VehicleReturnCancelResult CancelVehicleReturn(M_VehicleReturnCancelRequest request)
        {
            // The cancel request is forwarded whole and the result is returned unchanged.
            return _SalesRepository.CancelVehicleReturn(request);
        }

        #endregion

        #region FollowUp Report Details
        public (IList<FollowUpReport> List, int TotalItems) GetFollowUpsReportDetailed(int enquiryId, int pageIndex = 1, int pageSize = 10, string followUpStatus = null)
        {
            // Paging defaults to 1 and 10 and followUpStatus to null, so
            // GetFollowUpsReportDetailed(42) forwards (42, 1, 10, null).
            return _SalesRepository.GetFollowUpsReportDetailed(enquiryId, pageIndex, pageSize, followUpStatus);
        }

        #endregion

        public (IList<WarrantyCouponReport> List, int TotalItems) GetWarrantyCouponReportList(RequestModel model)
        {
            // Same tuple pass-through pattern, for WarrantyCouponReport rows.
            return _SalesRepository.GetWarrantyCouponReportList(model);
        }

        #region VehicleInTransitReport
        public (IList<VehicleInTransitReport> List, int TotalItems) GetVehicleInTransitReportList(RequestModel model)
        {
            // Same tuple pass-through pattern, for VehicleInTransitReport rows.
            return _SalesRepository.GetVehicleInTransitReportList(model);
        }
        #endregion
        #region VehiclePDIReport
        public (IList<VehiclePDIReport> List, int TotalItems) GetVehiclePDIReportList(RequestModel model)
        {
            // Same tuple pass-through pattern, for VehiclePDIReport rows.
            return _SalesRepository.GetVehiclePDIReportList(model);
        }
        #endregion

        public IList<PDIType> GetPDITypes()
        {
            // Takes no arguments and returns the repository's list as is.
            return _SalesRepository.GetPDITypes();
        }

        #region Gate Pass Report

        /// <summary>
        /// Gets full detail of a gate pass for view.
        /// </summary>
        public GatePassDto GetGatePassFullDetail(int gatePassId, int companyId, int dealerId, int userId)
        {
            // Four ints in gatePassId, companyId, dealerId, userId order, forwarded positionally.
            return _SalesRepository.GetGatePassFullDetail(gatePassId, companyId, dealerId, userId);
        }

        /// <summary>
        /// Gets variant and style details for selected material.
        /// Returns null when no material is selected.
        /// </summary>
        /// <param name="materialId">Material ID</param>
        /// <param name="userId">User ID</param>
        /// <param name="dealerId">Dealer ID</param>
        /// <param name="companyId">Company ID</param>
        /// <returns>Variant detail DTO</returns>
        public VariantDetailDto GetVariantDetails(int materialId, int userId, int dealerId, int companyId)
        {
            // Zero and negative ids both count as no selection, so GetVariantDetails(0, ...) or
            // GetVariantDetails(-3, ...) returns null without touching the repository; callers
            // must handle null.
            if (materialId <= 0)
            {              
                return null;
            }

            return _SalesRepository.GetVariantDetails(materialId, userId, dealerId, companyId);
        }

       

        /// <summary>
        /// Gets chassis numbers based on sales order ID.
        /// </summary>
        public List<string> GetChassisNumbersBySalesOrder(int salesOrderId, int companyId, int dealerId, int branchId,int userId)
        {
            // The order here is salesOrderId, companyId, dealerId, branchId, userId, which differs
            // from the dealer-first order of other methods in this class.
            return _SalesRepository.GetChassisNumbersBySalesOrder(salesOrderId, companyId, dealerId,branchId, userId);
        }

        /// <summary>
        /// Gets variant color price from database.
        /// </summary>
        /// <param name="userId">User ID</param>
        /// <param name="dealerId">Dealer ID</param>
        /// <param name="companyId">Company ID</param>
        /// <param name="variantId">Variant/Material ID</param>
        /// <param name="colorId">Color ID</param>
        /// <returns>Price as decimal</returns>

        public decimal GetVariantColorPrice(int userId, int dealerId, int companyId, int variantId, int colorId)
        {
            // Returns the repository's decimal unchanged; no rounding or currency handling is
            // applied here.
            return _SalesRepository.GetVariantColorPrice(userId, dealerId, companyId, variantId, colorId);
        }
        #endregion

        public IList<ChassisDTO> GetChassisListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            // totalRecords is out, so the caller needs no initial value and the repository must
            // assign it before returning.
            return _SalesRepository.GetChassisListServerSide(criteria, out totalRecords);
        }
    }
}
