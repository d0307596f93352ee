/*
 * Holds an OTP string and a list of dealer details that stays null until assigned.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class SubsidyDealer
    {
        public string? OTP { get; set; } = default!;

        public List<SubsidyDealerDetails> subsidyDealers { get; set; }
    }
}
