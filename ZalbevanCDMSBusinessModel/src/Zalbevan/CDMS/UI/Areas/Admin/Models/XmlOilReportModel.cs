/*
 * Holds id and text pairs for months and years, and a closure model that carries both lists along
 * with two closure date strings. It also holds a list of customers, each with a name and contact,
 * used for notifications.
 */
using System.Collections.Generic;
using System.Web;

namespace Zalbevan.CDMS.UI.Areas.Admin.Models
{
    public class Months
    {
        public int Id { get; set; }
        public string Month { get; set; }
    }
    public class Years
   {
        public int Id { get; set; }
        public string Year { get; set; }
    }
    public class Closure
    {
        /// <summary>
        /// Neither list is initialized, so each is null until assigned.
        /// </summary>
        public IList<Months> GetMonthsList { get; set; }
        public IList<Years> GetYearsList { get; set; }
        public string ClosureDate { get; set; }
        public string ClosureDate_new { get; set; }
    }

    public class CustDetailsForNotifications
    {
        public List<CustDetails> CustList { get; set; }
    }

    public class CustDetails
    {
        public int CustID { get; set; }
        public string CustName { get; set; }
        public string CustContact { get; set; }
    }
}
