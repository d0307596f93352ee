/*
 * Holds one customer profile feedback row: customer identity, location, the TM's name, number and
 * email, dealer details, last purchase date and feedback status.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.BigQueryData
{
    public class CustomerProfileFeedback
    {
        public int Customer_profile_summary_id { get; set; }
        public string exe_tenure { get; set; }
        public int mst_customer_id { get; set; }
        public string customer_name { get; set; }
        public string Zone_name { get; set; }
        public string district { get; set; }
        public string tehsil { get; set; }
        public string village { get; set; }
        public string state_name { get; set; }
        public string TM_Name { get; set; }
        /// <summary>
        /// Plain int, so a missing employee number reads as 0.
        /// </summary>
        public int TM_Empno { get; set; }
        public string TM_Email { get; set; }
        public string Dealer_AO { get; set; }
        public string dealer_location { get; set; }
        public string dealer_code { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset latest_buy_date reads as DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime latest_buy_date { get; set; }
        public string feedback_status { get; set; }
    }
}
