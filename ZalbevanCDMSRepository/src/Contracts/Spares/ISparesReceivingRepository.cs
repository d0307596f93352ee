/*
 * Declares the contract for receiving spares into stock: document types, in-transit invoices,
 * invoice types, the flat-string receive save, tax amounts, in-transit and receiving lists, part
 * charges and order receiving by id. Its first ten members match IFMSparesReceivingRepository in
 * this document. The last member adds a server-side receiving list driven by CommonSearchCriteria
 * with its total returned through an out argument.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.Spares
{
    public interface ISparesReceivingRepository
    {
        /// <summary>
        /// ReferenceList is written with a partial namespace, while the FM contract uses the
        /// imported name. Both refer to the same type.
        /// </summary>
        IList<BusinessModel.Master.ReferenceList> GetDocumentTypesList(string refcode, string reflistcode, int dealerId, int companyId);
        SparesReceive GetIntransitdata(int Invoiceid, int dealerId, int companyId, int userid);
        SparesReceive GetIntransitdataDealer(int Invoiceid, int dealerId, int companyId, int userid);
        IList<InvoiceType> GetInvoiceTypeList(int Dealerid, int CompanyId, int UserId);
        /// <summary>
        /// Header values, amounts and dates are strings, and line data arrives as separate ...Group
        /// strings, one per field. Argument order among the string parameters is not checked by
        /// type.
        /// </summary>
        int SaveSparesReceiveOrder(string DocumentType, int VendorId, string GRNDate, string InvoiceType, string InvoiceNo, string StateType, string InvAmnt, string TaxAmnt, string MiscAmnt, string TotalItems, string TotalQnty, string GrandTotal, string OthChargeGroup, string OthChargeAmountGroup, string OthChargeTypeGroup, string OthChargeValueGroup, string PartNoGroup, string FOCGroup, string InvQtyGroup, string AccQtyGroup, string DmgQtyGroup, string SrtQtyGroup, string ExcQtyGroup, string NDPGroup, string DiscGroup, string HChrgGroup, string TaxGroup, string TotalGroup, string InvoiceDate, int DlrBranchId, int Dealerid, int CompanyId, int UserId, string ReceiveFrom);
        /// <summary>
        /// Decimal is the same type as decimal, so this signature matches the FM contract's.
        /// </summary>
        Decimal GetTaxAmountValue(int TaxId, string LineNetAmnt, string PrevtaxAmnt, int dealerId, int companyId, int userid);
        /// <summary>
        /// ReceiveFrom and ToDealerid sit after userId and before the out count.
        /// </summary>
        IList<SparesInTransit> GetPurchaseInTransitList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, string ReceiveFrom, int ToDealerid, out int recordsCount);
        IList<SpareReceivingList> GetSpareReceivingList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, string invoiceId, out int recordsCount);
        IList<PartCharges> GetPartChargesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        OrderReceiving GetOrderReceivingById(int Id, int dealerId, int companyId, int userId);
        /// <summary>
        /// Paging and filters come from one criteria object, and the row total is returned through
        /// out total.
        /// </summary>
        IList<SpareReceivingList> GetSpareReceivingListServerSide(Zalbevan.CDMS.BusinessModel.SearchCriteria.CommonSearchCriteria commonSearchCriteria, out int total);
    }
}
