/*
 * Holds the fields for closing a jobcard on top of M_BaseData: start time, next-service date and
 * hours, close date, a delay reason id with a free-text alternative, comments and the stage-2
 * jobs.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_SaveJobcardClose : M_BaseData
    {
        public int JobcardId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime ServiceDueDate { get; set; }
        public int ServiceDueHours { get; set; }
        public DateTime CloseDate { get; set; }
        public int DelayReasonId { get; set; }
        public string OtherDelayReason { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// This list has no initializer, so it stays null unless the caller or deserializer sets
        /// it.
        /// </summary>
        public List<M_ServiceStage2Job> Jobs { get; set; }
    }
}
