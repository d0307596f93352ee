/*
 * Models for finding and showing service appointments. ServiceModel carries the required date
 * range, text search and company scope in, and returns appointment rows and the time-slot master
 * list. Smaller types hold dealer contact, a chassis with its model, a time slot, and the fields
 * used to tell a customer about a cancellation.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Service.ServiceCustomer
{
    public class ServiceModel 
    {
        /// <summary>
        /// An explicit empty constructor, which leaves every property at its default value.
        /// </summary>
        public ServiceModel()
        {
        }

        /// <summary>
        /// [Required] on a nullable DateTime makes validation fail when the date is absent.
        /// </summary>
        [Required]
        public DateTime? StartDate { get; set; }
        [Required]
        public DateTime? EndDate { get; set; }
        public string SearchText { get; set; }
        /// <summary>
        /// Plain int, so a request without a session user reads as 0.
        /// </summary>
        public int Session_UserId { get; set; }
        

        public List<ServiceDetail> ServiceDetail { get; set; }
        public List<TimeSlotMaster> TimeSlots { get; set; }

        public string ColumnName { get; set; }
        /// <summary>
        /// Nullable, so a null company means it was not specified rather than company 0.
        /// </summary>
        public int? CompanyId { get; set; }
    }
    public class ServiceDetail
    {
        public int srv_service_appointment_id { get; set; }
        public string loc_code { get; set; }
        public string appointment_no { get; set; }
        /// <summary>
        /// Non-nullable DateTime values read as DateTime.MinValue when no value is supplied.
        /// </summary>
        public DateTime appointment_date { get; set; }
        public DateTime booking_date { get; set; }
        public string chassis_no { get; set; }
        public string reg_no { get; set; }
        public string complaint { get; set; }
        public string model_name { get; set; }
        public int customer_id { get; set; }
        public int jobcard_id { get; set; }
        public int branch_id { get; set; }
        public int adm_dealer_id { get; set; }
        public int adm_company_id { get; set; }
        public string doc_status { get; set; }
        public int doc_id { get; set; }
        public string doc_action { get; set; }
        public string processed { get; set; }
        public DateTime processed_on { get; set; }
        public string is_web { get; set; }
        public int year_id { get; set; }

        public string first_name { get; set; }
        public string last_name { get; set; }
        public string mob_number { get; set; }
        public string whatsapp_number { get; set; }
        public DateTime scheduled_date { get; set; }
        public string Status { get; set; }
        public string appointment_time { get; set; }
        public string scheduled_time { get; set; }
        /// <summary>
        /// Each time exists both as display text (appointment_time, scheduled_time) and as a
        /// nullable slot id. The slot id is null when no slot was chosen.
        /// </summary>
        public int? appointment_time_slot_id { get; set; }
        public int? scheduled_time_slot_id { get; set; }
        public string service_address { get; set; }
        public string service_type { get; set; }
        public string DealerCode { get; set; }


    }
    public class DealerDetail
    {
        public string dealership_name { get; set; }
        public string mob_number { get; set; }
    }
    public class ChassisDetailForCust
    {
        public string ChassisNo { get; set; }
        public string ChassisModel { get; set; }
    }

    /// <summary>
    /// ID is nullable, so a slot entry can exist with no id, for example as a blank option.
    /// </summary>
    public class TimeSlotMaster 
    {
        public int? ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
    /// <summary>
    /// Every field is a string, including the date and time, so the values are used as given rather
    /// than parsed.
    /// </summary>
    public class CancelSMSEntity
    {
        public string appointment_time { get; set; }
        public string appointment_date { get; set; }
        public string dealership { get; set; }
        public string cust_contact { get; set; }
    }
}
