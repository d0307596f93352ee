/*
 * Request and response shapes for a dashboard summary. The request identifies the user, dealer,
 * company and selected financial year. The response returns integer tallies together with the
 * sidebar menu tree and the selectable financial years. There is no logic here, so any count left
 * unset reads as 0 and any list left unset reads as null.
 */
using System.Collections.Generic;
using System.Dynamic;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.FinancialYear;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class DashboardCount_Request
    {
        public int UserId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int SelectedFinancialYear { get; set; }
    }

    public class DashboardCount_Reponse
    {
        public int MonthlySaleCount { get; set; }
        public int DeliveryCount { get; set; }
        public int InstallationCount { get; set; }
        public int JobcardCount { get; set; }
        public IList<SideBarPermitions> sideBarPermitions { get; set; }
        public List<FinancialYearVM> FinancialYears { get; set; }
        public int SelectedFinancialYearId { get; set; }

        public int HotLeads { get; set; }
        public int WarmLeads { get; set; }
        public int ColdLeads { get; set; }

        public int UnderWarranty { get; set; }
        public int PostWarranty { get; set; }
        public int Delivery { get; set; }
        public int InvoiceCount { get; set; }
        public string CurrentFinancialYear { get; set; }

        /// <summary>
        /// A two-level map from an outer string key to an inner string key to a count. It stays
        /// null unless a caller assigns it, so readers must check for null before indexing.
        /// </summary>
        public Dictionary<string, Dictionary<string, int>> ServiceJobTypeCounts { get; set; }
    }

}
