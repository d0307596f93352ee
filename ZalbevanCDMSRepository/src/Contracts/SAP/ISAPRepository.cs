/*
 * Declares the contract between this system's database and an external order and master-data
 * interface. Inbound batches arrive as typed arrays and are saved with one int result per call.
 * Outbound pushes follow a two-step pattern: a getter returns records and writes the ids it
 * gathered into a ref string. A saver then takes the response array together with an id string of
 * the same name. Several parameterless members run standalone database jobs and return only an
 * int.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.SAP;

namespace Zalbevan.CDMS.Repository.Contracts.SAP
{
    public interface ISAPRepository
    {
        int SaveTractorMaster(TractorMaster[] list);
        int SavePartAndPriceMaster(PartAndPriceMaster[] list);
        int SaveSalesOrder(SalesOrder[] list);
        int SaveDeliveryDetail(DeliveryDetail[] list);
        int SaveInvoice(Invoice[] list);
        int SaveFreeServiceCoupon(FreeServiceCoupon[] list);
        /// <summary>
        /// Unlike the other array savers, this one also takes an order id and an order number
        /// string alongside the records.
        /// </summary>
        int SavePartOrder(PartOrder[] list, int order_id, string sap_odr_no);
        /// <summary>
        /// Its po_ids argument matches the ref po_ids filled by GetPurchaseOrdersForSAPPush.
        /// SavePartOrder2Pf04 pairs the same way with the PF04 getter.
        /// </summary>
        int SavePartOrder2(SAP_SpareOrder_Response_Record[] list, string po_ids);
        int UpdatePartPrice();
        int SaveBackAndLapseOrder(BackAndLapseOrder[] list);
        int SaveCreditDebit(CreditDebit[] list);
        int SaveLedger(Ledger[] list);
        int SaveModelMaster(ModelMasterIO[] list);
        int SaveOpeningBalance(OpeningBalance[] list);
        int SavePartPlantMap(PartPlantMap[] list);
        int SavePriceMaster(PriceMasterIO[] list);
        int SaveTractorInvoiceMap(TractorInvoiceMapIO[] list);
        int SaveWarrantyCreditDebit(WarrantyCreditDebit[] list);
        int SaveWarrantyRejection(WarrantyRejection[] list);
        int SaveSparesLorryReceipt(SparesLorryReceipt[] list);
        int SaveMaterialMaster(MaterialMaster[] list);
        int SaveOrderTracking(OrderTracking[] list);
        ECAT_CDMS_DealerCart_Response SaveDealerCart(ECAT_CDMS_DealerCart_Request request);
        /// <summary>
        /// po_ids is ref, so the caller passes an assigned string and reads the gathered ids back
        /// after the call.
        /// </summary>
        List<SAP_SpareOrder_Push_Record> GetPurchaseOrdersForSAPPush(ref string po_ids);
        List<SAP_AWDD_Push_Record> GetAWDDForSAPPush(ref string v_ids);
        int SaveAWDDPushResponse(SAP_AWDD_Response_Record[] list, string v_ids);
        List<SAP_WarrantyClaim_Push_Record> GetWarrantyClaimsForSAPPush(ref string wc_ids);
        int SaveWarrantyClaimPushResponse(SAP_WarrantyClaim_Response_Record[] list, string wc_ids);
        List<SAP_WarrantyTaxInvoice_Push_Record> GetWarrantyTaxInvoicesForSAPPush(ref string wc_ids);
        int SaveWarrantyTaxInvoicePushResponse(SAP_WarrantyTaxInvoice_Response_Record[] list, string wc_ids);
        /// <summary>
        /// This takes a log id, a context label and the raw request and response strings, and
        /// returns an int.
        /// </summary>
        int SAPRequestLog(int log_id, string context, string request, string response);
        int SaveDealerMaster(DealerMaster[] list);
        int SaveWarrantyRejectionDownload(WarrantyRejectionDownload[] list);
        int SaveAwdDetails(FreeServiceCouponNew[] list);
        int SaveTractorOrderUpload(TractorOrderUpload[] list);
        List<SAP_WarrantyClaim_Push_Record> GetDepotWarrantyClaimsForSAPPush(ref string wc_ids);
        int SaveDepotWarrantyClaimPushResponse(SAP_WarrantyClaim_Response_Record[] list, string wc_ids);
        /// <summary>
        /// IsTesting is an int rather than a bool, so implementations decide which values count as
        /// testing.
        /// </summary>
        int GetComplaintForNotifications(int IsTesting);
        int InsertComplaintQueries(List<TractorQueriesInput> inp);
        int InsertDataFromCDMSToCallCenter();
        int SaveInstitutionalAck(Institutional_Ack[] list);
        int SaveGSTInwards(GSTInwards[] list);
        int SaveGSTOutward(GSTOutwards[] list);
        int SaveFreeCouponCreditNote(CreditNote[] list);
        /// <summary>
        /// UpdateLR, GetUnapproveclaims and the other parameterless members below take no arguments
        /// and return only an int.
        /// </summary>
        int UpdateLR();
        int GetUnapproveclaims();
        int SaveTRFMaster(TRFMaster[] list);
        int UpdatePartPricePF04();
        int GetUnapproveLRclaims();
        List<SAP_SpareOrder_Push_Record> GetPF04PurchaseOrdersForSAPPush(ref string po_ids);
        List<SAP_AWDD_Push_Record> GetAWDDPF04ForSAPPush(ref string v_ids);
        int SavePartOrder2Pf04(SAP_SpareOrder_Response_Record[] list, string po_ids);
        List<SAP_WarrantyTaxInvoice_Push_Record> PF04GetWarrantyTaxInvoicesForSAPPush(ref string wc_ids);
        int SaveWCPProcess(WarrantyProcess[] list);
        int SaveCustLine(CustLine[] list);
        /// <summary>
        /// This returns a string array instead of the int count the other array savers give.
        /// </summary>
        string[] SaveDealerAccountStatement(DealerAccountStatement[] list);
        int SaveBase64Files(Base64_Files[] base64_Files);
        /// <summary>
        /// This returns a single string, unlike the int results of most savers.
        /// </summary>
        string SaveWTY(WTY[] wty);
        int SaveSCR(PriceProcessingInterface[] priceProcessingInterface);
        string SendSMStoDueServiceCustomer();
        int GetUnapproveclaimsPriceList();
    }
}
