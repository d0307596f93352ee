/*
 * Holds sales response shapes that group M_Prospect_lead records under a date, split by sale
 * orders, allotments and deliveries, or in a list with record and page-size counts.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_TransactionResponse_lead
    {
        public string Date { get; set; }
        public List<M_Prospect_lead> Prospects { get; set; } = new List<M_Prospect_lead>();
    }

    public class M_TransactionResponse_FM
    {
        /// <summary>
        /// Each list starts empty, so reading one gives no items rather than null.
        /// </summary>
        public List<M_Prospect_lead> SaleOrders { get; set; } = new List<M_Prospect_lead>();
        public List<M_Prospect_lead> Allotments { get; set; } = new List<M_Prospect_lead>();
        public List<M_Prospect_lead> Deliveries { get; set; } = new List<M_Prospect_lead>();
    }

    public class Sales_Term_List
    {
        public int TotalRecords { get; set; }
        public int PagePerSize { get; set; }
        public IList<M_Prospect_lead> SalesTermList { get; set; } = new List<M_Prospect_lead>();
    }
}
