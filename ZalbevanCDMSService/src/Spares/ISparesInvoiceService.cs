/*
 * Declares the spare-part invoicing contract: saving, listing, editing and deleting invoices,
 * looking up customers, dealers, jobcards and jobcard parts for billing, and handling sale
 * returns. Paged lists report their count through an out recordsCount, while the two ServerSide
 * lists take a CommonSearchCriteria instead. Invoices are identified by a string id for delete and
 * edit, but a return invoice is fetched by an int id.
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
    public interface ISparesInvoiceService
    {
        /// <summary>
        /// Every invoice field, including dates, counts and amounts, arrives as a string. Each
        /// line-item column (part numbers, quantities, MRP, selling price, tax, discounts, net
        /// amount, bins, other charges) is its own ...Group string rather than a list of line
        /// objects. InvNo and Parts are ref so an invoice number and a parts string can be passed
        /// back beside the int result.
        /// </summary>
        int SaveSparesInvoice(string RdInvoiceType, string RdInvoiceCtg, string InvoiceCtg, string InvoiceType, string InvoiceDate, string CustomerName,
            string FatherName, string Address1, string StateId, string DistrictId, string TehsilId, string VillageId,
            string PinNo, string MobileNo, string CustType, string CustLoyaltyType,string TotalItems, string TotalQnty, string TotalAmnt, 
            string OthChargeGroup, string OthChargeAmountGroup,string OthChargeTypeGroup,string OthChargeValueGroup,
            string PartNoGroup, string QntyGroup,string MRPGroup, string SellingPriceGroup,string TaxGroup, string DiscValGroup, 
            string DiscTypeGroup,string DiscGroup, string NetAmntGroup, string BinLocationGroup, string BinNumberGroup, string EditCustId, 
            string EditInvId,string SelDealerId, string SelJobcardId, int DealerId, int CompanyId, int UserId,ref string InvNo,ref string Parts);
        IList<M_Save_Spare_Customer_Request> InvoiceCustomersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<BaseData> GetCustomerTypeList(int dealerId, int companyId, int userId);
        IList<BaseData> GetDealerLoyaltyList(int dealerId, int companyId, int userId);
        IList<SpareInvoice> GetSparesInvoiceList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount);
        int SparesInvoiceDelete(string InvoiceId, int dealerId, int companyId, int userId);
        SpareInvoice EditSparesInvoice(string InvoiceId, int dealerId, int companyId, int userId);

        IList<BusinessModel.Admin.Dealer> InvoiceDealersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        IList<M_Spare_Jobcard> JobCardCustomersList(int pageIndex, int pageSize,string jctype,string filter, int dealerId, int companyId, int userId, out int recordsCount);
        SpareInvoice JobCardPartsDet(int JobCardId, int dealerId, int companyId, int userId);

        IList<SpareReturns> GetSparesReturnsList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount);
        IList<ReferenceList> GetSparesReturnTypesList(string refcode, string reflistcode, int dealerId, int companyId);
        IList<SpareInvoice> GetReturnSparesInvoiceList(int pageIndex, int pageSize, string filter, string SaleReturnCode, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// A sale return is saved from a whole SpareInvoice model, unlike SaveSparesInvoice, which
        /// takes flat strings.
        /// </summary>
        int SaveSaleReturn(SpareInvoice model, int dealerId, int companyId, int userId);
        SpareInvoice EditReturnSparesInvoice(int RetInvId, int dealerId, int companyId, int userId);

        IList<SpareReturns> GetSparesReturnsListServerSide(CommonSearchCriteria criteria,out int totalRecords);

        IList<SpareInvoice> GetSparesInvoiceListServerSide(CommonSearchCriteria criteria, out int totalRecords);
    }
}
