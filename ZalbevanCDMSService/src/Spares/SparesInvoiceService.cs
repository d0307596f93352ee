/*
 * Exposes spares sales invoice, customer, job card, dealer and sale return operations as a thin
 * layer over one injected ISparesInvoiceRepository. Each method forwards its parameters, in the
 * same order, to the repository method of the same name and returns that result unchanged. Out
 * record counts and ref values come back exactly as the repository sets them. No state other than
 * the repository reference is kept, and calls need no set order. Most members are explicit
 * implementations of ISparesInvoiceService and can only be called through that interface.
 */
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System.Collections.Generic;
using System.Transactions;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
namespace Zalbevan.CDMS.Service.Spares
{
    public class SparesInvoiceService : ISparesInvoiceService
    {
        /// <summary>
        /// Set once in the constructor and used by every method. It is not null-checked, so a
        /// missing repository fails only when a method is first called.
        /// </summary>
        private ISparesInvoiceRepository _sparesinvoicerepository;

        public SparesInvoiceService(ISparesInvoiceRepository sparesinvoicerepository)
        {
            _sparesinvoicerepository = sparesinvoicerepository;
        }

        /// <summary>
        /// Every invoice value arrives as a string, including ids, totals, dates and the Group
        /// arguments. The service does no parsing or checking, so malformed values reach the
        /// repository as given. InvNo and Parts are ref and return whatever the repository writes
        /// into them.
        /// </summary>
        int ISparesInvoiceService.SaveSparesInvoice(string RdInvoiceType, string RdInvoiceCtg, string InvoiceCtg, string InvoiceType, string InvoiceDate, string CustomerName, string FatherName, string Address1, string StateId, string DistrictId, string TehsilId, string VillageId, string PinNo, string MobileNo, string CustType, string CustLoyaltyType, string TotalItems, string TotalQnty, string TotalAmnt, string OthChargeGroup, string OthChargeAmountGroup, string OthChargeTypeGroup, string OthChargeValueGroup, string PartNoGroup, string QntyGroup, string MRPGroup, string SellingPriceGroup, string TaxGroup, string DiscValGroup, string DiscTypeGroup, string DiscGroup, string NetAmntGroup, string BinLocationGroup, string BinNumberGroup, string EditCustId, string EditInvId, string SelDealerId, string SelJobcardId,  int Dealerid, int CompanyId, int UserId, ref string InvNo, ref string Parts)
        {
            // The argument order must match the repository signature exactly. Because nearly all
            // parameters are strings, swapping two of them still compiles and silently sends data
            // to the wrong field.
            return _sparesinvoicerepository.SaveSparesInvoice(RdInvoiceType, RdInvoiceCtg, InvoiceCtg, InvoiceType, InvoiceDate, CustomerName, FatherName, Address1, StateId, DistrictId, TehsilId, VillageId, PinNo, MobileNo, CustType, CustLoyaltyType, TotalItems, TotalQnty, TotalAmnt, OthChargeGroup, OthChargeAmountGroup, OthChargeTypeGroup, OthChargeValueGroup, PartNoGroup, QntyGroup, MRPGroup, SellingPriceGroup, TaxGroup, DiscValGroup, DiscTypeGroup, DiscGroup, NetAmntGroup, BinLocationGroup, BinNumberGroup, EditCustId, EditInvId, SelDealerId, SelJobcardId, Dealerid, CompanyId, UserId, ref InvNo, ref Parts);
        }
        IList<M_Save_Spare_Customer_Request> ISparesInvoiceService.InvoiceCustomersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesinvoicerepository.InvoiceCustomersList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        IList<BaseData> ISparesInvoiceService.GetCustomerTypeList(int dealerId, int companyId, int userId)
        {
            return _sparesinvoicerepository.GetCustomerTypeList(dealerId, companyId, userId);
        }
        IList<BaseData> ISparesInvoiceService.GetDealerLoyaltyList(int dealerId, int companyId, int userId)
        {
            return _sparesinvoicerepository.GetDealerLoyaltyList(dealerId, companyId, userId);
        }
        IList<SpareInvoice> ISparesInvoiceService.GetSparesInvoiceList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesinvoicerepository.GetSparesInvoiceList(pageIndex, pageSize, filter, fromdate, todate, dealerId, companyId, userId, out recordsCount);
        }
        /// <summary>
        /// The invoice id is a string here and in EditSparesInvoice, whereas
        /// EditReturnSparesInvoice takes an int id.
        /// </summary>
        int ISparesInvoiceService.SparesInvoiceDelete(string InvoiceId, int dealerId, int companyId, int userId)
        {
            return _sparesinvoicerepository.SparesInvoiceDelete(InvoiceId, dealerId, companyId, userId);
        }
        SpareInvoice ISparesInvoiceService.EditSparesInvoice(string InvoiceId, int dealerId, int companyId, int userId)
        {
            return _sparesinvoicerepository.EditSparesInvoice(InvoiceId, dealerId, companyId, userId);
        }
        /// <summary>
        /// jctype is forwarded untouched alongside filter; the service gives it no meaning of its
        /// own.
        /// </summary>
        IList<M_Spare_Jobcard> ISparesInvoiceService.JobCardCustomersList(int pageIndex, int pageSize, string jctype, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesinvoicerepository.JobCardCustomersList(pageIndex, pageSize, jctype, filter, dealerId, companyId, userId, out recordsCount);
        }
        IList<Dealer> ISparesInvoiceService.InvoiceDealersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesinvoicerepository.InvoiceDealersList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        SpareInvoice ISparesInvoiceService.JobCardPartsDet(int JobCardId, int dealerId, int companyId, int userId)
        {
            return _sparesinvoicerepository.JobCardPartsDet(JobCardId, dealerId, companyId, userId);
        }
        IList<SpareReturns> ISparesInvoiceService.GetSparesReturnsList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesinvoicerepository.GetSparesReturnsList(pageIndex, pageSize, filter, fromdate, todate, dealerId, companyId, userId, out recordsCount);
        }
        /// <summary>
        /// Looks up ReferenceList entries using refcode and reflistcode scoped to dealer and
        /// company, with no paging or count.
        /// </summary>
        IList<ReferenceList> ISparesInvoiceService.GetSparesReturnTypesList(string refcode, string reflistcode, int dealerId, int companyId)
        {
            return _sparesinvoicerepository.GetSparesReturnTypesList(refcode, reflistcode, dealerId, companyId);
        }
        /// <summary>
        /// SaleReturnCode is passed through with the usual paging arguments; recordsCount is filled
        /// by the repository.
        /// </summary>
        IList<SpareInvoice> ISparesInvoiceService.GetReturnSparesInvoiceList(int pageIndex, int pageSize, string filter, string SaleReturnCode, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesinvoicerepository.GetReturnSparesInvoiceList(pageIndex, pageSize, filter, SaleReturnCode, dealerId, companyId, userId, out recordsCount);
        }
        /// <summary>
        /// Unlike SaveSparesInvoice, a sale return is saved from a single SpareInvoice model rather
        /// than separate string fields.
        /// </summary>
        int ISparesInvoiceService.SaveSaleReturn(SpareInvoice model, int dealerId, int companyId, int userId)
        {
            return _sparesinvoicerepository.SaveSaleReturn(model, dealerId, companyId, userId);
        }
        SpareInvoice ISparesInvoiceService.EditReturnSparesInvoice(int RetInvId, int dealerId, int companyId, int userId)
        {
            return _sparesinvoicerepository.EditReturnSparesInvoice(RetInvId, dealerId, companyId, userId);
        }
        /// <summary>
        /// Public, criteria-based paging: totalRecords is the out total the repository reports for
        /// the criteria.
        /// </summary>
        public IList<SpareReturns> GetSparesReturnsListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _sparesinvoicerepository.GetSparesReturnsListServerSide(criteria, out totalRecords);
        }

        /// <summary>
        /// Same criteria-and-total pattern as the returns list above, applied to invoices.
        /// </summary>
        public IList<SpareInvoice> GetSparesInvoiceListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _sparesinvoicerepository.GetSparesInvoiceListServerSide(criteria, out totalRecords);
        }
    }
}
