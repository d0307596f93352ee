/*
 * Flat row of due-service values with no serialization attributes. The id fields are int, so an
 * unset id reads as 0. Dates and Datedif stay strings in whatever form they were filled.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_DueService
    {
        public int adm_dealer_id { get; set; }
        public int srv_jobcard_id { get; set; }
        public int cust_id { get;  set; }
        public string customer_name { get;  set; }
        public string mob_number { get;  set; }
        public string whatsapp_number { get; set; }
        public string service_due_date { get;  set; }
        /// <summary>
        /// Datedif is text, not a number. Sorting or comparing it as a string puts "10" before "9".
        /// </summary>
        public string Datedif { get;  set; }
        public string model_code { get;  set; }
        public string modelname { get;  set; }
        public string chasis_no { get;  set; }
        public int state_id { get;  set; }
        public string state_name { get; set; }
        public string language { get; set; }
    }
}
