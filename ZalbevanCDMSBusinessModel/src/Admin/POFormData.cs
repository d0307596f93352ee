/*
 * Bundles the data a purchase order form needs: the party type and party details, payment mode and
 * bank options as id-name pairs, and a billing address.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class POFormData
    {
        public IdName PartyType { get; set; }
        public PartyDetails PartyDetails { get; set; }
        public IList<IdName> PaymentModes { get; set; }
        public IList<IdName> BankNames { get; set; }
        public string BillingAddress { get; set; }
    }
}
