/*
 * Serves service-master reference data (PDI, warranty, service and sub-service types, bays, job
 * types and descriptions, sublets, hours-preventive schedules and parts, packing slips, hour-meter
 * parts, supply lines, financial years) through IServiceMasterService. Each method is a one-line
 * pass-through that hands its arguments unchanged, in the same order, to a repository and returns
 * that result with no checks, caching or exception handling. Nulls, odd page values and repository
 * exceptions therefore reach the caller as the repository produces them. Every call goes to the
 * service-master repository except the part-master list, which goes to the spares-master
 * repository.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Master;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Master
{
    /// <summary>
    /// The class keeps no state beyond the injected repositories, so its methods can be called in
    /// any order.
    /// </summary>
    public class ServiceMasterService : IServiceMasterService
    {
        /// <summary>
        /// Nearly every method below depends on this field; a null passed to the constructor only
        /// surfaces later, as a NullReferenceException on the first call that forwards through it.
        /// </summary>
        private IServiceMasterRepository _serviceMasterRepository;
        private IPreSalesMasterRepository _preSalesMasterRepository;
        /// <summary>
        /// Only GetPartMasterList reads this field.
        /// </summary>
        private ISparesMasterRepository _sparesMasterRepository;

        /// <summary>
        /// Stores the three repositories as given, with no null checks, so the caller or container
        /// that builds this service decides which implementations back it.
        /// </summary>
        public ServiceMasterService(IServiceMasterRepository serviceMasterRepository,
            IPreSalesMasterRepository preSalesMasterRepository,
            ISparesMasterRepository sparesMasterRepository)
        {
            _serviceMasterRepository = serviceMasterRepository;
            _preSalesMasterRepository = preSalesMasterRepository;
            _sparesMasterRepository = sparesMasterRepository;
        }

        public PDIType GetPDITypeById(int id)
        {
            return _serviceMasterRepository.GetPDITypeById(id);
        }

        /// <summary>
        /// pageIndex, pageSize and filter go to the repository as received, and recordsCount holds
        /// whatever the repository assigns to its out parameter, which C# requires it to set on any
        /// normal return.
        /// </summary>
        public IList<PDIType> GetPDITypeList(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            return _serviceMasterRepository.GetPDITypeList(pageIndex, pageSize, filter, out recordsCount);
        }

        /// <summary>
        /// The int returned comes straight from the repository; this layer neither interprets nor
        /// checks it.
        /// </summary>
        public int SavePDIType(PDIType PDIType)
        {
            return _serviceMasterRepository.SavePDIType(PDIType);
        }

        /// <summary>
        /// The delete needs both the id and the companyId, and both go to the repository with no
        /// check that either is positive.
        /// </summary>
        public int DeletePDIType(int id, int companyId)
        {
            return _serviceMasterRepository.DeletePDIType(id, companyId);
        }

        public WarrantyType GetWarrantyTypeById(int id)
        {
            return _serviceMasterRepository.GetWarrantyTypeById(id);
        }

        public IList<WarrantyType> GetWarrantyTypeList(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            return _serviceMasterRepository.GetWarrantyTypeList(pageIndex, pageSize, filter, out recordsCount);
        }

        public int SaveWarrantyType(WarrantyType warrantyType)
        {
            return _serviceMasterRepository.SaveWarrantyType(warrantyType);
        }

        public int DeleteWarrantyType(int id, int companyId)
        {
            return _serviceMasterRepository.DeleteWarrantyType(id, companyId);
        }

        /// <summary>
        /// When a caller omits flag it is false here and is passed on as false; this overload
        /// returns an unpaged list, while the next one adds paging, a filter and an out record
        /// count.
        /// </summary>
        public IList<ServiceType> GetServiceTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _serviceMasterRepository.GetServiceTypeList(dealerId, companyId, userId, flag);
        }

        public IList<ServiceType> GetServiceTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _serviceMasterRepository.GetServiceTypeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public ServiceType GetServiceTypeById(int id, int dealerId, int companyId, int userId)
        {
            return _serviceMasterRepository.GetServiceTypeById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// The parameter type is written fully qualified, but it is the same ServiceType that the
        /// using directive imports for the other methods.
        /// </summary>
        public int SaveServiceType(Zalbevan.CDMS.BusinessModel.Master.ServiceType serviceType)
        {
            return _serviceMasterRepository.SaveServiceType(serviceType);
        }

        public IList<JobType> GetJobTypeList(int dealerId, int companyId, int userId)
        {
            return _serviceMasterRepository.GetJobTypeList(dealerId, companyId, userId);
        }

        public IList<Bay> GetBayList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _serviceMasterRepository.GetBayList(dealerId, companyId, userId, flag);
        }

        /// <summary>
        /// Same forwarding pattern as the other paged lists: paging and filter first, then dealer,
        /// company and user, then the out count.
        /// </summary>
        public IList<Bay> GetBayList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _serviceMasterRepository.GetBayList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public Bay GetBayById(int id, int dealerId, int companyId, int userId)
        {
            return _serviceMasterRepository.GetBayById(id, dealerId, companyId, userId);
        }

        public int SaveBay(Bay bay)
        {
            return _serviceMasterRepository.SaveBay(bay);
        }

        public IList<JobDescription> GetJobDescriptionList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _serviceMasterRepository.GetJobDescriptionList(dealerId, companyId, userId, flag);
        }

        public IList<JobDescription> GetJobDescriptionList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _serviceMasterRepository.GetJobDescriptionList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Unlike the other list methods this one returns BaseData items and takes paging arguments
        /// without reporting a record count.
        /// </summary>
        public IList<BaseData> JobTypeGridView1(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId)
        {
            return _serviceMasterRepository.JobTypeGridView1(pageIndex, pageSize, filter, dealerId, companyId, userId);
        }

        public JobDescription GetJobDescriptionById(int id, int dealerId, int companyId, int userId)
        {
            return _serviceMasterRepository.GetJobDescriptionById(id, dealerId, companyId, userId);
        }

        public int SaveJobDescription(JobDescription jobDescription)
        {
            return _serviceMasterRepository.SaveJobDescription(jobDescription);
        }

        public IList<ComplaintGroup> GetComplaintGroupList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _serviceMasterRepository.GetComplaintGroupList(dealerId, companyId, userId, flag);
        }

        public IList<ServiceSubType> GetServiceSubTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _serviceMasterRepository.GetServiceSubTypeList(dealerId, companyId, userId, flag);
        }

        /// <summary>
        /// This is the only paged list with a group argument, placed between pageSize and filter;
        /// it is forwarded in that same position, so the argument order must stay in step with the
        /// repository signature.
        /// </summary>
        public IList<ServiceSubType> GetServiceSubTypeList(int pageIndex, int pageSize, int group, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _serviceMasterRepository.GetServiceSubTypeList(pageIndex, pageSize, group, filter, dealerId, companyId, userId, out recordsCount);
        }

        public ServiceSubType GetServiceSubTypeById(int id, int dealerId, int companyId, int userId)
        {
            return _serviceMasterRepository.GetServiceSubTypeById(id, dealerId, companyId, userId);
        }

        public int SaveServiceSubType(ServiceSubType serviceSubType)
        {
            return _serviceMasterRepository.SaveServiceSubType(serviceSubType);
        }

        public IList<Sublet> GetSubletList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _serviceMasterRepository.GetSubletList(dealerId, companyId, userId, flag);
        }

        public IList<Sublet> GetSubletList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _serviceMasterRepository.GetSubletList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public Sublet GetSubletById(int id, int dealerId, int companyId, int userId)
        {
            return _serviceMasterRepository.GetSubletById(id, dealerId, companyId, userId);
        }

        public int SaveSublet(Sublet sublet)
        {
            return _serviceMasterRepository.SaveSublet(sublet);
        }

        public IList<HoursPreventive> GetHoursPreventiveList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _serviceMasterRepository.GetHoursPreventiveList(dealerId, companyId, userId, flag);
        }

        public IList<HoursPreventive> GetHoursPreventiveList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _serviceMasterRepository.GetHoursPreventiveList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public HoursPreventive GetHoursPreventiveById(int id, int dealerId, int companyId, int userId)
        {
            return _serviceMasterRepository.GetHoursPreventiveById(id, dealerId, companyId, userId);
        }

        public int SaveHoursPreventive(HoursPreventive hoursPreventive)
        {
            return _serviceMasterRepository.SaveHoursPreventive(hoursPreventive);
        }

        /// <summary>
        /// Part lookups go to the spares-master repository instead of the service-master one; HPId
        /// defaults to 0 when omitted and is passed after the out recordsCount, matching the
        /// repository's parameter order.
        /// </summary>
        public IList<Part> GetPartMasterList(int pageIndex, int pageSize, string filter, int dealerId,
            int companyId, int userId, out int recordsCount, int HPId = 0)
        {
            return _sparesMasterRepository.GetPartMasterList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount, HPId);
        }

        /// <summary>
        /// Takes no userId, unlike the hours-preventive header lookups above, and passes the
        /// schedule id as hoursPreventiveId.
        /// </summary>
        public IList<HoursPreventivePart> GetHoursPreventivePartList(int dealerId, int companyId, int hoursPreventiveId)
        {
            return _serviceMasterRepository.GetHoursPreventivePartList(dealerId, companyId, hoursPreventiveId);
        }

        /// <summary>
        /// parts arrives as one string and isActive as a char; both are forwarded without parsing
        /// or validation, so any format rules for them live in the repository.
        /// </summary>
        public int SaveHoursPreventivePart(int Id, string parts, int dealerId, int companyId, int userId, char isActive)
        {
            return _serviceMasterRepository.SaveHoursPreventivePart(Id, parts, dealerId, companyId, userId, isActive);
        }

        public IList<PackingSlip> GetPackingSlipList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _serviceMasterRepository.GetPackingSlipList(dealerId, companyId, userId, flag);
        }

        public IList<PackingSlip> GetPackingSlipList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _serviceMasterRepository.GetPackingSlipList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public PackingSlip GetPackingSlipById(int id, int dealerId, int companyId, int userId)
        {
            return _serviceMasterRepository.GetPackingSlipById(id, dealerId, companyId, userId);
        }

        public int SavePackingSlip(PackingSlip packingSlip)
        {
            return _serviceMasterRepository.SavePackingSlip(packingSlip);
        }

        /// <summary>
        /// The hour-meter part, supply-line and financial-year methods take no userId, only dealer
        /// and company.
        /// </summary>
        public IList<HourMeterPart> GetHourMeterPartList(int dealerId, int companyId, bool flag = false)
        {
            return _serviceMasterRepository.GetHourMeterPartList(dealerId, companyId, flag);
        }
        public HourMeterPart GetHourMeterPartById(int id, int dealerId, int companyId)
        {
            return _serviceMasterRepository.GetHourMeterPartById(id, dealerId, companyId);
        }
        public int SaveHourMeterPart(HourMeterPart hourMeterPart)
        {
            return _serviceMasterRepository.SaveHourMeterPart(hourMeterPart);
        }
        /// <summary>
        /// Looks up by a string code rather than an int id; the code, including null or empty, goes
        /// to the repository unchanged.
        /// </summary>
        public FinancialYear GetFinancialYearByCode(string code, int dealerId, int companyId)
        {
            return _serviceMasterRepository.GetFinancialYearByCode(code, dealerId, companyId);
        }

        public IList<SupplyLine> GetSupplyLineList(int dealerId, int companyId, bool flag = false)
        {
            return _serviceMasterRepository.GetSupplyLineList(dealerId, companyId, flag);
        }
        /// <summary>
        /// Single job-type lookup; the unpaged job-type list above takes the same dealer, company
        /// and user arguments but no flag.
        /// </summary>
        public JobType GetJobTypeById(int id, int dealerId, int companyId, int userId)
        {
            return _serviceMasterRepository.GetJobTypeById(id, dealerId, companyId, userId);
        }

        public int SaveJobType(JobType jobType)
        {
            return _serviceMasterRepository.SaveJobType(jobType);
        }

        /// <summary>
        /// Each upsert method sends the whole list in a single repository call and returns the
        /// repository's result object; an empty or null list is not intercepted here.
        /// </summary>
        public JobTypeResult UpsertJobTypes(List<JobType> jobTypes)
        {
            return _serviceMasterRepository.UpsertJobTypes(jobTypes);
        }

        public JobDescriptionResult UpsertJobDescriptions(List<JobDescription> jobDescriptions)
        {
            return _serviceMasterRepository.UpsertJobDescriptions(jobDescriptions);
        }

        public ServiceTypeResult UpsertServiceTypes(List<ServiceType> serviceTypes)
        {
            return _serviceMasterRepository.UpsertServiceTypes(serviceTypes);
        }

        public ServiceSubTypeResult UpsertServiceSubTypes(List<ServiceSubType> serviceSubTypes)
        {
            return _serviceMasterRepository.UpsertServiceSubTypes(serviceSubTypes);
        }

        public BayResult UpsertBays(List<Bay> bays)
        {
            return _serviceMasterRepository.UpsertBays(bays);
        }

        /// <summary>
        /// The result type here is HourMeterResult, not a name built from HourMeterPart as the
        /// other upserts build theirs from the entity name.
        /// </summary>
        public HourMeterResult UpsertHourMeterParts(List<HourMeterPart> hourMeterParts)
        {
            return _serviceMasterRepository.UpsertHourMeterParts(hourMeterParts);
        }

        /// <summary>
        /// Packing slips follow the same single-call upsert path as the other entity lists.
        /// </summary>
        public PackingSlipResult UpsertPackingSlips(List<PackingSlip> packingSlips)
        {
            return _serviceMasterRepository.UpsertPackingSlips(packingSlips);

        }



    }
}
