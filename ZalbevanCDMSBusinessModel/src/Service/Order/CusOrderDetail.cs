/*
 * Shapes for searching and listing customer part orders. A search model carries date range, text,
 * type, paging and dealer/company scope. A result wrapper returns one page of order rows along
 * with record counts. All money and date values in the order row are strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Service.Order
{
    public class CustomerOrderMOdel
    {
        public string Customer { get; set; }
        public string OrderNo { get; set; }
        public string OrderDate { get; set; }
        public string PartDescription { get; set; }
        public string MobileNo { get; set; }
        public string BillingAddress { get; set; }
        public string BillingState { get; set; }
        public string Pincode { get; set; }
        /// <summary>
        /// Mrp, AmountPaid and Balance are text, so any arithmetic with them needs parsing first.
        /// </summary>
        public string Mrp { get; set; }
        public string AmountPaid { get; set; }
        public string Balance { get; set; }
        public string Type { get; set; }
        public string PaymentMode { get; set; }
        public string OrderDateTime { get; set; }
    }

    public class CUstomerOrderSearchModel
    {
        /// <summary>
        /// The date range is held both as nullable DateTime values and as the from_date/to_date
        /// strings. The two forms are set independently.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string SearchText { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Plain ints, so an unsent page or page size reads as 0.
        /// </summary>
        public int page { get; set; }
        public int noofrecords { get; set; }

        public string from_date { get; set; }
        public string to_date { get; set; }
        public int CompanyId { get; set; }

        public int DealerId { get; set; }
    }

    public class CustomerModel
    {
        /// <summary>
        /// TotalRecords and NoOfRecords are stored counts separate from the list, which makes
        /// paging possible without the full data set.
        /// </summary>
        public int TotalRecords { get; set; }
        public int NoOfRecords { get; set; }
        public List<CustomerOrderMOdel> CustomerOrderMOdel { get; set; }

    }

}
