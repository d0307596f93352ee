/*
 * Declares the data-access contract for pre-sales lookup masters such as enquiry sources, win/lose
 * reasons, house, soil, firm and transport types. Most master kinds repeat one shape: a by-id
 * getter, an unpaged list overload with an optional bool flag that defaults to false, a paged
 * overload that passes a record count back through an out parameter, and a Save that takes the
 * whole entity and returns an int. Every getter is scoped by dealerId and companyId. All of them
 * except GetListByTagCode also take userId. Because nearly every argument is an int, these calls
 * depend on argument position.
 */
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.Repository.Contracts.Master
{
    /// <summary>
    /// Pre-sales policy masters: enquiry sources and their groups, and the like.
    /// </summary>
    public interface IPolicyMasterRepository
    {
        /// <summary>
        /// The unpaged overload takes no filter and gives no count. Its trailing flag can be left
        /// out, so a three-int call binds here rather than to the paged overload.
        /// </summary>
        IList<EnquirySourceGroup> GetEnquirySourceGroupList(int dealerId, int companyId, int userId, bool flag = false);
        /// <summary>
        /// The group-level paged lists filter by a string. The EnquirySource and WinLooseReason
        /// paged lists take an int group in the same position instead.
        /// </summary>
        IList<EnquirySourceGroup> GetEnquirySourceGroupList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        EnquirySourceGroup GetEnquirySourceGroupById(int id, int dealerId, int companyId, int userId);
        int SaveEnquirySourceGroup(EnquirySourceGroup enquirySourceGroup);
        EnquirySource GetEnquirySourceById(int id, int dealerId, int companyId, int userId);
        /// <summary>
        /// The int group takes the slot where the group-level lists take a string filter. A group
        /// id therefore goes where a text filter goes elsewhere.
        /// </summary>
        IList<EnquirySource> GetEnquirySourceList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// groupId sits between companyId and userId here, unlike the group-level lists where
        /// userId follows companyId directly. Swapping these positional int arguments still
        /// compiles but passes the wrong values.
        /// </summary>
        IList<EnquirySource> GetEnquirySourceList(int dealerId, int companyId, int groupId, int userId, bool flag = false);
        int SaveEnquirySource(EnquirySource enquirySource);
        IList<WinLooseReasonGroup> GetWinLooseReasonGroupList(int dealerId, int companyId, int userId, bool flag = false);
        /// <summary>
        /// Unlike the other group-level paged lists, this one takes an int group rather than a
        /// string filter, though it returns groups, not reasons.
        /// </summary>
        IList<WinLooseReasonGroup> GetWinLooseReasonGroupList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);
        WinLooseReasonGroup GetWinLooseReasonGroupById(int id, int dealerId, int companyId, int userId);
        int SaveWinLooseReasonGroup(WinLooseReasonGroup winLooseReasonGroup);
        WinLooseReason GetWinLooseReasonById(int id, int dealerId, int companyId, int userId);
        IList<WinLooseReason> GetWinLooseReasonList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// As with enquiry sources, groupId comes before userId. All five leading parameters are
        /// ints, so an argument out of place is not caught by the compiler.
        /// </summary>
        IList<WinLooseReason> GetWinLooseReasonList(int dealerId, int companyId, int groupId, int userId, bool flag = false);
        int SaveWinLooseReason(WinLooseReason winLooseReason);
        HouseType GetHouseTypeById(int id, int dealerId, int companyId, int userId);
        IList<HouseType> GetHouseTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<HouseType> GetHouseTypeList(int dealerId, int companyId, int userId, bool flag = false);
        int SaveHouseType(HouseType houseType);
        Education GetEducationById(int id, int dealerId, int companyId, int userId);
        /// <summary>
        /// Education declares its unpaged overload before the paged one, the reverse of most kinds
        /// here. Overloads are chosen by argument list, so this order has no effect on callers.
        /// </summary>
        IList<Education> GetEducationList(int dealerId, int companyId, int userId, bool flag = false);
        IList<Education> GetEducationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveEducation(Education education);
        SoilType GetSoilTypeById(int id, int dealerId, int companyId, int userId);
        IList<SoilType> GetSoilTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<SoilType> GetSoilTypeList(int dealerId, int companyId, int userId, bool flag = false);
        int SaveSoilType(SoilType soilType);
        CustExpectation GetCustExpectationById(int id, int dealerId, int companyId, int userId);
        IList<CustExpectation> GetCustExpectationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<CustExpectation> GetCustExpectationList(int dealerId, int companyId, int userId, bool flag = false);
        int SaveCustExpectation(CustExpectation custExpectation);
        FirmType GetFirmTypeById(int id, int dealerId, int companyId, int userId);
        IList<FirmType> GetFirmTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<FirmType> GetFirmTypeList(int dealerId, int companyId, int userId, bool flag = false);
        int SaveFirmType(FirmType firmType);
        Transport GetTransportById(int id, int dealerId, int companyId, int userId);
        IList<Transport> GetTransportList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Transport> GetTransportList(int dealerId, int companyId, int userId, bool flag = false);
        int SaveTransport(Transport transport);
        /// <summary>
        /// Takes a tag code and no userId, paging or flag, and returns GeneralMaster rows rather
        /// than a typed master.
        /// </summary>
        IList<GeneralMaster> GetListByTagCode(int dealerId, int companyId, string tagCode);
        /// <summary>
        /// The caller names the stored procedure and its table parameter and supplies the
        /// DataTable. The columns of dt must suit whatever procedure spName names, and the outcome
        /// comes back as a CsvResult, not an int.
        /// </summary>
        CsvResult BulkUploadTransport(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId);
        /// <summary>
        /// ReturnReason has a save, a by-id getter and a paged list, but no unpaged flag overload
        /// like the other kinds.
        /// </summary>
        int SaveReturnReason(ReturnReason returnReason);
        ReturnReason GetReturnReasonById(int id, int dealerId, int companyId, int userId);
        IList<ReturnReason> GetReturnReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Takes companyId and userId but no dealerId, unlike the getters above.
        /// </summary>
        int DeleteReason(int reasonId, int companyId, int userId);
    }
}
