/*
 * Summarises customers for a journey view: CustomerJourney holds identity, contact details and
 * counts of complaints, bookings, deliveries and job cards, while CustomerJourneyInner holds one
 * document row with its number, date, status, chassis, payment mode and model.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class CustomerJourney
    {
        public int customer_id { get; set; }
        public string firstname { get; set; }
        public string fathername { get; set; }
        /// <summary>
        /// Creation date is held as a string, as is date in the inner row.
        /// </summary>
        public string customer_created { get; set; }
        public string cityname { get; set; }
        public string address { get; set; }
        public string mob_number { get; set; }
        public int total_complaint { get; set; }
        public int total_booking { get; set; }

        public int total_delivery { get; set; }
        public int total_jobcard { get; set; }
    }

    public class CustomerJourneyInner
    {
        public string docno { get; set; }
        public string date { get; set; }
        public string status { get; set; }

        public string chasis { get; set; }

        public string paymode { get; set; }
        public string model { get; set; }
        public string materialcode { get; set; }
    }
}
