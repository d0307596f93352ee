/*
 * Serves lookup masters for enquiry sources and their groups, win/loss reasons and their groups,
 * house, education, soil, customer expectation, firm and transport types, return reasons and
 * tagged general entries, each by delegating to one injected policy master repository. Most
 * entities come as a set of four calls: an unpaged list scoped by dealer, company and user with an
 * optional flag, a paged list that reports a count through an out parameter, a fetch by id, and a
 * save returning an int. No method adds logic, caching or validation, so results and defaults come
 * from the repository. The only state is the repository reference stored by the constructor.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.Repository.Contracts.Master;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Service.Master
{
    /// <summary>
    /// Every public method is a one-line pass-through, so any change in behaviour belongs in the
    /// repository. New members must also be declared on IPolicyMasterService to be reachable
    /// through that interface.
    /// </summary>
    public class PolicyMasterService : IPolicyMasterService
    {
        /// <summary>
        /// Assigned only by the constructor and read by every method.
        /// </summary>
        IPolicyMasterRepository _policyMasterRepository;

        /// <summary>
        /// A null repository is stored as is. It only shows up as a NullReferenceException when a
        /// method is first called.
        /// </summary>
        public PolicyMasterService(IPolicyMasterRepository policyMasterRepository)
        {

            _policyMasterRepository = policyMasterRepository;
        }


        /// <summary>
        /// Returns the whole enquiry source group list for the dealer, company and user in one
        /// call. flag defaults to false, and its effect is decided by the repository.
        /// </summary>
        public IList<EnquirySourceGroup> GetEnquirySourceGroupList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _policyMasterRepository.GetEnquirySourceGroupList(dealerId, companyId, userId, flag);
        }

        /// <summary>
        /// This paged overload is told apart from the one above by its parameters. C# requires the
        /// repository to assign recordsCount before it returns normally, so callers can read it
        /// straight after the call.
        /// </summary>
        public IList<EnquirySourceGroup> GetEnquirySourceGroupList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetEnquirySourceGroupList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        /// <summary>
        /// Looks up one group by id within the dealer, company and user. What comes back for an
        /// unknown id is up to the repository.
        /// </summary>
        public EnquirySourceGroup GetEnquirySourceGroupById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetEnquirySourceGroupById(id, dealerId, companyId, userId);
        }
        /// <summary>
        /// Returns the repository's int result unchanged, so callers must read it the way the
        /// repository defines it.
        /// </summary>
        public int SaveEnquirySourceGroup(EnquirySourceGroup enquirySourceGroup)
        {
            return _policyMasterRepository.SaveEnquirySourceGroup(enquirySourceGroup);
        }

        /// <summary>
        /// Unlike the group list, this takes groupId between companyId and userId, so positional
        /// callers must keep that order. flag again defaults to false.
        /// </summary>
        public IList<EnquirySource> GetEnquirySourceList(int dealerId, int companyId, int groupId, int userId, bool flag = false)
        {
            return _policyMasterRepository.GetEnquirySourceList(dealerId, companyId, groupId, userId, flag);
        }
        /// <summary>
        /// This paged list filters by an int group instead of the string filter text used by the
        /// paged group list above. recordsCount is assigned by the repository.
        /// </summary>
        public IList<EnquirySource> GetEnquirySourceList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetEnquirySourceList(pageIndex, pageSize, group, dealerId, companyId, userId, out recordsCount);
        }
        /// <summary>
        /// The id comes first, then the dealer, company and user scope, the same order used by the
        /// other fetch-by-id calls in this class.
        /// </summary>
        public EnquirySource GetEnquirySourceById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetEnquirySourceById(id, dealerId, companyId, userId);
        }
        public int SaveEnquirySource(EnquirySource enquirySource)
        {
            return _policyMasterRepository.SaveEnquirySource(enquirySource);
        }



        /// <summary>
        /// Win/loss reason groups follow the same pattern as enquiry source groups, with flag
        /// defaulting to false.
        /// </summary>
        public IList<WinLooseReasonGroup> GetWinLooseReasonGroupList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _policyMasterRepository.GetWinLooseReasonGroupList(dealerId, companyId, userId, flag);
        }
        /// <summary>
        /// This paged group list takes an int group filter, whereas the paged enquiry source group
        /// list takes string filter text.
        /// </summary>
        public IList<WinLooseReasonGroup> GetWinLooseReasonGroupList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetWinLooseReasonGroupList(pageIndex, pageSize, group, dealerId, companyId, userId, out recordsCount);
        }
        public WinLooseReasonGroup GetWinLooseReasonGroupById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetWinLooseReasonGroupById(id, dealerId, companyId, userId);
        }
        public int SaveWinLooseReasonGroup(WinLooseReasonGroup winLooseReasonGroup)
        {
            return _policyMasterRepository.SaveWinLooseReasonGroup(winLooseReasonGroup);
        }

        /// <summary>
        /// Reasons within a group: groupId narrows the unpaged list and sits in the same position
        /// as in GetEnquirySourceList.
        /// </summary>
        public IList<WinLooseReason> GetWinLooseReasonList(int dealerId, int companyId, int groupId, int userId, bool flag = false)
        {
            return _policyMasterRepository.GetWinLooseReasonList(dealerId, companyId, groupId, userId, flag);
        }
        /// <summary>
        /// Paged reasons are filtered by the int group, and the repository fills recordsCount.
        /// </summary>
        public IList<WinLooseReason> GetWinLooseReasonList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetWinLooseReasonList(pageIndex, pageSize, group, dealerId, companyId, userId, out recordsCount);
        }
        public WinLooseReason GetWinLooseReasonById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetWinLooseReasonById(id, dealerId, companyId, userId);
        }
        /// <summary>
        /// Saves a single reason and returns the repository's int unchanged.
        /// </summary>
        public int SaveWinLooseReason(WinLooseReason winLooseReason)
        {
            return _policyMasterRepository.SaveWinLooseReason(winLooseReason);
        }


        /// <summary>
        /// House types, education, soil types, customer expectations, firm types and transport all
        /// repeat the four-call shape, and each takes string filter text on its paged list.
        /// </summary>
        public IList<HouseType> GetHouseTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _policyMasterRepository.GetHouseTypeList(dealerId, companyId, userId, flag);
        }
        /// <summary>
        /// As with the other paged lists, the out count is assigned by the repository, not computed
        /// here from the returned page.
        /// </summary>
        public IList<HouseType> GetHouseTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetHouseTypeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public HouseType GetHouseTypeById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetHouseTypeById(id, dealerId, companyId, userId);
        }
        public int SaveHouseType(HouseType houseType)
        {
            return _policyMasterRepository.SaveHouseType(houseType);
        }

        public IList<Education> GetEducationList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _policyMasterRepository.GetEducationList(dealerId, companyId, userId, flag);
        }
        public IList<Education> GetEducationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetEducationList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        /// <summary>
        /// The id-first argument order matches the other fetch-by-id calls in this class.
        /// </summary>
        public Education GetEducationById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetEducationById(id, dealerId, companyId, userId);
        }
        public int SaveEducation(Education education)
        {
            return _policyMasterRepository.SaveEducation(education);
        }

        public IList<SoilType> GetSoilTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _policyMasterRepository.GetSoilTypeList(dealerId, companyId, userId, flag);
        }
        public IList<SoilType> GetSoilTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetSoilTypeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public SoilType GetSoilTypeById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetSoilTypeById(id, dealerId, companyId, userId);
        }
        public int SaveSoilType(SoilType soilType)
        {
            return _policyMasterRepository.SaveSoilType(soilType);
        }

        /// <summary>
        /// flag defaults to false here, as it does for every unpaged list in this class that has
        /// one.
        /// </summary>
        public IList<CustExpectation> GetCustExpectationList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _policyMasterRepository.GetCustExpectationList(dealerId, companyId, userId, flag);
        }
        public IList<CustExpectation> GetCustExpectationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetCustExpectationList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public CustExpectation GetCustExpectationById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetCustExpectationById(id, dealerId, companyId, userId);
        }
        public int SaveCustExpectation(CustExpectation custExpectation)
        {
            return _policyMasterRepository.SaveCustExpectation(custExpectation);
        }

        public IList<FirmType> GetFirmTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _policyMasterRepository.GetFirmTypeList(dealerId, companyId, userId, flag);
        }
        public IList<FirmType> GetFirmTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetFirmTypeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public FirmType GetFirmTypeById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetFirmTypeById(id, dealerId, companyId, userId);
        }
        public int SaveFirmType(FirmType firmType)
        {
            return _policyMasterRepository.SaveFirmType(firmType);
        }

        /// <summary>
        /// Transport is the only type master here that also has a bulk upload path,
        /// BulkUploadTransport below.
        /// </summary>
        public IList<Transport> GetTransportList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _policyMasterRepository.GetTransportList(dealerId, companyId, userId, flag);
        }
        public IList<Transport> GetTransportList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetTransportList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public Transport GetTransportById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetTransportById(id, dealerId, companyId, userId);
        }
        public int SaveTransport(Transport transport)
        {
            return _policyMasterRepository.SaveTransport(transport);
        }

        /// <summary>
        /// A generic lookup keyed by tagCode rather than a dedicated method per entity. It takes no
        /// userId, no flag and no paging.
        /// </summary>
        public IList<GeneralMaster> GetListByTagCode(int dealerId, int companyId, string tagCode)
        {
            return _policyMasterRepository.GetListByTagCode(dealerId, companyId, tagCode);
        }

        /// <summary>
        /// Passes spName, dt and tableParamName through unchanged along with the dealer, company
        /// and user. The columns dt must carry are set by what spName and tableParamName refer to
        /// in the repository, and the repository's CsvResult is returned as is.
        /// </summary>
        public CsvResult BulkUploadTransport(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.BulkUploadTransport(spName, dt, tableParamName, dealerId, companyId, userId);
        }




        /// <summary>
        /// Return reasons have a save, a fetch by id and a paged list, but no unpaged list overload
        /// in this class.
        /// </summary>
        public int SaveReturnReason(ReturnReason returnReason)
        {
            return _policyMasterRepository.SaveReturnReason(returnReason);
        }
        public ReturnReason GetReturnReasonById(int id, int dealerId, int companyId, int userId)
        {
            return _policyMasterRepository.GetReturnReasonById(id, dealerId, companyId, userId);
        }
        /// <summary>
        /// The paged return reason list takes string filter text and reports its count through
        /// recordsCount.
        /// </summary>
        public IList<ReturnReason> GetReturnReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _policyMasterRepository.GetReturnReasonList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        /// <summary>
        /// Takes no dealerId, so only the reason id, company and user reach the repository. Its int
        /// result is passed back unchanged.
        /// </summary>
        public int DeleteReason(int reasonId, int companyId, int userId)
        {
            return _policyMasterRepository.DeleteReason(reasonId, companyId, userId);
        }
    }
}
