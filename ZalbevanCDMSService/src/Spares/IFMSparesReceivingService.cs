/*
 * Declares the FM spares receiving contract: document and invoice type lookups, in-transit data
 * for an invoice for both the company and a dealer, a tax amount lookup and saving a received
 * order. It also declares paged lists of in-transit purchases, spare receivings and part charges.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Spares
{
    public interface IFMSparesReceivingService
    {
        IList<ReferenceList> GetDocumentTypesList(string refcode, string reflistcode, int dealerId, int companyId);
        IList<InvoiceType> GetInvoiceTypeList(int dealerId, int companyId, int usrid);
        SparesReceive GetIntransitdata(int InvoiceId,int dealerId, int companyId, int usrid);
        SparesReceive GetIntransitdataDealer(int InvoiceId, int dealerId, int companyId, int usrid);
        /// <summary>
        /// The line net and previous tax amounts come in as strings, while the result is a decimal.
        /// </summary>
        decimal GetTaxAmountValue(int TaxId, string LineNetAmnt, string PrevtaxAmnt, int dealerId, int companyId, int usrid);
        /// <summary>
        /// Line items are not passed as objects. Each per-line field, such as PartNoGroup,
        /// InvQtyGroup or TaxGroup, arrives as its own string, and amounts and dates are strings
        /// too. DlrBranchId, Dealerid, CompanyId and UserId are ints placed near the end, before
        /// ReceiveFrom.
        /// </summary>
        int SaveSparesReceiveOrder(string DocumentType, int VendorId, string GRNDate, string InvoiceType, string InvoiceNo, string StateType,
           string InvAmnt, string TaxAmnt, string MiscAmnt, string TotalItems, string TotalQnty, string GrandTotal, string OthChargeGroup,
            string OthChargeAmountGroup, string OthChargeTypeGroup, string OthChargeValueGroup, string PartNoGroup, string FOCGroup, string InvQtyGroup, string AccQtyGroup, string DmgQtyGroup, string SrtQtyGroup, string ExcQtyGroup, 
            string NDPGroup, string DiscGroup, string HChrgGroup, string TaxGroup, string TotalGroup, string InvoiceDate, int DlrBranchId,  int Dealerid, int CompanyId, int UserId, string ReceiveFrom);

        /// <summary>
        /// ReceiveFrom and ToDealerid come after the usual dealer, company and user ids, and the
        /// out recordsCount closes the parameter list.
        /// </summary>
        IList<SparesInTransit> GetPurchaseInTransitList(int pageIndex, int pageSize
            , string filter, int dealerId, int companyId, int userId, string ReceiveFrom, int ToDealerid, out int recordsCount);

        /// <summary>
        /// invoiceId is a string here, although GetIntransitdata takes InvoiceId as an int.
        /// </summary>
        IList<SpareReceivingList> GetSpareReceivingList(string fromDate, string toDate, int pageIndex, int pageSize
            , int filter, int dealerId, int companyId, int userId, string invoiceId, out int recordsCount);
        IList<PartCharges> GetPartChargesList(int pageIndex, int pageSize, string filter
            , int dealerId, int companyId, int userId, out int recordsCount);

        OrderReceiving GetOrderReceivingById(int Id, int dealerId, int companyId, int userId);
    }
}
