/*
 * Holds a dealer's id, code, name and location, a text IsCDMS flag, and the dealer's employees.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// Admin lookup or report row.
    /// </summary>
    public class UserDealer
    {
        public int DealerId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Location { get; set; }
        public string IsCDMS { get; set; }
        /// <summary>
        /// Starts as an empty list, so adding employees needs no null check.
        /// </summary>
        public List<UserDealerSalesManager> Employees { get; set; } = new List<UserDealerSalesManager>();
    }
}
