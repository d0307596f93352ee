/*
 * Groups follow-up records for one Date into three lists: sale orders, allotments and deliveries.
 * Each list is created empty, so an unused stage gives an empty list.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class Follow_up_Api_Response
    {
        public string Date { get; set; }
        public List<Follow_Up_Api> SaleOrders { get; set; } = new List<Follow_Up_Api>();
        public List<Follow_Up_Api> Allotments { get; set; } = new List<Follow_Up_Api>();
        public List<Follow_Up_Api> Deliveries { get; set; } = new List<Follow_Up_Api>();
    }
    
}
