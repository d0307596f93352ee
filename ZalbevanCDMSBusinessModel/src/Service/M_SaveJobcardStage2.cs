/*
 * Carries a full stage-2 jobcard save on top of M_BaseData: mechanics and bay, fuel level, ticked
 * general checklist ids, four tyre pressures, battery voltage and six cell gravity readings, the
 * same closing fields as M_SaveJobcardClose, and nested lists of parts, actual complaints and
 * jobs. None of the lists has an initializer, so each one is null until it is set.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_SaveJobcardStage2 : M_BaseData
    {
        public int JobcardId { get; set; }
        /// <summary>
        /// Mechanic1Id and Mechanic2Id are separate ints, and mechanic_ids further down is its own
        /// string field. Nothing in this class keeps them in step.
        /// </summary>
        public int Mechanic1Id { get; set; }
        public int Mechanic2Id { get; set; }
        public int BayId { get; set; }
        public int FuelLevel { get; set; }
        public List<int> GeneralChecklists { get; set; }
        public decimal FrontRightTyrePressure { get; set; }
        public decimal FrontLeftTyrePressure { get; set; }
        public decimal RearRightTyrePressure { get; set; }
        public decimal RearLeftTyrePressure { get; set; }
        public decimal BatteryVoltage { get; set; }
        public decimal BatteryCelGravity1 { get; set; }
        public decimal BatteryCelGravity2 { get; set; }
        public decimal BatteryCelGravity3 { get; set; }
        public decimal BatteryCelGravity4 { get; set; }
        public decimal BatteryCelGravity5 { get; set; }
        public decimal BatteryCelGravity6 { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime ServiceDueDate { get; set; }
        public int ServiceDueHours { get; set; }
        public DateTime CloseDate { get; set; }
        public int DelayReasonId { get; set; }
        public string OtherDelayReason { get; set; }
        public string Comments { get; set; }

        /// <summary>
        /// This name is snake_case, unlike its neighbours, so a name-matching serializer needs the
        /// key spelled with the underscores exactly as shown.
        /// </summary>
        public int workshop_branch_id { get; set; }

        public List<M_ServiceStage2Part> Parts { get; set; }

        public List<M_AddStage2ActualComplaint> ActualComplaints { get; set; }
        public List<M_ServiceStage2Job> Jobs { get; set; }

        public string mechanic_ids { get; set; }

        /// <summary>
        /// This is a string that sits beside the DateTime CloseDate. The model does not convert
        /// between the two, so each is sent and read separately.
        /// </summary>
        public string CloseDateTemp { get; set; }
    }
}
