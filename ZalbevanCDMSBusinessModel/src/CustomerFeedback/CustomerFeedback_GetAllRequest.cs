/*
 * Paging shapes for a grid of customer-profile feedback. GetAllRequest carries status, dealer,
 * filter text and page settings, but its date range is not set by the caller. Its two getters
 * compute that range from the clock as the current calendar quarter on every read.
 * CustomerFeedbackGridModel returns the rows with two record counts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.CustomerFeedback
{
    public class CustomerFeedbackGridModel
    {
        /// <summary>
        /// Not initialised, so it stays null until filled.
        /// </summary>
        public IList<CustomerProfileFeedback> CustomerProfileFeedbacks { get; set; }
        public int TotalRecords { get; set; }
        public int NoOfRecords { get; set; }
    }
    public class CustomerProfileFeedback
    {
        public int Customer_profile_summary_id { get; set; }
        public string exe_tenure { get; set; }
        public int mst_customer_id { get; set; }
        public string customer_name { get; set; }        
        public string Phone_number { get; set; }
        public string Zone_name { get; set; }
        public string district { get; set; }
        public string tehsil { get; set; }
        public string village { get; set; }
        public string state_name { get; set; }
        public string TM_Name { get; set; }
        public int TM_Empno { get; set; }
        public string TM_Email { get; set; }
        public string Dealer_AO { get; set; }
        public string dealer_location { get; set; }
        public string dealer_code { get; set; }
        public DateTime latest_buy_date { get; set; }
        /// <summary>
        /// Formats on each read; for example, 5 March 2024 gives "05-03-2024", and an unset date
        /// gives "01-01-0001".
        /// </summary>
        public string latest_buy_date_only { get { return this.latest_buy_date.ToString("dd-MM-yyyy"); } }
        public string feedback_status { get; set; }
        public string DealerRemarks { get; set; }
        public string CallCenterRemarks { get; set; }
        public string CallCenterFeedback { get; set; }
    }
    public class GetAllRequest
    {

        /// <summary>
        /// Has no setter, so binding cannot supply it. On 17 Aug it drops 16 days to reach 1 Aug,
        /// then (8-1)%3 = 1, so it steps back one month to 1 Jul.
        /// </summary>
        public DateTime FromDate
        {
            get
            {
                DateTime curDate = DateTime.Now;

                // First date of the current quarter
                DateTime firstDateOfQuarter = curDate.Date;

                // AddDays to move to the first date of the current month
                firstDateOfQuarter = firstDateOfQuarter.AddDays(-((curDate.Day) - 1));

                // AddMonths to move to the first date of the current quarter
                return firstDateOfQuarter.AddMonths(-(((curDate.Month) - 1) % 3)); 
            }
        }

        /// <summary>
        /// On 17 Aug it starts from 1 Aug and adds 3-(7%3) = 2 months to reach 1 Oct, then
        /// subtracts a day to give 30 Sep. In December it reaches 1 Jan of the next year and
        /// returns 31 Dec, at midnight.
        /// </summary>
        public DateTime ToDate
        {
            get
            {                
                DateTime curDate = DateTime.Now;

                DateTime lastDateOfQuarter = curDate.Date.AddDays(-((curDate.Day) - 1));
                // AddMonths to move to the first date of the next quarter              
                lastDateOfQuarter = lastDateOfQuarter.AddMonths((3 - ((curDate.Month - 1) % 3)));

                // Minus by 1 day to arrive at the last day of the current quarter
                return lastDateOfQuarter.AddDays(-1); 
            }
        }

        public string Status { get; set; }
        public int DealerId { get; set; }        
        public string Filter { get; set; }
        public int NoOfRecords { get; set; }

        /// <summary>
        /// Defaults to 1, so a request that never sets Page asks for the first page; the setter
        /// does not check the range.
        /// </summary>
        private int _page = 1;
        public int Page { get { return _page; } set { _page = value; } }
    }    
}
