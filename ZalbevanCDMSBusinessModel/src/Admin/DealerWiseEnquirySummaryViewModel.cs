/*
 * One summary row per dealer, holding sales hierarchy names and enquiry counts split into hot,
 * warm and cold for the opening, current and balance figures. It also carries current and
 * year-to-date counts for deliveries, lost enquiries and closed enquiries.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class DealerWiseEnquirySummaryViewModel
    {
        public string State { get; set; } = default!;
        public string ZonalHead { get; set; } = default!;
        public string StateHead { get; set; } = default!;
        public string AreaManager { get; set; } = default!;
        public string TerritoryManager { get; set; } = default!;
        public string DealerCode { get; set; } = default!;
        public string DealerLocation { get; set; } = default!;
        public int DealerId { get; set; } = default!;
        public int OpeningHot { get; set; } = default!;
        public int OpeningWarm { get; set; } = default!;
        public int OpeningCold { get; set; } = default!;
        /// <summary>
        /// OpeningTotal is stored, not computed, so nothing here enforces that it equals the sum of
        /// hot, warm and cold; with 3, 2 and 5, the producer must set it to 10 itself.
        /// </summary>
        public int OpeningTotal { get; set; } = default!;
        public int CurrentHot { get; set; } = default!;
        public int CurrentWarm { get; set; } = default!;
        public int CurrentCold { get; set; } = default!;
        public int CurrentEnquiryTotal { get; set; } = default!;
        public int CurrentDelivery { get; set; } = default!;
        public int CurrentLostCases { get; set; } = default!;
        public int CurrentClosedLeads { get; set; } = default!;
        public int YTDDelivery { get; set; } = default!;
        public int YTDLostEnquiries { get; set; } = default!;
        public int YTDClosedEnquiries { get; set; } = default!;
        public int BalanceHot { get; set; } = default!;
        public int BalanceWarm { get; set; } = default!;
        public int BalanceCold { get; set; } = default!;        
        /// <summary>
        /// BalanceTotal and CurrentEnquiryTotal are likewise plain fields, set by whatever fills
        /// the row.
        /// </summary>
        public int BalanceTotal { get; set; } = default!; 
    }
}
