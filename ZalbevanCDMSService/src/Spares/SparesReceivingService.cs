/*
 * Routes spares receiving work to the ISparesReceivingRepository given to the constructor and
 * returns each result unchanged: document and invoice types, in-transit invoice data,
 * receive-order saves, tax amount lookups and receiving lists. Most members are explicit interface
 * implementations, so they can be reached only through an ISparesReceivingService reference.
 * GetPartChargesList and GetSpareReceivingListServerSide are public and can also be called on the
 * class itself. The repository field is the sole state and is set once at construction.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System.Collections.Generic;


namespace Zalbevan.CDMS.Service.Spares
{
    public class SparesReceivingService : ISparesReceivingService
    {
        #region Constructor

        /// <summary>
        /// Set only by the constructor, with no null check, so a missing repository surfaces on the
        /// first call.
        /// </summary>
        private ISparesReceivingRepository _sparesreceivingrepository;

        public SparesReceivingService(ISparesReceivingRepository sparesreceivingrepository)
        {
            _sparesreceivingrepository = sparesreceivingrepository;
        }
        #endregion
        /// <summary>
        /// Both reference codes are forwarded as given; which list they select is decided in the
        /// repository.
        /// </summary>
        IList<ReferenceList> ISparesReceivingService.GetDocumentTypesList(string refcode, string reflistcode, int dealerId, int companyId)
        {
            return _sparesreceivingrepository.GetDocumentTypesList(refcode, reflistcode, dealerId, companyId);
        }

        /// <summary>
        /// Takes the same arguments as GetIntransitdataDealer; the two differ only in which
        /// repository method receives them.
        /// </summary>
        SparesReceive ISparesReceivingService.GetIntransitdata(int InvoiceId, int dealerId, int companyId, int userid)
        {
            return _sparesreceivingrepository.GetIntransitdata(InvoiceId, dealerId, companyId, userid);
        }

        SparesReceive ISparesReceivingService.GetIntransitdataDealer(int InvoiceId, int dealerId, int companyId, int userid)
        {
            return _sparesreceivingrepository.GetIntransitdataDealer(InvoiceId, dealerId, companyId, userid);
        }

        /// <summary>
        /// Almost every argument is a string, including amounts, quantities and the Group values,
        /// and none is parsed here. Arguments go by position, so the order must match the
        /// repository signature exactly. Because many neighbouring parameters share the string
        /// type, a swapped pair would still compile and store values in the wrong fields.
        /// </summary>
        int ISparesReceivingService.SaveSparesReceiveOrder(string DocumentType, int VendorId, string GRNDate, string InvoiceType, string InvoiceNo, string StateType, string InvAmnt, string TaxAmnt, string MiscAmnt, string TotalItems, string TotalQnty, string GrandTotal, string OthChargeGroup, string OthChargeAmountGroup, string OthChargeTypeGroup, string OthChargeValueGroup, string PartNoGroup, string FOCGroup, string InvQtyGroup, string AccQtyGroup, string DmgQtyGroup, string SrtQtyGroup, string ExcQtyGroup, string NDPGroup, string DiscGroup, string HChrgGroup, string TaxGroup, string TotalGroup, string InvoiceDate, int DlrBranchId, int Dealerid, int CompanyId, int UserId, string ReceiveFrom)
        {
            return _sparesreceivingrepository.SaveSparesReceiveOrder(DocumentType, VendorId, GRNDate, InvoiceType, InvoiceNo, StateType, InvAmnt, TaxAmnt, MiscAmnt, TotalItems, TotalQnty, GrandTotal, OthChargeGroup, OthChargeAmountGroup, OthChargeTypeGroup, OthChargeValueGroup, PartNoGroup, FOCGroup, InvQtyGroup, AccQtyGroup, DmgQtyGroup, SrtQtyGroup, ExcQtyGroup, NDPGroup, DiscGroup, HChrgGroup, TaxGroup, TotalGroup, InvoiceDate, DlrBranchId, Dealerid, CompanyId, UserId, ReceiveFrom);
        }
        IList<InvoiceType> ISparesReceivingService.GetInvoiceTypeList(int dealerId, int companyId, int usrid)
        {
            return _sparesreceivingrepository.GetInvoiceTypeList(dealerId, companyId, usrid);
        }
        /// <summary>
        /// Both amounts travel as strings and reach the repository unconverted; only the decimal
        /// result is typed.
        /// </summary>
        decimal ISparesReceivingService.GetTaxAmountValue(int TaxId, string LineNetAmnt, string PrevtaxAmnt, int dealerId, int companyId, int userid)
        {
            return _sparesreceivingrepository.GetTaxAmountValue(TaxId, LineNetAmnt, PrevtaxAmnt, dealerId, companyId, userid);
        }
        /// <summary>
        /// ReceiveFrom and ToDealerid narrow the list further than dealerId alone and are passed
        /// just before the out count.
        /// </summary>
        IList<SparesInTransit> ISparesReceivingService.GetPurchaseInTransitList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, string ReceiveFrom, int ToDealerid, out int recordsCount)
        {
            return _sparesreceivingrepository.GetPurchaseInTransitList(pageIndex, pageSize, filter, dealerId, companyId, userId, ReceiveFrom, ToDealerid, out recordsCount);
        }

        /// <summary>
        /// Unlike the other lists, filter is an int here while invoiceId is a string, so callers
        /// must keep those types apart.
        /// </summary>
        IList<SpareReceivingList> ISparesReceivingService.GetSpareReceivingList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, string invoiceId, out int recordsCount)
        {
            return _sparesreceivingrepository.GetSpareReceivingList(fromDate, toDate, pageIndex, pageSize, filter, dealerId, companyId, userId, invoiceId, out recordsCount);
        }
        /// <summary>
        /// Public rather than explicit, so it is callable without casting to the interface.
        /// </summary>
        public IList<PartCharges> GetPartChargesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesreceivingrepository.GetPartChargesList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        OrderReceiving ISparesReceivingService.GetOrderReceivingById(int Id, int dealerId, int companyId, int userId)
        {
            return _sparesreceivingrepository.GetOrderReceivingById(Id, dealerId, companyId, userId);
        }


        /// <summary>
        /// The criteria-object form of the receiving list; total is filled by the repository
        /// through out.
        /// </summary>
        public IList<SpareReceivingList> GetSpareReceivingListServerSide(
            CommonSearchCriteria criteria, out int total)
        {
            return _sparesreceivingrepository.GetSpareReceivingListServerSide(criteria, out total);
        }
    }
}
