/*
 * Groups branch, dealer, company and user ids with an order quantity limit, an order flag and a
 * consent image URL.
 */
namespace Zalbevan.CDMS.BusinessModel.Base
{
    public class M_BaseData
    {
        public int BranchId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int UserId { get; set; }
        public int MaxOrderQuantity { get; set; }
        /// <summary>
        /// Kept as a string rather than a bool, so callers compare text.
        /// </summary>
        public string IsTofOrderPlaced { get; set; }

        /// <summary>
        /// Consent Image URL
        /// </summary>
        public string ConsnetImage { get; set; }
    }
}
