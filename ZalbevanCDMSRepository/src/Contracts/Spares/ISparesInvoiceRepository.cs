/*
 * Declares the spares invoicing contract. It covers saving, listing, editing and deleting
 * invoices, pick lists of customers, dealers and jobcards, jobcard parts, and sale returns with
 * their edits. Invoice saves take flat string fields and return generated values through ref.
 * Return saves take a SpareInvoice model. Two server-side lists use CommonSearchCriteria and
 * report totals through out totalRecords.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.Spares
{
    public interface ISparesInvoiceRepository
    {
        /// <summary>
        /// Almost every field is a string, including the state, district, tehsil and village ids
        /// and the edit ids. Line items arrive as separate ...Group strings. InvNo and Parts are
        /// ref, so the caller must initialise them, and the call can hand values back in them.
        /// </summary>
        int SaveSparesInvoice(string RdInvoiceType, string RdInvoiceCtg, string InvoiceCtg, string InvoiceType, string InvoiceDate, string CustomerName, string FatherName, string Address1, string StateId, string DistrictId, string TehsilId, string VillageId, string PinNo, string MobileNo, string CustType, string CustLoyaltyType, string TotalItems, string TotalQnty, string TotalAmnt, string OthChargeGroup, string OthChargeAmountGroup, string OthChargeTypeGroup, string OthChargeValueGroup, string PartNoGroup, string QntyGroup, string MRPGroup, string SellingPriceGroup, string TaxGroup, string DiscValGroup, string DiscTypeGroup, string DiscGroup, string NetAmntGroup, string BinLocationGroup, string BinNumberGroup, string EditCustId, string EditInvId, string SelDealerId, string SelJobcardId, int Dealerid, int CompanyId, int UserId, ref string InvNo, ref string Parts);
        IList<M_Save_Spare_Customer_Request> InvoiceCustomersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<BaseData> GetCustomerTypeList(int dealerId, int companyId, int userId);
        IList<BaseData> GetDealerLoyaltyList(int dealerId, int companyId, int userId);
        IList<SpareInvoice> GetSparesInvoiceList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// InvoiceId is a string here and in EditSparesInvoice. EditReturnSparesInvoice takes
        /// RetInvId as an int.
        /// </summary>
        int SparesInvoiceDelete(string InvoiceId, int dealerId, int companyId, int userId);
        SpareInvoice EditSparesInvoice(string InvoiceId, int dealerId, int companyId, int userId);
        IList<Dealer> InvoiceDealersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// jctype comes before filter, so positional string arguments must keep that order.
        /// </summary>
        IList<M_Spare_Jobcard> JobCardCustomersList(int pageIndex, int pageSize, string jctype, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        SpareInvoice JobCardPartsDet(int JobCardId, int dealerId, int companyId, int userId);
        IList<SpareReturns> GetSparesReturnsList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount);
        IList<ReferenceList> GetSparesReturnTypesList(string refcode, string reflistcode, int dealerId, int companyId);
        /// <summary>
        /// SaleReturnCode sits between filter and the scope ids. Both neighbouring arguments are
        /// strings.
        /// </summary>
        IList<SpareInvoice> GetReturnSparesInvoiceList(int pageIndex, int pageSize, string filter, string SaleReturnCode, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Takes the return as a model plus separate dealer, company and user ids, unlike the
        /// flat-string SaveSparesInvoice.
        /// </summary>
        int SaveSaleReturn(SpareInvoice model, int dealerId, int companyId, int userId);
        SpareInvoice EditReturnSparesInvoice(int RetInvId, int dealerId, int companyId, int userId);
        IList<SpareReturns> GetSparesReturnsListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<SpareInvoice> GetSparesInvoiceListServerSide(CommonSearchCriteria criteria, out int totalRecords);
    }
}
