/*
 * Serves spare-parts receiving: document and invoice type lookups, in-transit invoice data, charge
 * and receiving lists, a tax amount lookup and saving a received order. Every method passes its
 * arguments unchanged to the repository injected through the constructor and returns that
 * repository's result, so any validation or parsing happens there, not here. The readonly
 * repository field, set once in the constructor, is the only state.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Spares
{
    public class FMSparesReceivingService : IFMSparesReceivingService
    {
        private readonly IFMSparesReceivingRepository _fmSparesReceivingRepository;
        public FMSparesReceivingService(IFMSparesReceivingRepository fmSparesReceivingRepository)
        {
            _fmSparesReceivingRepository = fmSparesReceivingRepository;
        }
        public IList<ReferenceList> GetDocumentTypesList(string refcode, string reflistcode, int dealerId, int companyId)
        {
            return _fmSparesReceivingRepository.GetDocumentTypesList(refcode, reflistcode, dealerId, companyId);
        }

        /// <summary>
        /// GetIntransitdata and GetIntransitdataDealer take the same arguments but call different
        /// repository methods. Choosing one over the other changes which repository call runs, not
        /// the inputs.
        /// </summary>
        public SparesReceive GetIntransitdata(int InvoiceId, int dealerId, int companyId, int userid)
        {
            return _fmSparesReceivingRepository.GetIntransitdata(InvoiceId, dealerId, companyId, userid);
        }
        public SparesReceive GetIntransitdataDealer(int InvoiceId, int dealerId, int companyId, int userid)
        {
            return _fmSparesReceivingRepository.GetIntransitdataDealer(InvoiceId, dealerId, companyId,userid);
        }
        public IList<InvoiceType> GetInvoiceTypeList(int dealerId, int companyId, int usrid)
        {
            return _fmSparesReceivingRepository.GetInvoiceTypeList(dealerId, companyId, usrid);
        }


        public OrderReceiving GetOrderReceivingById(int Id, int dealerId, int companyId, int userId)
        {
            return _fmSparesReceivingRepository.GetOrderReceivingById(Id, dealerId, companyId, userId);
        }
        /// <summary>
        /// recordsCount is an out parameter filled by the repository, giving the caller a count
        /// beside the returned list.
        /// </summary>
        public IList<PartCharges> GetPartChargesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _fmSparesReceivingRepository.GetPartChargesList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        /// <summary>
        /// ReceiveFrom and ToDealerid follow the dealer, company and user identifiers and precede
        /// the out count. Their order must match the repository signature.
        /// </summary>
        public IList<SparesInTransit> GetPurchaseInTransitList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId,string ReceiveFrom,int ToDealerid, out int recordsCount)
        {
            return _fmSparesReceivingRepository.GetPurchaseInTransitList(pageIndex, pageSize, filter, dealerId, companyId, userId,ReceiveFrom,ToDealerid, out recordsCount);
        }
        public IList<SpareReceivingList> GetSpareReceivingList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, string invoiceId, out int recordsCount)
        {
            return _fmSparesReceivingRepository.GetSpareReceivingList(fromDate, toDate, pageIndex, pageSize, filter, dealerId, companyId, userId,invoiceId, out recordsCount);
        }
        /// <summary>
        /// The amounts arrive as strings and are handed on unparsed, so a non-numeric LineNetAmnt
        /// or PrevtaxAmnt is dealt with, if at all, by the repository.
        /// </summary>
        public decimal GetTaxAmountValue(int TaxId, string LineNetAmnt, string PrevtaxAmnt, int dealerId, int companyId, int userId)
        {
            return _fmSparesReceivingRepository.GetTaxAmountValue(TaxId, LineNetAmnt, PrevtaxAmnt, dealerId, companyId, userId);
        }
        /// <summary>
        /// The Group strings are forwarded verbatim, one string per field, with no splitting or
        /// checking here. Because almost every parameter is a string, swapping two positions in
        /// this call or in the repository signature still compiles. Any change to the parameter
        /// list must therefore be matched position for position on both sides.
        /// </summary>
        public int SaveSparesReceiveOrder(string DocumentType, int VendorId, string GRNDate, string InvoiceType,
            string InvoiceNo, string StateType, string InvAmnt, string TaxAmnt, string MiscAmnt, string TotalItems,
            string TotalQnty, string GrandTotal, string OthChargeGroup, string OthChargeAmountGroup, string OthChargeTypeGroup,
            string OthChargeValueGroup, string PartNoGroup, string FOCGroup, string InvQtyGroup, string AccQtyGroup, string DmgQtyGroup,
            string SrtQtyGroup, string ExcQtyGroup, string NDPGroup, string DiscGroup, string HChrgGroup, string TaxGroup, string TotalGroup,
            string InvoiceDate, int DlrBranchId, int Dealerid, int CompanyId, int UserId,string ReceiveFrom)
        {
            return _fmSparesReceivingRepository.SaveSparesReceiveOrder(DocumentType,VendorId,GRNDate,InvoiceType,
            InvoiceNo,StateType,InvAmnt,TaxAmnt,MiscAmnt,TotalItems,
            TotalQnty,GrandTotal,OthChargeGroup,OthChargeAmountGroup,OthChargeTypeGroup,
            OthChargeValueGroup,PartNoGroup,FOCGroup,InvQtyGroup,AccQtyGroup,DmgQtyGroup,
            SrtQtyGroup,ExcQtyGroup, NDPGroup,DiscGroup,HChrgGroup,TaxGroup,TotalGroup,
            InvoiceDate,  DlrBranchId,  Dealerid,  CompanyId,  UserId, ReceiveFrom);
        }
    }
}
