/*
 * Holds one flat delivery row for a tractor: customer, zone, state, dealer, area office, serial,
 * model, HP category, payment mode and customer type.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.BigQueryData
{
    public class DeliveryReport
    {
        public int CustomerId { get; set; }
        public string Zone { get; set; }
        public string State { get; set; }
        public string DealerCode { get; set; }
        public string DealerLocation { get; set; }
        public string AreaOffice { get; set; }
        public string TractorSerialNumber { get; set; }
        public string ModelName { get; set; }
        public string HPCategory { get; set; }
        /// <summary>
        /// Non-nullable, so a row without a delivery date shows DateTime.MinValue.
        /// </summary>
        public DateTime DateDelivered { get; set; }
        public string PaymentMode { get; set; }
        public string CustomerType { get; set; }
        public string CustomerName { get; set; }
    }
}
