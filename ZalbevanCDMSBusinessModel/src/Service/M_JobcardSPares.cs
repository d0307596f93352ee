/*
 * Shapes for jobcard inspection details and for OEM report listings. M_Jobcard_Additional_Details
 * records tyre and battery readings for each wheel position alongside customer and location data.
 * M_OEM_Report_Details is one report row, and OEMShowGridData wraps a list of such rows together
 * with two record counts.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_Jobcard_Additional_Details
    {
        public int JobcardId { get; set; }
        public string ChasisNo { get; set; }
        /// <summary>
        /// The four nullable booleans give each position (front or rear, right or left) a third,
        /// unset state distinct from false; each has a matching text field below and a decimal
        /// pressure further down.
        /// </summary>
        public bool? RadioButtonFrontRT { get; set; }
        public bool? RadioButtonFrontLT { get; set; }
        public bool? RadioButtonRearRT { get; set; }
        public bool? RadioButtonRearLT { get; set; }
        public string RadioButtonFrontRTTextbox { get; set; }
        public string RadioButtonFrontLTTextbox { get; set; }
        public string RadioButtonRearRTTextbox { get; set; }
        public string RadioButtonRearLTTextbox { get; set; }
        /// <summary>
        /// RadioButtonVoltage and RadioButtonCSG are nullable too, so null means no choice was
        /// recorded.
        /// </summary>
        public bool? RadioButtonVoltage { get; set; }
        public bool? RadioButtonCSG { get; set; }
        public int FuelLevel { get; set; }
        /// <summary>
        /// Customer location comes as name-and-id pairs such as State and StateID, so both halves
        /// of a pair must be set together to stay consistent.
        /// </summary>
        public int CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string EngineNo { get; set; }
        public string ModelName { get; set; }
        public string PurchaseDate { get; set; }
        public string CustomerPhoneNo { get; set; }
        public string State { get; set; }
        public int StateID { get; set; }
        public string District { get; set; }
        public int DistrictID { get; set; }
        public string Tehsil { get; set; }
        public int TehsilID { get; set; }
        public string Village { get; set; }
        public int VillageID { get; set; }
        public int FuelLevel2 { get; set; }
        /// <summary>
        /// Pressures, voltage and cell gravities are decimals, which keeps the stored readings free
        /// of binary floating-point rounding.
        /// </summary>
        public decimal FrontRightTyrePressure { get; set; }
        public decimal FrontLeftTyrePressure { get; set; }
        public decimal RearRightTyrePressure { get; set; }
        public decimal RearLeftTyrePressure { get; set; }
        public decimal BatteryVoltage { get; set; }
        /// <summary>
        /// BatteryCelGravity1 to 6 are six fixed properties rather than a list, so changing the
        /// number of readings means changing this type.
        /// </summary>
        public decimal BatteryCelGravity1 { get; set; }
        public decimal BatteryCelGravity2 { get; set; }
        public decimal BatteryCelGravity3 { get; set; }
        public decimal BatteryCelGravity4 { get; set; }
        public decimal BatteryCelGravity5 { get; set; }
        public decimal BatteryCelGravity6 { get; set; }
        public string TractorRegistrationNo { get; set; }
        public string JobcardStage { get; set; }
    }

    public class M_OEM_Report_Details
    {
        public int Id { get; set; }
        public string ComplaintNumber { get; set; }
        public string Complaintdate { get; set; }
        public string CustomerName { get; set; }
        public string Mobilenumber { get; set; }
        public string ChassisNumber { get; set; }
        public string DateOfSale { get; set; }
        public string OEMPartName { get; set; }
        public string OEMmakes { get; set; }
        public string OEMSerialNumber { get; set; }
        public string OEMServiceCenterDetails { get; set; }
        /// <summary>
        /// ComplaintNo sits beside ComplaintNumber; the two are independent strings that nothing
        /// here keeps in step.
        /// </summary>
        public string ComplaintNo { get; set; }
        public string Customercomplaint { get; set; }
        public string DealerObservation { get; set; }
        /// <summary>
        /// Photos1 to Photos3 give exactly three fixed photo slots, each a single string.
        /// </summary>
        public string Photos1 { get; set; }
        public string Photos2 { get; set; }
        public string Photos3 { get; set; }
        public string PDF { get; set; }
        public string Tyre_Specs { get; set; }
        public string DealerName { get; set; }
        public string HMR { get; set; }
        public string Model { get; set; }

        /// <summary>
        /// oEM_Report_List nests rows of the same type and has no initializer, so it is null until
        /// assigned.
        /// </summary>
        public List<M_OEM_Report_Details> oEM_Report_List { get; set; }
    }

    public class OEMShowGridData
    {
        /// <summary>
        /// ReportList has no initializer and is null until set; TotalRecords and NoOfRecords are
        /// independent integers that nothing here derives from the list.
        /// </summary>
        public IList<M_OEM_Report_Details> ReportList { get; set; }
        public int TotalRecords { get; set; }
        public int NoOfRecords { get; set; }

    }
}
