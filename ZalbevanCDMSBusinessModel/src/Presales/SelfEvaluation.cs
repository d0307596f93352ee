/*
 * Shapes for employee target tracking and follow-up discussions. These include a per-employee stat
 * row with overall counts plus four weekly breakdowns, and two ways to request those stats: by
 * year and month, or by date range. Further types cover reading and saving follow-up discussions
 * for an enquiry, a target input, and several notification-style replies.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    /// <summary>
    /// Top-level counts come first. W1 to W4 repeat HotPlus, Hot, Warm, Cold and Delivery per week,
    /// without OpenHot or Short. TargetMonth is text, not a date.
    /// </summary>
    public class M_EmployeeTargetStat
    {
        public string TargetMonth { get; set; }
        public int EmployeeId { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string City { get; set; }
        public string Tehsil { get; set; }
        public string Village { get; set; }
        public int EnquiryRatio { get; set; }
        public int DeliveryRatio { get; set; }
        public int EnquiryTarget { get; set; }
        public int DeliveryTarget { get; set; }
        public int HotPlus { get; set; }
        public int Hot { get; set; }
        public int Warm { get; set; }
        public int Cold { get; set; }
        public int OpenHot { get; set; }
        public int Delivery { get; set; }
        public int Short { get; set; }
        public int W1HotPlus { get; set; }
        public int W1Hot { get; set; }
        public int W1Warm { get; set; }
        public int W1Cold { get; set; }
        public int W1Delivery { get; set; }
        public int W2HotPlus { get; set; }
        public int W2Hot { get; set; }
        public int W2Warm { get; set; }
        public int W2Cold { get; set; }
        public int W2Delivery { get; set; }
        public int W3HotPlus { get; set; }
        public int W3Hot { get; set; }
        public int W3Warm { get; set; }
        public int W3Cold { get; set; }
        public int W3Delivery { get; set; }
        public int W4HotPlus { get; set; }
        public int W4Hot { get; set; }
        public int W4Warm { get; set; }
        public int W4Cold { get; set; }
        public int W4Delivery { get; set; }
    }

    /// <summary>
    /// Asks by FromDate and ToDate, while M_EmployeeTargetStat_Request asks by int Year and Month.
    /// Nothing here checks that Month lies in 1 to 12 or that FromDate precedes ToDate.
    /// </summary>
    public class M_EmployeeTargetStatDateRangeWise_Request : M_BaseData
    {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
    }

    public class M_EmployeeTargetStat_Request : M_BaseData
    {
        public int Year { get; set; }
        public int Month { get; set; }
    }

    public class M_Followup_Discussion
    {
        public int Id { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Text here, unlike the DateTime FollowUpDate on M_ProspectFollowUp.
        /// </summary>
        public string FollowupDate { get; set; }
        public string Discussion { get; set; }
  
    }
    public class M_Get_Followup_Discussion_Request : M_BaseData
    {
        public int EnquiryId { get; set; }
    }

    public class M_Save_Followup_Discussion_Request : M_BaseData
    {
        /// <summary>
        /// No initializer, so a request without this key leaves it null. Each item carries its own
        /// EnquiryId, so one request can cover several enquiries.
        /// </summary>
        public List<M_Save_Followup_Discussion> Discussions { get; set; }
    }
    public class M_Save_Followup_Discussion
    {
        public int EnquiryId { get; set; }
        public string VisitDate { get; set; }
        public string NextFollowupDate { get; set; }
        public string ExpDeliveryDate { get; set; }
        public string Discussion { get; set; }
        public long SyncId { get; set; }
    }
    public class M_TargetInput : M_BaseData
    {
        public int EmployeeId { get; set; }
        public int EnquiryCount { get; set; }
        public int DeliveryCount { get; set; }
    }
    /// <summary>
    /// M_Zero_Enquiry, M_No_Show, M_Zero_Delivery and M_Save_Employee_Target_Response declare the
    /// same four members but share no base type, so a change to one is not carried to the others.
    /// </summary>
    public class M_Zero_Enquiry
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public string DeviceKey { get; set; }

        public string Message { get; set; }
    }

    public class M_No_Show
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public string DeviceKey { get; set; }

        public string Message { get; set; }
    }

    public class M_Zero_Delivery
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public string DeviceKey { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// Same NotificationId and Info pair as M_EndResult_PushMessage, without an enquiry id.
    /// </summary>
    public class M_No_Data_Message
    {
        public int NotificationId { get; set; }
        public string Info { get; set; }
    }

    public class M_Save_Employee_Target_Response
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public string DeviceKey { get; set; }

        public string Message { get; set; }
    }
}
