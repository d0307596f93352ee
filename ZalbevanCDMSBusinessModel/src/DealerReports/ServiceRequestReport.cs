/*
 * Row and page shapes for a service-request report. ServiceRequestReport is one appointment, with
 * fields for the customer, location, dealer, job card, invoice and time slots.
 * ServiceRequestsReport wraps a list of these rows with two record counts.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.DealerReports
{
    public class ServiceRequestReport
    {       
        public int srv_service_appointment_id { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }        
        public string mob_number { get; set; }        
        public string model_name { get; set; }        
        public string village_name { get; set; }        
        public string tehsil_name { get; set; }        
        public string district_name { get; set; }
        public string state_name { get; set; }        
        public string appointment_no { get; set; }
        /// <summary>
        /// Each nullable date has a matching _string field, and nothing here derives one from the
        /// other, so whoever fills the row must set both.
        /// </summary>
        public DateTime? appointment_date { get; set; }
        public string appointment_date_string { get; set; }
        public DateTime? scheduled_date { get; set; }
        public string scheduled_date_string { get; set; }        
        public string CCM { get; set; }        
        public string dealer_code { get; set; }        
        public string dealer_name { get; set; }        
        public string city_name { get; set; }        
        public string chassis_no { get; set; }        
        public string jobcard_no { get; set; }
        public DateTime? jobcard_date { get; set; }
        public string jobcard_date_string { get; set; }
        public string jobcard_type { get; set; }
        public DateTime? jobcard_punch_time { get; set; }
        public string jobcard_punch_time_string { get; set; }
        /// <summary>
        /// Nullable, so a row can exist with no customer id.
        /// </summary>
        public int? customer_id { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// Slot ids are nullable and paired with text slot fields that are filled separately.
        /// </summary>
        public int? appointment_time_slot_id { get; set; }
        public int? scheduled_time_slot_id { get; set; }
        public string appointment_time_slot { get; set; }
        public string scheduled_time_slot { get; set; }        
        public string cancel_reason { get; set; }
        public string Invoice_No { get; set; }
        /// <summary>
        /// Nullable amounts let a row carry no value, which is distinct from 0.
        /// </summary>
        public decimal? grand_total { get; set; }
        public decimal? total_discount { get; set; }

        public string service_address { get; set; }
        public string service_type { get; set; }
    }

    public class ServiceRequestsReport
    {
        /// <summary>
        /// Not initialised, so it is null until a list is assigned.
        /// </summary>
        public List<ServiceRequestReport> lstReport { get; set; }
        /// <summary>
        /// The same pair of counts, TotalRecords and NoOfRecords, as in CustomerFeedbackGridModel.
        /// </summary>
        public int TotalRecords { get; set; }
        public int NoOfRecords { get; set; }
    }
}
