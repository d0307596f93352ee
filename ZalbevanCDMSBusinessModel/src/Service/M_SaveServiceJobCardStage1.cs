/*
 * Many members are value types, so anything the caller leaves out arrives as 0, false or
 * DateTime.MinValue rather than as a missing marker; only JobcardId and ServiceDueDate are
 * nullable. The two list members, ServiceSubTypes and Complaints, have no initializer and stay
 * null unless set, unlike the lists in the sales models. Flags such as IsInsideWorkshop and isWeb
 * are strings, so their allowed values are not fixed here.
 */
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// Stage 1 payload for a job card: customer, tractor, service type, readings and complaints.
    /// </summary>
    public class M_SaveServiceJobCardStage1 : M_BaseData
    {
        /// <summary>
        /// Nullable, so an unset job card id differs from an id of 0.
        /// </summary>
        public int? JobcardId { get; set; }
        public int CustomerId { get; set; }
        public string CustomerPhone { get; set; }
        public int AppointmentId { get; set; }
        public DateTime AppointmentDate { get; set; }
        public int ModelId { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string RegistrationNo { get; set; }
        public DateTime JobCardDate { get; set; }
        public int HoursDriven { get; set; }
        public DateTime FailureDate { get; set; }
        public int FailureHours { get; set; }
        public int JobTypeId { get; set; }
        public int ServiceTypeId { get; set; }
        public List<int> ServiceSubTypes { get; set; }
        public int OprationAtFailure { get; set; }
        public string IsInsideWorkshop { get; set; }
        public string IsNormalService { get; set; }
        public int WorkShopBranchId { get; set; }
        public decimal EstCost { get; set; }
        public DateTime ExpDelDate { get; set; }
        public string IsStandByTractor { get; set; }
        /// <summary>
        /// A long, unlike the int ids around it.
        /// </summary>
        public long SyncId { get; set; }
        public int ServiceClassId { get; set; }
        public string BroughtByName { get; set; }
        public string BroughtByPhone { get; set; }
        public int AdvisorId { get; set; }
        public int FuelLevel { get; set; }
        public DateTime? ServiceDueDate { get; set; }
        public int ServiceDueHours { get; set; }
        public decimal FrontRightTyrePressure { get; set; }
        public decimal FrontLeftTyrePressure { get; set; }
        public decimal RearRightTyrePressure { get; set; }
        public decimal RearLeftTyrePressure { get; set; }
        public decimal BatteryVoltage { get; set; }
        /// <summary>
        /// Six separate cell readings, BatteryCelGravity1 through 6, each a decimal that defaults
        /// to 0.
        /// </summary>
        public decimal BatteryCelGravity1 { get; set; }
        public decimal BatteryCelGravity2 { get; set; }
        public decimal BatteryCelGravity3 { get; set; }
        public decimal BatteryCelGravity4 { get; set; }
        public decimal BatteryCelGravity5 { get; set; }
        public decimal BatteryCelGravity6 { get; set; }
        public int LastServiceHours { get; set; }
        public string isWeb { get; set; }
        public List<M_Complaints> Complaints { get; set; }
        /// <summary>
        /// A bool, so it defaults to false when absent, while the similar flags above are strings.
        /// </summary>
        public bool isRepairAlongService { get; set; }
        public string appointment_no { get; set; }
        public int WarrantyTypeId { get; set; }
        public string CustomServiceSubtype { get; set; }
    }
}
