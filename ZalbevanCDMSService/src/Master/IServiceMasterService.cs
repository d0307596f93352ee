/*
 * Declares the contract for service master data: PDI and warranty types, service types and sub
 * types, job types and descriptions, bays, sublets, hours preventive schedules and their parts,
 * packing slips, hour meter parts, complaint groups, supply lines and a financial year lookup.
 * Many entities offer an unpaged list filtered by dealer, company and user with a flag defaulting
 * to false, a paged list that returns the total through an out recordsCount, a get by id and a
 * single save returning an int. Some also have an Upsert that takes a whole list and returns a
 * type-specific result object.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.Service.Master
{
    public interface IServiceMasterService
    {
        /// <summary>
        /// PDI and warranty type methods take no dealer id, and their getters and lists take no
        /// company id either; only the deletes take companyId.
        /// </summary>
        PDIType GetPDITypeById(int id);
        IList<PDIType> GetPDITypeList(int pageIndex, int pageSize, string filter, out int recordsCount);
        int SavePDIType(PDIType PDIType);
        int DeletePDIType(int id,int companyId);

        WarrantyType GetWarrantyTypeById(int id);
        IList<WarrantyType> GetWarrantyTypeList(int pageIndex, int pageSize, string filter, out int recordsCount);
        int SaveWarrantyType(WarrantyType warrantyType);
        int DeleteWarrantyType(int id, int companyId);

        IList<ServiceType> GetServiceTypeList(int dealerId, int companyId, int userId, bool flag = false);

        IList<ServiceType> GetServiceTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        ServiceType GetServiceTypeById(int id, int dealerId, int companyId, int userId);
        IList<JobType> GetJobTypeList(int dealerId, int companyId, int userId);
        int SaveServiceType(ServiceType serviceType);
        /// <summary>
        /// Takes the whole list in one call and returns a ServiceTypeResult, whereas
        /// SaveServiceType takes one entity and returns an int.
        /// </summary>
        ServiceTypeResult UpsertServiceTypes(List<ServiceType> serviceTypes);

        IList<Bay> GetBayList(int dealerId, int companyId, int userId, bool flag = false);

        IList<Bay> GetBayList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Bay GetBayById(int id, int dealerId, int companyId, int userId);
        int SaveBay(Bay bay);
        BayResult UpsertBays(List<Bay> bays);


        IList<JobDescription> GetJobDescriptionList(int dealerId, int companyId, int userId, bool flag = false);

        IList<JobDescription> GetJobDescriptionList(int pageIndex, int pageSize, string filter

            , int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Takes the same paging and filter arguments as the paged GetJobDescriptionList but has no
        /// out recordsCount, so callers get no total row count from it, and it returns BaseData
        /// rather than a typed entity.
        /// </summary>
        IList<BaseData>  JobTypeGridView1(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId);
        JobDescription GetJobDescriptionById(int id, int dealerId, int companyId, int userId);
        int SaveJobDescription(JobDescription jobDescription);
        JobTypeResult UpsertJobTypes(List<JobType> jobTypes);
        JobDescriptionResult UpsertJobDescriptions(List<JobDescription> jobDescriptions);

        IList<ComplaintGroup> GetComplaintGroupList(int dealerId, int companyId, int userId, bool flag = false);

        IList<ServiceSubType> GetServiceSubTypeList(int dealerId, int companyId, int userId, bool flag = false);

        /// <summary>
        /// Besides paging and filter, this overload takes a group id before the filter string; the
        /// other paged list overloads here have no such argument.
        /// </summary>
        IList<ServiceSubType> GetServiceSubTypeList(int pageIndex, int pageSize, int group, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        ServiceSubType GetServiceSubTypeById(int id, int dealerId, int companyId, int userId);
        int SaveServiceSubType(ServiceSubType serviceSubType);
        ServiceSubTypeResult UpsertServiceSubTypes(List<ServiceSubType> serviceSubTypes);


        IList<Sublet> GetSubletList(int dealerId, int companyId, int userId, bool flag = false);

        IList<Sublet> GetSubletList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Sublet GetSubletById(int id, int dealerId, int companyId, int userId);
        int SaveSublet(Sublet sublet);

        IList<HoursPreventive> GetHoursPreventiveList(int dealerId, int companyId, int userId, bool flag = false);

        IList<HoursPreventive> GetHoursPreventiveList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        HoursPreventive GetHoursPreventiveById(int id, int dealerId, int companyId, int userId);
        int SaveHoursPreventive(HoursPreventive hoursPreventive);

        /// <summary>
        /// hpId is optional with a default of 0 and sits after the out parameter, so calls that
        /// omit it pass 0.
        /// </summary>
        IList<Part> GetPartMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount,int hpId = 0);

        IList<HoursPreventivePart> GetHoursPreventivePartList(int dealerId, int companyId, int hoursPreventiveId);
        /// <summary>
        /// Parts are passed as one string rather than as a collection of HoursPreventivePart, and
        /// the active state is passed as a char.
        /// </summary>
        int SaveHoursPreventivePart(int Id, string parts, int dealerId, int companyId, int userId, char isActive);

        IList<PackingSlip> GetPackingSlipList(int dealerId, int companyId, int userId, bool flag = false);

        IList<PackingSlip> GetPackingSlipList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        PackingSlip GetPackingSlipById(int id, int dealerId, int companyId, int userId);
        int SavePackingSlip(PackingSlip packingSlip);
        PackingSlipResult UpsertPackingSlips(List<PackingSlip> packingSlips);

        /// <summary>
        /// Hour meter part methods take no userId, unlike most entity methods in this interface.
        /// </summary>
        IList<HourMeterPart> GetHourMeterPartList(int dealerId, int companyId,bool flag=false);
        HourMeterPart GetHourMeterPartById(int id, int dealerId, int companyId);
        int SaveHourMeterPart(HourMeterPart hourMeterPart);
        HourMeterResult UpsertHourMeterParts(List<HourMeterPart> hourMeterParts);
        FinancialYear GetFinancialYearByCode(string code, int dealerId, int companyId);
        IList<SupplyLine> GetSupplyLineList(int dealerId, int companyId, bool flag = false);
        JobType GetJobTypeById(int id, int dealerId, int companyId, int userId);
        int SaveJobType(JobType jobType);
    }
}
