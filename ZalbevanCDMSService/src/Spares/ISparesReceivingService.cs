/*
 * Declares the contract for receiving spare parts: document and invoice type lookups, reading
 * in-transit data for an invoice, computing a line tax amount, saving a receipt, and listing
 * receipts, in-transit items and part charges. Paged lists report their count through an out
 * recordsCount, while the ServerSide list takes one CommonSearchCriteria.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Spares;

using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using System.Collections.Generic;
using System.Security.Policy;

namespace Zalbevan.CDMS.Service.Spares
{
    public interface ISparesReceivingService
    {
        IList<ReferenceList> GetDocumentTypesList(string refcode, string reflistcode, int dealerId, int companyId);
        IList<InvoiceType> GetInvoiceTypeList(int dealerId, int companyId, int usrid);
        SparesReceive GetIntransitdata(int InvoiceId, int dealerId, int companyId,int usrid);
        SparesReceive GetIntransitdataDealer(int InvoiceId, int dealerId, int companyId, int usrid);

        /// <summary>
        /// The line net amount and previous tax amount arrive as strings while the tax comes back
        /// as a decimal, so parsing them is left to the implementation.
        /// </summary>
        decimal GetTaxAmountValue(int TaxId, string LineNetAmnt, string PrevtaxAmnt, int dealerId, int companyId, int usrid);

        /// <summary>
        /// Line items come as one string per column, with the quantity columns InvQtyGroup,
        /// AccQtyGroup, DmgQtyGroup, SrtQtyGroup and ExcQtyGroup each in its own group. ReceiveFrom
        /// comes last, after the dealer and user ids.
        /// </summary>
        int SaveSparesReceiveOrder(string DocumentType, int VendorId, string GRNDate, string InvoiceType, string InvoiceNo, string StateType, string InvAmnt, string TaxAmnt,
            string MiscAmnt, string TotalItems, string TotalQnty, string GrandTotal,string OthChargeGroup, string OthChargeAmountGroup,
            string OthChargeTypeGroup, string OthChargeValueGroup, string PartNoGroup, string FOCGroup,  string InvQtyGroup, string AccQtyGroup, string DmgQtyGroup, string SrtQtyGroup, string ExcQtyGroup, string NDPGroup, 
            string DiscGroup, string HChrgGroup, string TaxGroup, string TotalGroup, string InvoiceDate, 
            int DlrBranchId, int Dealerid, int CompanyId, int UserId, string ReceiveFrom);

        IList<SparesInTransit> GetPurchaseInTransitList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId,string ReceiveFrom, int ToDealerid, out int recordsCount);
        IList<SpareReceivingList> GetSpareReceivingList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId,string invoiceId, out int recordsCount);
        IList<PartCharges> GetPartChargesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        OrderReceiving GetOrderReceivingById(int Id, int dealerId, int companyId, int userId);

        IList<SpareReceivingList> GetSpareReceivingListServerSide(CommonSearchCriteria criteria, out int total);
    }
}
