/*
 * Holds one presales enquiry as a set of plain settable values that other code fills and reads:
 * identifiers and dates, customer and contact details, chosen models and implements, location ids
 * with their display names, and status strings. Most child collections and sub-objects are created
 * with the instance, so readers can enumerate or dereference them without null checks unless a
 * caller assigns null. It also carries option lists for states, districts, models and similar
 * choices. Two read-only properties render its dates as day/month/year text.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Master;
using System;
using System.Collections.Generic;


namespace Zalbevan.CDMS.BusinessModel.Presales
{
    /// <summary>
    /// Extends BaseData. StateList below also uses BaseData itself as its item type.
    /// </summary>
    public class Enquiry : BaseData
    {
        public string EnquiryNo { get; set; }
        public DateTime EnquiryDate { get; set; }
        public int CustomerId { get; set; }
        public string ExistingCustomer { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string FatherName { get; set; }
        public DateTime ExpDeliveryDate { get; set; }
        public DateTime FirstVisitDate { get; set; }
        public DateTime NextVisitDate { get; set; }
        public string SalesCommission { get; set; }
        public int EmployeeId { get; set; }
        public int CommissionAgentId { get; set; }
        public string CampaignCode { get; set; }
        public string InitialStatus { get; set; }
        public string CurrentStatus { get; set; }
        public int SaleModeId { get; set; }
        public int ModelId { get; set; }
        public int AltModelId { get; set; }
        public int ImplementId1 { get; set; }
        public int ImplementId2 { get; set; }
        public int FutureImplementId1 { get; set; }
        public int FutureImplementId2 { get; set; }
        public string EnquiryType { get; set; }
        public string DocStatus { get; set; }
        public string DocAction { get; set; }
        public string Processed { get; set; }
        public DateTime ProcessedOn { get; set; }
        public string StateName { get; set; }
        public int StateId { get; set; }
        public string CallCenterAgentName { get; set; }
        public int CallCenterAgentId { get; set; }
        /// <summary>
        /// A char rather than a bool or string, so an unset value is '\0', not null.
        /// </summary>
        public char IsCallAttended { get; set; }
        /// <summary>
        /// Unlike the other lists, this one has no initializer, so it stays null until assigned.
        /// </summary>
        public IList<int> EnquiryIds { get; set; }
        public int LanguageId { get; set; }
        public string LanguageName { get; set; }
        public string MobileNumber { get; set; }
        public string AltMobileNumber { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int VillageId { get; set; }
        public int TractorUsageId { get; set; }
        public int CompitionModelId { get; set; }
        public int BranchId { get; set; }
        /// <summary>
        /// CustomerTractorId, PurchaseYear and EstimatedCostOfTractor are nullable, so null can
        /// mean "not given" apart from 0. The plain int ids default to 0.
        /// </summary>
        public int? CustomerTractorId { get; set; }
        public int ManufacturerId { get; set; }
        public int CustomerTractorModelId { get; set; }
        public int? PurchaseYear { get; set; }
        public int BuyerTypeId { get; set; }
        public int FinanceModeId { get; set; }
        public int? EstimatedCostOfTractor { get; set; }
        public IList<int> CropIds { get; set; } = new List<int>();
        public bool IsSubmit { get; set; }

        /// <summary>
        /// Kept as text, separate from the DateTime EnquiryDate; nothing here links the two.
        /// </summary>
        public string EnquiryGenrationDate { get; set; }
        public string Location { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Computed on each read from EnquiryDate. The quoted slashes are literal, so the current
        /// culture's date separator does not replace them. Day 5, month 3 gives "05/03/" followed
        /// by the four-digit year. An unset EnquiryDate is DateTime.MinValue and still formats, as
        /// 01/01/0001.
        /// </summary>
        public string DateEnquiry
        {
            get
            {
                return this.EnquiryDate.ToString("dd'/'MM'/'yyyy");
            }
        }

        /// <summary>
        /// Same format as DateEnquiry, applied to ExpDeliveryDate. It is get-only, so it cannot be
        /// assigned.
        /// </summary>
        public string DateExpDelivery
        {
            get
            {
                return this.ExpDeliveryDate.ToString("dd'/'MM'/'yyyy");
            }
        }
        public string ModelName { get; set; }
        public string IsContact { get; set; }
        public string IsBrochureReceived { get; set; }
        public string IsFurtherImp { get; set; }
        public string Remarks { get; set; }
        public string VillageName { get; set; }
        public string TehsilName { get; set; }
        public string DistrictName { get; set; }

        /// <summary>
        /// Created with the enquiry, so a new instance already holds empty lists and default
        /// sub-objects; assigning null to one removes that guarantee.
        /// </summary>
        public List<CustomerCrop> CustomerCropList { get; set; } = new List<CustomerCrop>();
        public List<CustomerImplement> CustomerImplementList { get; set; } = new List<CustomerImplement>();
        public List<CallCenterAssign> CallCenterAssignList { get; set; } = new List<CallCenterAssign>();
        public EnquiryProspect Prospect { get; set; } = new EnquiryProspect();
        public List<EnquiryProspectExpect> ProspectExpectation { get; set; } = new List<EnquiryProspectExpect>();
        public List<EnquiryQuestion> Questions { get; set; }=new List<EnquiryQuestion>();
        public List<EnquiryTractor> Tractors { get; set; } = new List<EnquiryTractor>();
        public EnquiryExchange Exchange { get; set; } = new EnquiryExchange();
        public List<EnquiryCompetitor> ProductCompetitors { get; set; } = new List<EnquiryCompetitor>();
        public EnquiryEndResult EndResult { get; set; } = new EnquiryEndResult();
        public CustomerAddress Communication { get; set; } = new CustomerAddress();
        public List<CustomerTractorUsage> TractorUsages { get; set; } = new List<CustomerTractorUsage>();

        /// <summary>
        /// Option lists also start empty.
        /// </summary>
        public IList<BaseData> StateList { get; set; } = new List<BaseData>();
        public IList<District> DistrictList { get; set; } = new List<District>();
        public IList<Tehsil> TehsilList { get; set; } = new List<Tehsil>();
        public IList<Village> VillageList { get; set; } = new List<Village>();
        public IList<Model> ZalbevanModelsList { get; set; } = new List<Model>();
        public IList<BuyerType> BuyerTypeList { get; set; } = new List<BuyerType>();
        public IList<MaterialTypeAttributeValue> TractorBrandList { get; set; } = new List<MaterialTypeAttributeValue>();
        public IList<Model> ModelsList { get; set; } = new List<Model>();
        public IList<TractorUsage> TractorUsageList { get; set; } = new List<TractorUsage>();
        public IList<FinanceMode> FinanceModeList { get; set; } = new List<FinanceMode>();


        /// <summary>
        /// DateofEnquiry (string) and DateOfEnquiry (DateTime) differ only in the case of one
        /// letter. They are separate properties of different types, and nothing here keeps them in
        /// step.
        /// </summary>
        public string DateofEnquiry { get; set; }
        public DateTime DateOfEnquiry { get; set; }

        public string RejectReason { get; set; }
        public string SkipReason { get; set; }

        public string DealerCode { get; set; }

    }
}
