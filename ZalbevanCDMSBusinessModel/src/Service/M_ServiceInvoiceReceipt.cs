/*
 * A flat receipt record for one service invoice. It holds invoice, jobcard and customer
 * identifiers, tractor model, service type and sub-type, the mechanic as a single string, the
 * invoice and paid amounts as decimals, and an int pay type. Unlike most classes in this
 * namespace, it does not extend M_BaseData.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_ServiceInvoiceReceipt
    {
        public int InvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public int JobCardId { get; set; }
        public string JobCardNo { get; set; }
        public string JobCardDate { get; set; }
        public string CustomerName { get; set; }
        public string CustomerPhoneNo { get; set; }
        public string Village { get; set; }
        public string District { get; set; }
        public string ChasisNo { get; set; }
        public int ModelId { get; set; }
        public string ModelName { get; set; }
        public string ModelImage { get; set; }
        public string ServiceType { get; set; }
        public string ServiceSubType { get; set; }
        public string Mechanic { get; set; }
        /// <summary>
        /// InvoiceAmount and PaidAmount are stored separately, so any balance must be worked out by
        /// the reader; for example, 1000.00 invoiced and 600.00 paid leaves 400.00.
        /// </summary>
        public Decimal InvoiceAmount { get; set; }
        public Decimal PaidAmount { get; set; }
        public int PayType { get; set; }
    }

    
}
