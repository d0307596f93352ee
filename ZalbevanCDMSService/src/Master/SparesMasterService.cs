/*
 * A service layer for spares master data: part, tax, classification, supplier, supply-line, order
 * and dealer lookups. Each method hands its arguments to the one injected ISparesMasterRepository
 * and returns that repository's result, with out parameters such as recordsCount filled by the
 * repository. SavePartMaster is the one place where values change on the way: it turns four date
 * strings into nullable DateTime values through TryParseDate. A few calls also pass arguments in a
 * different order or add a fixed value.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.Repository.Contracts.Master;
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Admin;
using System.Data;
using System.Globalization;

namespace Zalbevan.CDMS.Service.Master
{
    /// <summary>
    /// Keeps no state besides the repository reference, so one instance can serve calls in any
    /// order. Paging, filtering, validation and persistence all happen behind the repository.
    /// </summary>
    public class SparesMasterService : ISparesMasterService
    {

        /// <summary>
        /// Set in the constructor and read by every public method; it is the only dependency the
        /// class uses.
        /// </summary>
        private ISparesMasterRepository _sparesMasterRepository;

        /// <summary>
        /// Performs no null check, so a null repository is stored as given and fails only when a
        /// method first calls through it.
        /// </summary>
        public SparesMasterService(ISparesMasterRepository sparesMasterRepository)
        {
            _sparesMasterRepository = sparesMasterRepository;
        }

        /// <summary>
        /// Paged lists follow one pattern: pageIndex, pageSize and filter go through unchecked, and
        /// recordsCount is whatever the repository assigns, so out-of-range pages are handled
        /// there.
        /// </summary>
        public IList<CustomerClassification> GetCustomerClassificationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.GetCustomerClassificationList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public CustomerClassification GetCustomerClassificationById(int id, int dealerId, int companyId, int UserId)
        {
            return _sparesMasterRepository.GetCustomerClassificationById(id, dealerId, companyId, UserId);
        }

        /// <summary>
        /// The int result comes straight from the repository; its meaning, such as an id or an
        /// affected-row count, is set there.
        /// </summary>
        public int SaveCustomerClassification(CustomerClassification customerClassification)
        {
            return _sparesMasterRepository.SaveCustomerClassification(customerClassification);
        }

        public IList<ItemClassification> GetItemClassificationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.GetItemClassificationList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public ItemClassification GetItemClassificationById(int id, int dealerId, int companyId, int UserId)
        {
            return _sparesMasterRepository.GetItemClassificationById(id, dealerId, companyId, UserId);
        }

        public int SaveItemClassification(ItemClassification ItemClassification)
        {
            return _sparesMasterRepository.SaveItemClassification(ItemClassification);
        }

        /// <summary>
        /// Overload of the paged method above, told apart only by its parameter list; it takes no
        /// paging or filter arguments and returns the repository's full list for the dealer and
        /// company.
        /// </summary>
        public IList<ItemClassification> GetItemClassificationList(int dealerId, int companyId, int userId)
        {
            return _sparesMasterRepository.GetItemClassificationList(dealerId, companyId, userId);
        }


        public IList<DebitCreditReason> GetDebitCreditReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.GetDebitCreditReasonList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public DebitCreditReason GetDebitCreditReasonById(int id, int dealerId, int companyId, int UserId)
        {
            return _sparesMasterRepository.GetDebitCreditReasonById(id, dealerId, companyId, UserId);
        }

        public int SaveDebitCreditReason(DebitCreditReason DebitCreditReason)
        {
            return _sparesMasterRepository.SaveDebitCreditReason(DebitCreditReason);
        }

        /// <summary>
        /// Adds a literal 0 as an extra last argument that this method's signature does not expose,
        /// so callers of this overload cannot send any other value in that position.
        /// </summary>
        public IList<Part> GetPartMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.GetPartMasterList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount, 0);
        }

        public IList<InfluencerClassification> GetInfluencerClassificationList(int dealerId, int companyId, int userId)
        {
            return _sparesMasterRepository.GetInfluencerClassificationList(dealerId, companyId, userId);
        }

        public IList<ReferenceList> GetUOMList(int dealerId, int companyId, int userId)
        {
            return _sparesMasterRepository.GetUOMList(dealerId, companyId, userId);
        }

        /// <summary>
        /// Returns tax elements for the dealer and company with no tax id, unlike GetTaxDataList,
        /// which narrows them to one tax.
        /// </summary>
        public IList<TaxElement> GetTaxElementsList(int  dealerId, int companyId, int userId)
        {
            return _sparesMasterRepository.GetTaxElementsList(dealerId, companyId, userId);
        }

        public IList<TaxMaster> GetTaxList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.GetTaxList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public IList<TaxElement> GetTaxDataList(int TaxId, int dealerId, int companyId, int userId)
        {
            return _sparesMasterRepository.GetTaxDataList(TaxId, dealerId, companyId, userId);
        }

        /// <summary>
        /// Single-record counterpart of the part master lists; a missing id gives whatever the
        /// repository returns for it.
        /// </summary>
        public Part GetPartMasterById(int id, int dealerId, int companyId, int userId)
        {
            return _sparesMasterRepository.GetPartMasterById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// Every field except the four dates reaches the repository as the caller's raw string,
        /// including quantities, prices and flags such as Is_active. Numeric parsing and validation
        /// therefore happen downstream, not here.
        /// </summary>
        public int SavePartMaster(int Id, string SupplierId, string PartNo, string HSNNo, string Desc, string GroupId, string IntroDate, string MOQ, string UOM, string SalesDate, string MSQ, string ObsaluteVal, string NonMovingVal, string GSBCategoryVal, string NSP, string NSPDate, string MRP,
            string PSP, string PSPDate, string GNDP, string SaleTaxId, string PurchaseTaxId, string MinStock, string MaxStock, string BDTQty, string ROLQty, string RationQty, string BinLocation, string BinCatdNo, string ROQQty, int DealerId, int CompanyId, int UsrId, string AltPartids, string Is_active)
        {
            // The parsed dates line up with IntroDate, SalesDate, NSPDate and PSPDate. The positions in
            // the repository call below must keep that order, because all four have the same type
            // and a swap would still compile.
            DateTime? parsedIntroDate = TryParseDate(IntroDate);
            DateTime? parsedSalesDate = TryParseDate(SalesDate);
            DateTime? parsedNspDate = TryParseDate(NSPDate);
            DateTime? parsedPspDate = TryParseDate(PSPDate);
            // A date string that fails to parse is sent as null, exactly like an empty one, so a
            // malformed date is stored as no date and raises no error.
            return _sparesMasterRepository.SavePartMaster(Id, SupplierId, PartNo, HSNNo, Desc, GroupId,
            parsedIntroDate, MOQ, UOM, parsedSalesDate, MSQ,
            ObsaluteVal, NonMovingVal, GSBCategoryVal, NSP, parsedNspDate, MRP, PSP, parsedPspDate, GNDP,
            SaleTaxId, PurchaseTaxId, MinStock, MaxStock,
            BDTQty, ROLQty, RationQty, BinLocation, BinCatdNo, ROQQty,
            DealerId, CompanyId, UsrId, AltPartids, Is_active);
        }

        /// <summary>
        /// Returns null for null, empty or whitespace input and for any text that matches none of
        /// the listed patterns. The result carries no time part and has DateTimeKind.Unspecified.
        /// </summary>
        private DateTime? TryParseDate(string input)
        {
            if (string.IsNullOrWhiteSpace(input)) return null;
            // The order matters because TryParseExact takes the first pattern that matches. When
            // both leading numbers are 12 or less, MM/dd/yyyy matches and the value is read month
            // first. A first number of 13 fails MM/dd/yyyy, so only dd/MM/yyyy can match.
            string[] formats = { "yyyy-MM-dd", "MM/dd/yyyy", "dd/MM/yyyy" };
            DateTime result;
            // InvariantCulture keeps the pattern separators from depending on the server's
            // culture. DateTimeStyles.None means any surrounding spaces or an added time portion
            // makes the match fail, and the method then returns null.
            if (DateTime.TryParseExact(input, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                return result;
            return null;
        }


        public IList<Part> GetAlternatePartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.GetAlternatePartsList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Non-paged overload; flag defaults to false and is forwarded unchanged.
        /// </summary>
        public IList<Part> GetPartMasterList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _sparesMasterRepository.GetPartMasterList(dealerId, companyId, userId, flag);
        }

        /// <summary>
        /// in_stock, only_zalbevan and supply_line_id default to 0 and reach the repository
        /// unchanged. Callers that omit them get the repository's behaviour for 0.
        /// </summary>
        public IList<PartList> GetPartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0)
        {
            return _sparesMasterRepository.GetPartsList(pageIndex, pageSize, filter, dealerId, companyId, userId, branchId, out recordsCount, in_stock, only_zalbevan, supply_line_id);
        }

        /// <summary>
        /// Takes the same parameters and defaults as GetPartsList but calls a separate repository
        /// method, so the two results may differ even for identical arguments.
        /// </summary>
        public IList<PartList> GetFMPartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0)
        {
            return _sparesMasterRepository.GetFMPartsList(pageIndex, pageSize, filter, dealerId, companyId, userId, branchId, out recordsCount, in_stock, only_zalbevan, supply_line_id);
        }

        /// <summary>
        /// The parameters follow the interface (userId, then branchId); the repository call passes
        /// branchId where the repository names userId, and userId where it names branchId.
        /// </summary>
        public IList<PartList> GetECartList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount)
        {
            // Both ids are int, so the compiler would accept either order; moving them changes
            // which value the repository treats as user and which as branch.
            return _sparesMasterRepository.GetECartList(pageIndex, pageSize, filter, dealerId, companyId, branchId, userId, out recordsCount);
        }

        /// <summary>
        /// BackOrderList and LapseOrderList share a signature and return type and differ only in
        /// the repository method they reach.
        /// </summary>
        public IList<BackLapseOrder> BackOrderList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.BackOrderList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public IList<BackLapseOrder> LapseOrderList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.LapseOrderList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public IList<LostSales> LostSalesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.LostSalesList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Returns LostSales items like LostSalesList, with the same paging arguments but from a
        /// different repository call.
        /// </summary>
        public IList<LostSales> PurchaseReturnList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.PurchaseReturnList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Its parameters begin with MaterialId, branchId and orderType, ahead of the usual dealer,
        /// company and user triple, so positional callers must not assume the list-method order.
        /// </summary>
        public int BackOrderCount(int MaterialId, int branchId, string orderType, int dealerId, int companyId, int userId)
        {
            return _sparesMasterRepository.BackOrderCount(MaterialId, branchId, orderType, dealerId, companyId, userId);
        }

        /// <summary>
        /// ExcludeZalbevan defaults to 0 and is forwarded as is.
        /// </summary>
        public IList<SupplyLine> GetSupplierList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount, int ExcludeZalbevan = 0)
        {
            return _sparesMasterRepository.GetSupplierList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount, ExcludeZalbevan);
        }

        public IList<M_DownlaodSparPart> DownlaodSparPart(int dealerId, int companyId, int userId)
        {
            return _sparesMasterRepository.DownlaodSparPart(dealerId, companyId, userId);
        }
        /// <summary>
        /// ordertype sits between pageIndex and pageSize, which breaks the usual paged-argument
        /// order. The three flags keep the same 0 defaults as GetPartsList.
        /// </summary>
        public IList<PartList> GetPartsListForTOF(int pageIndex, string ordertype, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0)
        {
            return _sparesMasterRepository.GetPartsListForTOF(pageIndex, ordertype, pageSize, filter, dealerId, companyId, userId, branchId, out recordsCount, in_stock, only_zalbevan, supply_line_id);
        }

        /// <summary>
        /// Takes no userId, unlike most lookups here; flag defaults to false.
        /// </summary>
        public IList<SupplierBranchVendor> GetSupplierBranchVendorList(int dealerId, int companyId, bool flag = false)
        {
            return _sparesMasterRepository.GetSupplierBranchVendorList(dealerId, companyId, flag);
        }
        public SupplierBranchVendor GetSupplierBranchVendorById(int id, int dealerId, int companyId)
        {
            return _sparesMasterRepository.GetSupplierBranchVendorById(id, dealerId, companyId);
        }
        public int SaveSupplierBranchVendor(SupplierBranchVendor supplierBranchVendor)
        {
            return _sparesMasterRepository.SaveSupplierBranchVendor(supplierBranchVendor);
        }
        public IList<SupplyLine> GetSupplyLineList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _sparesMasterRepository.GetSupplyLineList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public SupplyLine GetSparesGroupById(int id, int dealerId, int companyId, int userId)
        {
            return _sparesMasterRepository.GetSparesGroupById(id, dealerId, companyId, userId);
        }
        /// <summary>
        /// The twelve monthly targets are ints passed by position, so Month1Target through
        /// Month12Target must stay in order. Target, MarginPercentage, Selids and Delids remain
        /// strings, and their formats are read by the repository.
        /// </summary>
        public int SaveSparesGroup(int Id, string Code, string Name, string Target, string TaxCode, string MarginPercentage, string RetTaxCode, int Month1Target, int Month2Target, int Month3Target, int Month4Target, int Month5Target, int Month6Target, int Month7Target, int Month8Target, int Month9Target, int Month10Target, int Month11Target, int Month12Target, string Selids, string Delids, int DealerId, int CompanyId, int UserId)
        {
            return _sparesMasterRepository.SaveSparesGroup(Id, Code, Name, Target, TaxCode, MarginPercentage, RetTaxCode, Month1Target, Month2Target, Month3Target, Month4Target, Month5Target, Month6Target, Month7Target, Month8Target, Month9Target, Month10Target, Month11Target, Month12Target, Selids, Delids, DealerId, CompanyId, UserId);
        }
        /// <summary>
        /// Non-paged overload of GetSupplyLineList that is scoped only by dealer and company.
        /// </summary>
        public IList<SupplyLine> GetSupplyLineList(int dealerId, int companyId)
        {
            return _sparesMasterRepository.GetSupplyLineList(dealerId, companyId);
        }
        public IList<SparesGroupSupplier> GetSparesGroupSupplierList(int dealerId, int companyId, int sparesGroupId)
        {
            return _sparesMasterRepository.GetSparesGroupSupplierList(dealerId, companyId, sparesGroupId);
        }
        /// <summary>
        /// Sends the whole collection in one repository call; how an empty list is treated is up to
        /// the repository.
        /// </summary>
        public int SaveSparesGroupSupplier(IList<SparesGroupSupplier> sparesGroupSuppliers)
        {
            return _sparesMasterRepository.SaveSparesGroupSupplier(sparesGroupSuppliers);
        }

        /// <summary>
        /// Returns a single PartList for the filter instead of a page. It takes the same stock,
        /// zalbevan and supply-line flags as GetPartsList, and no recordsCount is produced.
        /// </summary>
        public PartList GetPartDetails(string filter, int dealerId, int companyId, int userId, int branchId, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0)
        {
            return _sparesMasterRepository.GetPartDetails(filter, dealerId, companyId, userId, branchId, in_stock, only_zalbevan, supply_line_id);
        }

        public string GetBlockOrderStatus(int dealerId, int companyId, int userId, int branchId)
        {
            return _sparesMasterRepository.GetBlockOrderStatus(dealerId, companyId, userId, branchId);
        }

        /// <summary>
        /// The stored procedure name, the table parameter name and the DataTable all come from the
        /// caller and reach the repository untouched; this layer checks none of them.
        /// </summary>
        public CsvResult BulkUploadItemClassification(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId)
        {
            return _sparesMasterRepository.BulkUploadItemClassification(spName, dt, tableParamName, dealerId, companyId, userId);
        }
        /// <summary>
        /// Zoneid is nullable and passed through as null when absent, leaving the meaning of "no
        /// zone" to the repository.
        /// </summary>
        public List<CommonObject> GetAreaOffice(int? Zoneid)
        {
            return _sparesMasterRepository.GetAreaOffice(Zoneid);
        }
        public List<CommonObject> GetOrderStatus()
        {
            return _sparesMasterRepository.GetOrderStatus();
        }

        public List<CommonObject> GetZonalArea()
        {
            return _sparesMasterRepository.GetZonalArea();
        }
        /// <summary>
        /// All three filters are forwarded as given, including null ZoneId and null or empty
        /// strings.
        /// </summary>
        public List<CommonObject> GetDealers(int? ZoneId, string AreaOfficeCode, string Search)
        {
            return _sparesMasterRepository.GetDealers(ZoneId, AreaOfficeCode, Search);
        }
        /// <summary>
        /// UserId and Role have no defaults. Callers must pass both for the user they act for.
        /// </summary>
        public List<SparePartEntity> GetSparePartsList(DateTime? FromDate, DateTime? ToDate, int? ZoneId, int? AreaOfficeId, string DealerCode, string StatusCode, int? StateId, int? DealerId, string Search, int UserId, string Role)
        {
            return _sparesMasterRepository.GetSparePartsList(FromDate, ToDate, ZoneId, AreaOfficeId, DealerCode, StatusCode, StateId, DealerId, Search, UserId, Role);
        }

        /// <summary>
        /// Takes the same filters as GetSparePartsList but has no UserId or Role, so the repository
        /// receives no user scoping from this call.
        /// </summary>
        public List<SparePartEntity> GetSparePartsListExcel(DateTime? FromDate, DateTime? ToDate, int? ZoneId, int? AreaOfficeId, string DealerCode, string StatusCode, int? StateId, int? DealerId, string Search)
        {
            return _sparesMasterRepository.GetSparePartsListExcel(FromDate, ToDate, ZoneId, AreaOfficeId, DealerCode, StatusCode, StateId, DealerId, Search);
        }
        public SparePartDetail GetSparePartDetail(int? PurchaseOrderId)
        {
            return _sparesMasterRepository.GetSparePartDetail(PurchaseOrderId);
        }
        /// <summary>
        /// Both order ids are nullable while ApprovedBy is a required int; the AjaxResponse is
        /// returned as the repository builds it.
        /// </summary>
        public AjaxResponse UpdateOrderStatus(string StatusCode, int? PurchaseOrderSpdId, int? PurchaseOrderID, string Comments, int ApprovedBy)
        {
            return _sparesMasterRepository.UpdateOrderStatus(StatusCode, PurchaseOrderSpdId, PurchaseOrderID, Comments, ApprovedBy);
        }

        /// <summary>
        /// Unlike UpdateOrderStatus, both ids are non-nullable here, so a caller cannot pass a
        /// missing order id.
        /// </summary>
        public int DeleteSparePart(int PurchaseOrderSpdId, int PurchaseOrderID, int ApprovedBy)
        {
            return _sparesMasterRepository.DeleteSparePart(PurchaseOrderSpdId, PurchaseOrderID, ApprovedBy);
        }

        public List<SparePartOrderDetail> GetSparePartOrderDetail(int? PurchaseOrderId)
        {
            return _sparesMasterRepository.GetSparePartOrderDetail(PurchaseOrderId);
        }

        public List<CommonObject> GetStatesList(int? zoneId)
        {
            return _sparesMasterRepository.GetStatesList(zoneId);
        }
        public List<CommonObject> GetDealersList(int? zoneId, int? stateId)
        {
            return _sparesMasterRepository.GetDealersList(zoneId, stateId);
        }

        /// <summary>
        /// Can return null; the result is not replaced with zero, so callers must handle the null
        /// case themselves.
        /// </summary>
        public decimal? GetDealerOutstandingDetail(int? PurchaseOrderId, int? DealerId)
        {
            return _sparesMasterRepository.GetDealerOutstandingDetail(PurchaseOrderId, DealerId);
        }

        /// <summary>
        /// Paged by pageno and pagesize, but it has no out total, so callers cannot learn the
        /// record count from this method.
        /// </summary>
        public List<SpareDetail> GetSpareDetails(int pageno, int pagesize, string search)
        {
            return _sparesMasterRepository.GetSpareDetails(pageno, pagesize, search);
        }

        /// <summary>
        /// The new quantity comes first and the record id second; both are int, so swapping them
        /// would still compile.
        /// </summary>
        public int UpdateMaximumOrderQuantity(int maxqtyorder, int id)
        {
            return _sparesMasterRepository.UpdateMaximumOrderQuantity(maxqtyorder, id);
        }

        /// <summary>
        /// One criteria object carries the paging and search values here instead of separate
        /// arguments, and totalRecords is set by the repository.
        /// </summary>
        public IList<Part> GetPartMasterListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _sparesMasterRepository.GetPartMasterListServerSide(criteria, out totalRecords);
        }

        /// <summary>
        /// Server-side form of LostSalesList that uses the shared criteria object; total is filled
        /// by the repository.
        /// </summary>
        public IList<LostSales> GetLostSalesServerSide(CommonSearchCriteria criteria, out int total)
        {
            return _sparesMasterRepository.GetLostSalesServerSide(criteria, out total);
        }
    }
}
