/*
 * Models the listing and saving of delivery challans: DeliveryChallansMain wraps a list of
 * challans, DeliveryChallansRequest carries dealer, company, search text and date-range filters,
 * and SaveDeliveryChallans carries an order number, a date and a finance institution id.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class DeliveryChallansMain
    {
        /// <summary>
        /// Starts as an empty list, so it is not null after construction unless it is reassigned.
        /// </summary>
        public List<DeliveryChallans> lstDeliveryChallans { get; set; } = new List<DeliveryChallans>();
    }
    public class DeliveryChallans
    {
        public int id { get; set; }
        public string delivery_no { get; set; }
        public string chassis_no { get; set; }        
        public string dealer_code { get; set; }

    }

    public class DeliveryChallansRequest
    {
        public int dealer_id { get; set; }
        public string search { get; set; }

        public string fromdate { get; set; }
        public string todate { get; set; }
        public int CompanyId { get; set; }
}

    public class SaveDeliveryChallans
    {
        public int id { get; set; }
        public string do_no { get; set; }
        public string do_date { get; set; }
        public string finance_institution_id { get; set; }

    }
}
