/*
 * Nests four data shapes inside an outer class that has no members of its own, so other code names
 * them as, for example, CustomerServiceNotificationModel.CustomerSrvReport.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class CustomerServiceNotificationModel
    {

        /// <summary>
        /// Plain id and name pair; Name has no initializer and starts null.
        /// </summary>
        public class GeneralEntity
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }
        /// <summary>
        /// Paged result in which CustomerSrvList is null until assigned and TotalRecords and
        /// NoOfRecords are separate counts.
        /// </summary>
        public class CustomerSrvReportCount
        {
            public IList<CustomerSrvReport> CustomerSrvList { get; set; }
            public int TotalRecords { get; set; }
            public int NoOfRecords { get; set; }
        }
        public class CustomerSrvReport
        {
            public string? cust_id { get; set; } = default!;
            public string? first_name { get; set; } = default!;
            public string? mob_number { get; set; } = default!;
            public string? district { get; set; } = default!;
            public string? tehsil { get; set; } = default!;
            public string? village { get; set; } = default!;
            public string? model { get; set; } = default!;
            public string? chassis_no { get; set; } = default!;
            /// <summary>
            /// The sales date exists both as the DateTime? sales_date and as the string salesdate;
            /// they are independent properties.
            /// </summary>
            public DateTime? sales_date { get; set; } = default!;
            public DateTime? last_service_date { get; set; } = default!;
            public string? salesdate { get; set; } = default!;
            public string? DealerCode { get; set; } = default!;
            public string? ServiceDueDate { get; set; } = default!;
        }
       
        public class CustomerData
        {
            public int CustomerId { get; set; }
            public string mob_number { get; set; }
        }

    }
}
