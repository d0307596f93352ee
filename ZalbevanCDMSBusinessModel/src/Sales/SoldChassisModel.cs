/*
 * One sold chassis with its customer, invoice number and date, and its model and material ids,
 * names and description.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class SoldChassisModel
    {
        public string CustomerName { get; set; }
        public string MobNumber { get; set; }
        public string ChassisNo { get; set; }
        /// <summary>
        /// Non-nullable, so an unset row shows DateTime.MinValue.
        /// </summary>
        public DateTime DateInvoiced { get; set; }
        public int ModelId { get; set; }
        public int MaterialId { get; set; }
        public string ModelName { get; set; }
        public string MaterialName { get; set; }
        public string InvoiceNo { get; set; }
        public string ModelDescription { get; set; }
    }
}
