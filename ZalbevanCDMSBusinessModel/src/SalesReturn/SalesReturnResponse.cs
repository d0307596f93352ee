/*
 * Vehicle and customer details for a sales return, with current status, return date and type, role
 * and remarks, added to the shared base data.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.SalesReturn
{
    public class SalesReturnResponse : M_BaseData
    {
        public string date_delivered { get; set; }
        public string Chassis_no { get; set; }
        public string model_name { get; set; }
        public string eng_no { get; set; }
        public string color { get; set; }
        public string customer_name { get; set; }
        public string phone { get; set; }
        public string father_name { get; set; }
        public string village { get; set; }
        public int customer_id { get; set; }
        public string Message { get; set; }
        public string current_status { get; set; }
        public string sales_return_date { get; set; }
        /// <summary>
        /// return_Type and invoice_id are public fields, not properties, so code that reflects over
        /// properties alone does not see them.
        /// </summary>
        public string return_Type;
        public int status_code { get; set; }
        public string role { get; set; }
        public int invoice_id;
        public string srv_remarks { get; set; }
        public string ModelImage { get; set; }
        public int TM_Status_Code { get; set; }
    }
}
