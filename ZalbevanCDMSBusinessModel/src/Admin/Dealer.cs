/*
 * Holds a dealer master record together with the data an edit form needs: address, tax and
 * registration numbers, appointment and owner details, login fields, and option lists for states,
 * districts, tehsils, firm types, languages, area offices, RTOs and parent dealers. Choices from
 * the multi-select lists come back as single strings in DealerTypeIds and SelectedRtoIds, while
 * the list properties carry the options. DealerType, Dealer2, DealerResult and DealerBulkResult
 * are smaller shapes for type options, id-name-code lookups, the outcome of one operation and the
 * counts from a bulk operation.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using System;
using System.Collections.Generic;
using System.Web;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class Dealer
    {
        public int Id { get; set; }
        public int DealerId { get; set; }
        public string DealerName { get; set; }
        public string DealerLocation { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        public string Code { get; set; }
        public string OEMCode { get; set; }
        public string Description { get; set; }
        public string ShortName { get; set; }
        /// <summary>
        /// A single char; IsActiveDealer and IsDeactivated below are a string and a bool and are
        /// set independently of it.
        /// </summary>
        public char IsActive { get; set; }
        public int CBy { get; set; }
        /// <summary>
        /// CBy and CTime are non-nullable while UBy and UTime are nullable, so a record that was
        /// never updated can leave the update pair null.
        /// </summary>
        public DateTime CTime { get; set; }
        public int? UBy { get; set; }
        public DateTime? UTime { get; set; }
        public int DealerGroupId { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// Starts as an empty Company, so callers can set its fields without a null check.
        /// </summary>
        public Company Company { get; set; } = new Company();
        public string FileName { get; set; }
        public string DealerDet { get; set; }
        public string HouseNumber { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public int State { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string DealerEmail { get; set; }
        public string DealerMobile { get; set; }
        public string Pincode { get; set; }
        public string TinNo { get; set; }
        public string VatNo { get; set; }
        public string GstNo { get; set; }
        public string PanNo { get; set; }
        public string CinNo { get; set; }
        public string OEMDealerCode { get; set; }
        public string TerritoryManager { get; set; }
        public string AreaOfficeCode { get; set; }
        public string ZonalCode { get; set; }
        public string AreaOfficeName { get; set; }
        public string BranchSuffix { get; set; }
        public int FirmTypeId { get; set; }
        /// <summary>
        /// Defaults to "Main" when the caller does not set it.
        /// </summary>
        public string DealerCategory { get; set; } = "Main";
        /// <summary>
        /// The dates on this class are strings, so their format and parsing rest with whoever fills
        /// and reads them.
        /// </summary>
        public string AppointmentDate { get; set; }
        public string AppointmentFrom { get; set; }
        public string AppointmentTo { get; set; }
        public string AreaofConcentration { get; set; }
        public string OwnerName { get; set; }
        public string DateofBirth { get; set; }
        public string Qualification { get; set; }
        public string Passport { get; set; }
        public string OtherFranchises { get; set; }
        public string FinancialYearStart { get; set; }
        public string FinancialYearEnd { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// No attribute ties ConfirmPassword to Password, so any match check happens wherever the
        /// model is handled.
        /// </summary>
        public string ConfirmPassword { get; set; }
        public string DistictId { get; set; }
        public string TehsilId { get; set; }
        public int Step { get; set; }
        /// <summary>
        /// The option lists are not initialised, unlike Company, so they stay null until assigned.
        /// </summary>
        public IList<BaseData> StateList { get; set; }
        public IList<FirmType> FirmTypeList { get; set; }
        public IList<District> DistrictList { get; set; }
        public IList<TehsilList> TehsilList { get; set; }
        public string IsCDMS { get; set; }
        public string MaterialNo { get; set; }
        public string EngineNo { get; set; }
        public string ErrorMsg { get; set; }
        /// <summary>
        /// RetValue and ErrorMsg carry an operation outcome back on the same object.
        /// </summary>
        public int RetValue { get; set; }
        public IList<BaseData> TerritoryManagerList { get; set; }
        public IList<BaseData> ZonalCodeList { get; set; }

        public decimal RatePerHour { get; set; }
        public int SelectedLanguageId { get; set; }
        public IList<BaseData> LanguageList { get; set; }
        public string IsActiveDealer { get; set; }
        /// <summary>
        /// The selected dealer types travel as one string, while DealerTypeList supplies the
        /// options with their IsSelected values.
        /// </summary>
        public string DealerTypeIds { get; set; }
        public IList<DealerType> DealerTypeList { get; set; }

        /// <summary>
        /// The subsidy and gram panchayat groups each repeat an active value, a name and a code,
        /// all as strings.
        /// </summary>
        public string SubsidyIsActivedealer { get; set; }
        public string SubsidyDealerName { get; set; }
        public string SubsidyDealerCode { get; set; }

        public string GramPanchayatIsActivedealer { get; set; }     
        public string GramPanchayatDealerName { get; set; }
        public string GramPanchayatDealerCode { get; set; }


        public string SVMGRMobile { get; set; }
        public string TehsilName { get; set; }
        public string DistrictName { get; set; }
        public int AdmDealerOwnerDetailId { get; set; }
        /// <summary>
        /// These snake-case properties sit beside TerritoryManager and FirmTypeId as separate
        /// members, so a serializer treats them as distinct.
        /// </summary>
        public string territory_manager { get; set; }
        public string firm_type { get; set; }

        public IList<AreaOffice> AreaOfficeList { get; set; }
        public bool IsDeactivated { get; set; }
        public string AadhaarNumber { get; set; }
        public string AadharImage { get; set; }
        /// <summary>
        /// HttpPostedFileBase holds the file posted with an MVC form, while AadharImage holds a
        /// string value.
        /// </summary>
        public HttpPostedFileBase AadharSaveImage { get; set; }
        public string CityName { get; set; }
        public string Village { get; set; }
        public string Block { get; set; }
        public string PostOffice { get; set; }
        public string District { get; set; }
        public string Tehsil { get; set; }
        public string ExpactedDeactivationDate { get; set; }
        public IList<Rto> RtoList { get; set; }
        /// <summary>
        /// The selected RTOs come back as one string, with RtoList holding the options.
        /// </summary>
        public string SelectedRtoIds { get; set; }

        // Parent Dealer
        public int? ParentDealerId { get; set; }
        /// <summary>
        /// ParentDealerId above is nullable, so a dealer can have no parent; ParentDealerList
        /// supplies the choices.
        /// </summary>
        public string ParentDealerName { get; set; }
        public IList<BaseData> ParentDealerList { get; set; }
    }

    /// <summary>
    /// An option row for choosing dealer types, where IsSelected is held as an int.
    /// </summary>
    public class DealerType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string IsActive { get; set; }
        public int IsSelected { get; set; }
    }

    /// <summary>
    /// A minimal dealer identity for lookups: id, name and code.
    /// </summary>
    public class Dealer2
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    public class DealerResult
    {
        public int Result { get; set; }
        public string Message { get; set; }
    }
 

    /// <summary>
    /// Counts from a bulk dealer operation, split into added, skipped and failed, with a summary
    /// message.
    /// </summary>
    public class DealerBulkResult
    {
        public int AddedCount { get; set; }
        public int SkippedCount { get; set; }
        public int FailedCount { get; set; }
        public string Message { get; set; }
    }
}
