/*
 * Collects the master data lists and a few settings for one sync reply into a single object. Each
 * list starts empty rather than null: seven are created in the constructor and the rest by
 * property initializers, which run first. A caller can therefore add to or iterate any list
 * without a null check, unless a setter later assigns null. Several lists share an element type
 * and differ only by purpose, such as the model, machinery and FM lists. The scalar values have no
 * initializers, so strings start null and ints start zero.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Admin;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_MasterResponse
    {
        /// <summary>
        /// Creates the seven lists that lack property initializers; the other lists are already
        /// created by their initializers before this body runs, so none is built twice.
        /// </summary>
        public M_MasterResponse()
        {
            SaleTypes = new List<M_SaleType>();
            FollowUpActions = new List<M_FollowUpAction>();
            FollowUpPurposes = new List<M_FollowUpPurpose>();
            Titles = new List<M_Title>();
            VehicleColors = new List<M_VehicleColor>();
            // CustomerTypess holds M_CustomerType and is separate from CustomerTypes further down,
            // which holds M_Customer_Type; the two names differ by one letter, so pick the one
            // whose element type matches.
            CustomerTypess = new List<M_CustomerType>();
            Customers = new List<M_Customer>();
        }
        public List<M_SaleType> SaleTypes { get; set; }
        /// <summary>
        /// Models, Variants, MachineryModels and ServiceModels all hold M_Model, so which list an
        /// item lands in, not its type, tells them apart.
        /// </summary>
        public List<M_Model> Models { get; set; } = new List<M_Model>();
        /// <summary>
        /// Holds COM_Model items, a different element type from the M_Model lists around it.
        /// </summary>
        public List<COM_Model> ComPititorModels { get; set; } = new List<COM_Model>();
        public List<M_Model> Variants { get; set; } = new List<M_Model>();
        public List<M_Part> Parts { get; set; } = new List<M_Part>();
        public List<M_FollowUpAction> FollowUpActions { get; set; }
        public List<M_FollowUpPurpose> FollowUpPurposes { get; set; }
        public List<M_Title> Titles { get; set; }
        public List<M_VehicleColor> VehicleColors { get; set; }
        /// <summary>
        /// Languages holds the M_Language items defined in this namespace, each with an id, name
        /// and string active flag.
        /// </summary>
        public List<M_Language> Languages { get; set; } = new List<M_Language>();
        public List<M_Role> Roles { get; set; } = new List<M_Role>();
        public List<M_CustomerType> CustomerTypess { get; set; }
        public List<M_Village> Villages { get; set; } = new List<M_Village>();
        public List<M_City> Cities { get; set; } = new List<M_City>();
        public List<M_District> Districts { get; set; } = new List<M_District>();
        public List<M_Tehsil> Tehsils { get; set; } = new List<M_Tehsil>();
        public List<M_Block> Blocks { get; set; } = new List<M_Block>();
        public List<M_Post> Posts { get; set; } = new List<M_Post>();
        public List<M_FollowUp> FollowUps { get; set; } = new List<M_FollowUp>();
        /// <summary>
        /// ERDecisions holds M_Decision; the related M_Decision_Reason items go in the Reasons
        /// field near the end.
        /// </summary>
        public List<M_Decision> ERDecisions { get; set; } = new List<M_Decision>();
        public List<M_Manufacturer> Manufacturers { get; set; } = new List<M_Manufacturer>();
        public List<M_Employee> Employees { get; set; } = new List<M_Employee>();
        public List<M_FinanceMode> FinanceModes { get; set; } = new List<M_FinanceMode>();
        public List<M_FinanceInstitution> FinanceInstitutions { get; set; } = new List<M_FinanceInstitution>();
        public List<M_FinanceScheme> FinanceSchemes { get; set; } = new List<M_FinanceScheme>();
        public List<M_FinanceSchemeVillage> FinanceSchemeVillages { get; set; } = new List<M_FinanceSchemeVillage>();
        public List<M_IDType> IDTypes { get; set; } = new List<M_IDType>();
        public List<M_ItemClassification> ItemClassifications { get; set; } = new List<M_ItemClassification>();
        public List<M_Material> Materials { get; set; } = new List<M_Material>();
        public List<M_MaterialType> MaterialTypes { get; set; } = new List<M_MaterialType>();
        public List<M_Document> Documents { get; set; } = new List<M_Document>();
        public List<M_Customer> Customers { get; set; }
        public List<M_Installer> Installers { get; set; } = new List<M_Installer>();
        /// <summary>
        /// Date is kept as a string, so no date parsing or format is applied here; it and the two
        /// counts below start as null and zero.
        /// </summary>
        public string Date { get; set; }
        public int Enquiry { get; set; }
        public int Delivery { get; set; }
        public List<M_Checklist> Checklists { get; set; } = new List<M_Checklist>();
        public List<M_Tax> Taxes { get; set; } = new List<M_Tax>();
        public List<M_DealerMst> Dealers { get; set; } = new List<M_DealerMst>();
        public List<M_Sales_Reference_Type> SalesReferenceTypes { get; set; } = new List<M_Sales_Reference_Type>();
        public List<M_Sales_Receipt_Type> SalesReceiptTypes { get; set; } = new List<M_Sales_Receipt_Type>();
        public List<M_Payment_Mode> PaymentModes { get; set; } = new List<M_Payment_Mode>();
        public List<M_Module> Modules { get; set; } = new List<M_Module>();
        /// <summary>
        /// SpareMRPPwd is a plain string with no initializer, so it is null until assigned.
        /// </summary>
        public string SpareMRPPwd { get; set; }
        public List<M_Spares_Invoice_Category> SparesInvoiceCategories { get; set; } = new List<M_Spares_Invoice_Category>();
        public List<M_Spares_Invoice_Type> SparesInvoiceTypes { get; set; } = new List<M_Spares_Invoice_Type>();
        public List<M_Job_Type> JobTypes { get; set; } = new List<M_Job_Type>();
        public List<M_Job_Description> JobDescriptions { get; set; } = new List<M_Job_Description>();
        public List<M_Service_Type> ServiceTypes { get; set; } = new List<M_Service_Type>();
        public List<M_Service_Sub_Type> ServiceSubTypes { get; set; } = new List<M_Service_Sub_Type>();
        public List<M_Branch> Branches { get; set; } = new List<M_Branch>();

        public List<M_FuelTankLevel> FuelTankLevels { get; set; } = new List<M_FuelTankLevel>();

        /// <summary>
        /// OperationAtTimeFailure, like JobStatus, Sublet and Labour, has a singular-style name but
        /// holds a whole list.
        /// </summary>
        public List<M_OperationAtTimeFailure> OperationAtTimeFailure { get; set; } = new List<M_OperationAtTimeFailure>();
        /// <summary>
        /// ServiceDueDays and ServiceDueHours are plain ints defaulting to 0, so a response that
        /// never sets them carries zero for both.
        /// </summary>
        public int ServiceDueDays { get; set; }

        public int ServiceDueHours { get; set; }

        public List<M_Complaint_Group> ComplaintGroups { get; set; } = new List<M_Complaint_Group>();

        public List<M_Complaint> Complaints { get; set; } = new List<M_Complaint>();

        public List<M_JobStatus> JobStatus { get; set; } = new List<M_JobStatus>();
        /// <summary>
        /// SalesTermPaymentModes uses the same M_Payment_Mode type as PaymentModes but is a
        /// separate list, so items placed in one do not show in the other.
        /// </summary>
        public List<M_Payment_Mode> SalesTermPaymentModes { get; set; } = new List<M_Payment_Mode>();

        public List<M_OE_Group> OEGroups { get; set; } = new List<M_OE_Group>();

        public List<M_OE_Make> OEMakes { get; set; } = new List<M_OE_Make>();

        public List<M_Tyre_Type> TyreTypes { get; set; } = new List<M_Tyre_Type>();

        public List<M_Tyre_Size> TyreSizes { get; set; } = new List<M_Tyre_Size>();
        /// <summary>
        /// Transports and GRNCategories hold the Tractor_Recieving types, so their names are
        /// shorter than their element types.
        /// </summary>
        public List<M_Transport_Tractor_Recieving> Transports { get; set; } = new List<M_Transport_Tractor_Recieving>();
        public List<M_GRNCategory_Tractor_Recieving> GRNCategories { get; set; } = new List<M_GRNCategory_Tractor_Recieving>();

        public List<M_Spare_Order_Type> SpareOrderTypes { get; set; } = new List<M_Spare_Order_Type>();

        public List<M_Spare_Supply_Line> SpareSupplyLines { get; set; } = new List<M_Spare_Supply_Line>();

        public List<M_Spare_Transport_Option> SpareTransportOptions { get; set; } = new List<M_Spare_Transport_Option>();
        /// <summary>
        /// Element type is qualified with Service., so it is not taken from the Sync or Admin
        /// imports; the readiness checklist below is qualified the same way.
        /// </summary>
        public List<Service.M_PDI_Checklist> ServicePDICheckList { get; set; } = new List<Service.M_PDI_Checklist>();

        public List<M_Service_Classification> ServiceClassifications { get; set; } = new List<M_Service_Classification>();

        public List<M_Spare_Supplier> SpareSuppliers { get; set; } = new List<M_Spare_Supplier>();

        public List<Service.M_Readiness_Checklist> ServiceReadinessCheckList { get; set; } = new List<Service.M_Readiness_Checklist>();

        public List<M_Bay_Number> BayNumbers { get; set; } = new List<M_Bay_Number>();

        public List<M_Mechanic> Mechanics { get; set; } = new List<M_Mechanic>();

        public List<M_General_Checklist> GeneralChecklist { get; set; } = new List<M_General_Checklist>();

        public List<M_Sublet> Sublet { get; set; } = new List<M_Sublet>();
        public List<M_Labour> Labour { get; set; } = new List<M_Labour>();

        public List<M_Delay_Reason> DelayReason { get; set; } = new List<M_Delay_Reason>();

        public List<M_Bill_Type> BillTypes { get; set; } = new List<M_Bill_Type>();

        public List<M_Service_Invoice_Charge_Category> ServiceChargeCategories { get; set; } = new List<M_Service_Invoice_Charge_Category>();

        public List<M_Service_Invoice_Charge_Sub_Category> ServiceChargeSubCategories { get; set; } = new List<M_Service_Invoice_Charge_Sub_Category>();

        public List<M_Service_Invoice_Type> ServiceInvoiceTypes { get; set; } = new List<M_Service_Invoice_Type>();

        public List<M_Actual_Complaint> ActualComplaints { get; set; } = new List<M_Actual_Complaint>();

        public List<M_Observation> Observations { get; set; } = new List<M_Observation>();
        public List<M_Customer_Type> CustomerTypes { get; set; } = new List<M_Customer_Type>();

        public List<M_Dealer_Loyalty> LoyaltyList { get; set; } = new List<M_Dealer_Loyalty>();

        public List<M_Defect_Type> DefectTypes { get; set; } = new List<M_Defect_Type>();

        public List<M_Spare_PurchaseReturn_Type> SparePurchaseReturnTypes { get; set; } = new List<M_Spare_PurchaseReturn_Type>();

        public List<M_Spare_SaleReturn_Type> SpareSaleReturnTypes { get; set; } = new List<M_Spare_SaleReturn_Type>();

        public List<M_Warranty_Type> WarrantyTypes { get; set; } = new List<M_Warranty_Type>();

        public List<M_Goodwill_Reason> GoodwillReasons { get; set; } = new List<M_Goodwill_Reason>();

        /// <summary>
        /// GoodwillMappings holds M_Warranty_Mapping items; the property name and the element type
        /// differ, and the same holds for DefectCodes with M_Cause_Code and IdentificationCodes
        /// with M_Make_Code.
        /// </summary>
        public List<M_Warranty_Mapping> GoodwillMappings { get; set; } = new List<M_Warranty_Mapping>();

        public List<M_Cause_Code> DefectCodes { get; set; } = new List<M_Cause_Code>();

        public List<M_Make_Code> IdentificationCodes { get; set; } = new List<M_Make_Code>();

        public List<M_Packing_Type> PackingTypes { get; set; } = new List<M_Packing_Type>();

        /// <summary>
        /// Named with a lower-case first letter, unlike its neighbours; code that looks properties
        /// up by exact name must use this casing.
        /// </summary>
        public List<SubsidyDealerDetails> subsidyDealers { get; set; } = new List<SubsidyDealerDetails>();

        /// <summary>
        /// From here, each list with a Machinery prefix or suffix reuses the element type of an
        /// earlier service list, such as M_Labour for both Labour and LabourMachinery, keeping the
        /// two sets apart by property.
        /// </summary>
        public List<M_Model> MachineryModels { get; set; } = new List<M_Model>();

        public List<M_Model> ServiceModels { get; set; } = new List<M_Model>();

        public List<M_Job_Type> MachineryJobTypes { get; set; } = new List<M_Job_Type>();

        public List<M_Service_Type> MachineryServiceTypes { get; set; } = new List<M_Service_Type>();

        public List<M_Service_Sub_Type> MachineryServiceSubTypes { get; set; } = new List<M_Service_Sub_Type>();

        public List<M_OperationAtTimeFailure> OperationAtTimeFailureMachinery { get; set; } = new List<M_OperationAtTimeFailure>();

        public List<M_Complaint_Group> ComplaintGroupsMachinery { get; set; } = new List<M_Complaint_Group>();

        public List<M_Complaint> ComplaintsMachinery { get; set; } = new List<M_Complaint>();

        public List<M_Actual_Complaint> ActualComplaintMachinery { get; set; } = new List<M_Actual_Complaint>();

        public List<M_Observation> ObservationsMachinery { get; set; } = new List<M_Observation>();

        public List<M_General_Checklist> GeneralChecklistMachinery { get; set; } = new List<M_General_Checklist>();

        public List<M_Labour> LabourMachinery { get; set; } = new List<M_Labour>();

        public List<M_Sublet> SubletMachinery { get; set; } = new List<M_Sublet>();

        public List<M_OE_Group> OEGroupsMachinery { get; set; } = new List<M_OE_Group>();

        public List<M_OE_Make> OEMakesMachinery { get; set; } = new List<M_OE_Make>();

        public List<M_Service_Classification> ServiceClassificationsMachinery { get; set; } = new List<M_Service_Classification>();

        public List<M_Job_Description> MachineryJobDescriptions { get; set; } = new List<M_Job_Description>();

        public List<M_Complaints_Type> ComplaintTypes { get; set; } = new List<M_Complaints_Type>();
        /// <summary>
        /// Lists ending in FM likewise reuse element types from earlier lists, such as
        /// M_Spare_Order_Type in both SpareOrderTypes and SpareOrderTypesFM.
        /// </summary>
        public List<M_Spare_Order_Type> SpareOrderTypesFM { get; set; } = new List<M_Spare_Order_Type>();

        public List<M_Spare_Transport_Option> SpareTransportOptionsFM { get; set; } = new List<M_Spare_Transport_Option>();

        public List<M_Spare_Supplier> SpareSuppliersFM { get; set; } = new List<M_Spare_Supplier>();

        public List<M_Complaints_Type> ComplaintTypesFM { get; set; } = new List<M_Complaints_Type>();

        public List<M_Customer_Connect_Competitor_Brand> CustomerConnectCompetitorBrand { get; set; } = new List<M_Customer_Connect_Competitor_Brand>();
        public List<M_Labour> LabourFM { get; set; } = new List<M_Labour>();

        /// <summary>
        /// OemSupplier and the next four lists use element types without the M_ prefix;
        /// OEMTyreTubeSpecs has a property named the same as its element type.
        /// </summary>
        public List<OEMSupplier> OemSupplier { get; set; } = new List<OEMSupplier>();
        public List<OEMComplaintPart> OemComplaintPart { get; set; } = new List<OEMComplaintPart>();
        public List<OEMSupplierPartsMapping> OemSupplierPartsMapping { get; set; } = new List<OEMSupplierPartsMapping>();
        public List<OEMCustomerComplaint> OemCustomerComplaint { get; set; } = new List<OEMCustomerComplaint>();
        public List<OEMDealerObservation> OemDealerObservation { get; set; } = new List<OEMDealerObservation>();
        public List<OEMTyreTubeSpecs> OEMTyreTubeSpecs { get; set; } = new List<OEMTyreTubeSpecs>();
        public List<M_Sale_Term_Accessories> SaleTermAccessories { get; set; } = new List<M_Sale_Term_Accessories>();
        /// <summary>
        /// Reasons is a public field with an initializer, not a property like its neighbours, so
        /// code that reads only properties, for example through reflection with GetProperties, will
        /// not see it.
        /// </summary>
        public List<M_Decision_Reason> Reasons=new List<M_Decision_Reason>();
        /// <summary>
        /// State is singular in name but holds a list of M_State items.
        /// </summary>
        public List<M_State> State { get; set; } = new List<M_State>();
        public List<M_NonCommercial> NonCommercials { get; set; } = new List<M_NonCommercial>();

        /// <summary>
        /// LeadSource, like the other lists, starts empty, so a response with no lead sources
        /// yields an empty list rather than null.
        /// </summary>
        public List<M_Lead_Source> LeadSource { get; set; } = new List<M_Lead_Source>();
    }
}
