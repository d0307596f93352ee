/*
 * Declares the contract a service implements to supply lookup master data, scoped by dealer,
 * company and usually user on every read. Most entities get the same four operations: an unpaged
 * list whose bool flag defaults to false, a paged list that also yields a count through an out
 * parameter, a fetch by id, and a Save that takes the whole entity and returns an int. Transport
 * also has a bulk upload that accepts a DataTable and returns a CsvResult. Return reasons break
 * the pattern: they have no unpaged list and add a delete.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;
using System.Data;
using Zalbevan.CDMS.BusinessModel;

namespace Zalbevan.CDMS.Service.Master
{
    /// <summary>
    /// Reads receive dealerId and companyId, and most also receive userId, on each call instead of
    /// holding them as shared state. Save methods take only the entity, so any scoping a write
    /// needs has to travel inside the object.
    /// </summary>
    public interface IPolicyMasterService
    {

        /// <summary>
        /// Because flag has a default, a three-argument call binds here. The paged overload below
        /// differs in arity and in its trailing out parameter, so the two do not collide in
        /// overload resolution.
        /// </summary>
        IList<EnquirySourceGroup> GetEnquirySourceGroupList(int dealerId, int companyId, int userId, bool flag = false);
        /// <summary>
        /// As an out parameter, recordsCount must be assigned by every implementation before it
        /// returns, and callers need not initialise it beforehand.
        /// </summary>
        IList<EnquirySourceGroup> GetEnquirySourceGroupList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        EnquirySourceGroup GetEnquirySourceGroupById(int id, int dealerId, int companyId, int userId);
        int SaveEnquirySourceGroup(EnquirySourceGroup enquirySourceGroup);

        IList<EnquirySource> GetEnquirySourceList(int dealerId, int companyId, int groupId, int userId, bool flag = false);
        /// <summary>
        /// This paged overload takes an int named group where most other entities take a string
        /// filter, so callers pass a number here, not text.
        /// </summary>
        IList<EnquirySource> GetEnquirySourceList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);
        EnquirySource GetEnquirySourceById(int id, int dealerId, int companyId, int userId);
        int SaveEnquirySource(EnquirySource enquirySource);

        IList<WinLooseReasonGroup> GetWinLooseReasonGroupList(int dealerId, int companyId, int userId, bool flag = false);
        /// <summary>
        /// Group and reason paged lists both take an int group, even though the unpaged group list
        /// above has no group argument.
        /// </summary>
        IList<WinLooseReasonGroup> GetWinLooseReasonGroupList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);
        WinLooseReasonGroup GetWinLooseReasonGroupById(int id, int dealerId, int companyId, int userId);
        int SaveWinLooseReasonGroup(WinLooseReasonGroup winLooseReasonGroup);

        IList<WinLooseReason> GetWinLooseReasonList(int dealerId, int companyId, int groupId, int userId, bool flag = false);
        IList<WinLooseReason> GetWinLooseReasonList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);
        WinLooseReason GetWinLooseReasonById(int id, int dealerId, int companyId, int userId);
        int SaveWinLooseReason(WinLooseReason winLooseReason);

        IList<HouseType> GetHouseTypeList(int dealerId, int companyId, int userId, bool flag = false);
        IList<HouseType> GetHouseTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        HouseType GetHouseTypeById(int id, int dealerId, int companyId, int userId);
        int SaveHouseType(HouseType houseType);

        IList<Education> GetEducationList(int dealerId, int companyId, int userId, bool flag = false);
        IList<Education> GetEducationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Education GetEducationById(int id, int dealerId, int companyId, int userId);
        int SaveEducation(Education education);

        IList<SoilType> GetSoilTypeList(int dealerId, int companyId, int userId, bool flag = false);
        IList<SoilType> GetSoilTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        SoilType GetSoilTypeById(int id, int dealerId, int companyId, int userId);
        int SaveSoilType(SoilType soilType);

        IList<CustExpectation> GetCustExpectationList(int dealerId, int companyId, int userId, bool flag = false);
        IList<CustExpectation> GetCustExpectationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        CustExpectation GetCustExpectationById(int id, int dealerId, int companyId, int userId);
        int SaveCustExpectation(CustExpectation custExpectation);

        IList<FirmType> GetFirmTypeList(int dealerId, int companyId, int userId, bool flag = false);
        IList<FirmType> GetFirmTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        FirmType GetFirmTypeById(int id, int dealerId, int companyId, int userId);
        int SaveFirmType(FirmType firmType);

        IList<Transport> GetTransportList(int dealerId, int companyId, int userId, bool flag = false);
        IList<Transport> GetTransportList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Transport GetTransportById(int id, int dealerId, int companyId, int userId);
        int SaveTransport(Transport transport);

        /// <summary>
        /// The caller supplies spName and tableParamName as strings, so the contract fixes neither.
        /// Unlike the Save methods, the outcome comes back as a CsvResult rather than an int.
        /// </summary>
        CsvResult BulkUploadTransport(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId);
        /// <summary>
        /// Looks up GeneralMaster items by a tagCode string and takes no userId, unlike most reads
        /// in this contract.
        /// </summary>
        IList<GeneralMaster> GetListByTagCode(int dealerId, int companyId, string tagCode);


        /// <summary>
        /// ReturnReason has no unpaged list overload, so a caller wanting reasons must go through
        /// the paged method with its out count.
        /// </summary>
        int SaveReturnReason(ReturnReason returnReason);
        ReturnReason GetReturnReasonById(int id, int dealerId, int companyId, int userId);
        IList<ReturnReason> GetReturnReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// The only delete in this contract. It takes companyId and userId but no dealerId, and
        /// returns an int like the Save methods.
        /// </summary>
        int DeleteReason(int reasonId, int companyId, int userId);

    }

}
