/*
 * Declares the data-access contract for service master data: PDI and warranty types, service types
 * and sub-types, job types and descriptions, bays, sublets, hours-preventive records and their
 * parts, packing slips, hour-meter parts, financial years and supply lines. Most areas pair a
 * short list with a paged list. The short list has an optional flag that defaults to false, and
 * the paged list returns its total through out recordsCount. Each area also has a GetById and a
 * Save that returns an int. Several areas add an Upsert that takes a whole List and returns an
 * area-specific result object.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.Repository.Contracts.Master
{
    public interface IServiceMasterRepository
    {
        /// <summary>
        /// The PDI and warranty type reads take no dealer, company or user scope, while their
        /// deletes take companyId.
        /// </summary>
        PDIType GetPDITypeById(int id);
        IList<PDIType> GetPDITypeList(int pageIndex, int pageSize, string filter, out int recordsCount);
        int SavePDIType(PDIType PDIType);
        int DeletePDIType(int id,int companyId);
        WarrantyType GetWarrantyTypeById(int id);
        IList<WarrantyType> GetWarrantyTypeList(int pageIndex, int pageSize, string filter, out int recordsCount);
        int SaveWarrantyType(WarrantyType warrantyType);
        int DeleteWarrantyType(int id,int companyId);

        #region service type
        IList<ServiceType> GetServiceTypeList(int dealerId, int companyId, int userId, bool flag = false);

        IList<ServiceType> GetServiceTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        ServiceType GetServiceTypeById(int id, int dealerId, int companyId, int userId);

        int SaveServiceType(ServiceType serviceType);
        /// <summary>
        /// Batch counterpart to SaveServiceType: it takes the full list in one call and reports
        /// through ServiceTypeResult rather than an int.
        /// </summary>
        ServiceTypeResult UpsertServiceTypes(List<ServiceType> serviceTypes);
        #endregion

        #region job type
        IList<JobType> GetJobTypeList(int dealerId, int companyId, int userId);
        #endregion

        #region bay
        IList<Bay> GetBayList(int dealerId, int companyId, int userId, bool flag = false);

        IList<Bay> GetBayList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        Bay GetBayById(int id, int dealerId, int companyId, int userId);

        int SaveBay(Bay bay);

        BayResult UpsertBays(List<Bay> bays);
        #endregion
        #region job description
        IList<JobDescription> GetJobDescriptionList(int dealerId, int companyId, int userId, bool flag = false);

        IList<JobDescription> GetJobDescriptionList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Takes the same paging and filter arguments as the paged lists but has no out
        /// recordsCount, so callers get no total. It returns BaseData rather than JobType.
        /// </summary>
        IList<BaseData> JobTypeGridView1(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId);
        JobDescription GetJobDescriptionById(int id, int dealerId, int companyId, int userId);

        JobTypeResult UpsertJobTypes(List<JobType> jobTypes);
        JobDescriptionResult UpsertJobDescriptions(List<JobDescription> jobDescriptions);
        int SaveJobDescription(JobDescription jobDescription);

        #endregion

        #region serviceSubType
        IList<ComplaintGroup> GetComplaintGroupList(int dealerId, int companyId, int userId, bool flag = false);
        IList<ServiceSubType> GetServiceSubTypeList(int dealerId, int companyId, int userId, bool flag = false);
        /// <summary>
        /// group sits between pageSize and filter, so the argument order differs from the other
        /// paged lists in this interface.
        /// </summary>
        IList<ServiceSubType> GetServiceSubTypeList(int pageIndex, int pageSize,int group, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        ServiceSubType GetServiceSubTypeById(int id, int dealerId, int companyId, int userId);
        ServiceSubTypeResult UpsertServiceSubTypes(List<ServiceSubType> serviceSubTypes);
        int SaveServiceSubType(ServiceSubType serviceSubType);
        
        #endregion

        #region Sublet
        IList<Sublet> GetSubletList(int dealerId, int companyId, int userId, bool flag = false);

        IList<Sublet> GetSubletList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        Sublet GetSubletById(int id, int dealerId, int companyId, int userId);

        int SaveSublet(Sublet sublet);
        #endregion

        #region Hours Proventive

        IList<HoursPreventive> GetHoursPreventiveList(int dealerId, int companyId, int userId, bool flag = false);

        IList<HoursPreventive> GetHoursPreventiveList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        HoursPreventive GetHoursPreventiveById(int id, int dealerId, int companyId, int userId);

        int SaveHoursPreventive(HoursPreventive hoursPreventive);
        IList<HoursPreventivePart> GetHoursPreventivePartList(int dealerId, int companyId, int hoursPreventiveId);
        /// <summary>
        /// parts arrives as a single string and isActive as a char. The ids and scope are passed
        /// separately, not as a HoursPreventivePart object.
        /// </summary>
        int SaveHoursPreventivePart(int Id, string parts,int dealerId, int companyId, int userId,char isActive);
        #endregion

        #region Packing Slip

        IList<PackingSlip> GetPackingSlipList(int dealerId, int companyId, int userId, bool flag = false);

        IList<PackingSlip> GetPackingSlipList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        PackingSlip GetPackingSlipById(int id, int dealerId, int companyId, int userId);

        int SavePackingSlip(PackingSlip packingSlip);

        PackingSlipResult UpsertPackingSlips(List<PackingSlip> packingSlips);
        #endregion

        #region hour meter parts
        /// <summary>
        /// The hour-meter part members are scoped by dealerId and companyId only and take no
        /// userId.
        /// </summary>
        IList<HourMeterPart> GetHourMeterPartList(int dealerId, int companyId, bool flag = false);

        HourMeterPart GetHourMeterPartById(int id, int dealerId, int companyId);

        int SaveHourMeterPart(HourMeterPart hourMeterPart);
        HourMeterResult UpsertHourMeterParts(List<HourMeterPart> hourMeterParts);
        #endregion

        #region finance year
        /// <summary>
        /// Looks up by a string code rather than an int id.
        /// </summary>
        FinancialYear GetFinancialYearByCode(string code, int dealerId, int companyId);

        #endregion

        #region supply Line
        /// <summary>
        /// This differs from ISparesMasterRepository.GetSupplyLineList, which has no flag
        /// parameter.
        /// </summary>
        IList<SupplyLine> GetSupplyLineList(int dealerId, int companyId, bool flag = false);
        #endregion

        /// <summary>
        /// Declared outside the job type region, but it works with GetJobTypeList and
        /// UpsertJobTypes to read and save a single job type.
        /// </summary>
        JobType GetJobTypeById(int id, int dealerId, int companyId, int userId);

        int SaveJobType(JobType jobType);

    }
}
