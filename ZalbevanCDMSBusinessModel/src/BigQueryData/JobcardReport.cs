/*
 * Holds one job card row: customer, chassis, creation, close and invoice dates, area office,
 * service hours and cost figures.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.BigQueryData
{
    public class JobcardReport
    {
        public int JobcardId { get; set; }
        public int CustomerId { get; set; }
        public string ChasisNumber { get; set; }
        public DateTime CreationDate { get; set; }
        /// <summary>
        /// Non-nullable, so an open card's close date reads as DateTime.MinValue.
        /// </summary>
        public DateTime CloseDate { get; set; }
        public DateTime InvoicedDate { get; set; }
        public string AreaOffice { get; set; }
        public int ServiceHours { get; set; }
        /// <summary>
        /// The money amounts use decimal, so sums keep exact fractional values.
        /// </summary>
        public decimal EstimatedCost { get; set; }
        public decimal SparesAmount { get; set; }
        public decimal TotalInvoicedToCustomer { get; set; }
    }
}
