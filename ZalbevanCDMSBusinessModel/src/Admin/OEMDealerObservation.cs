/*
 * Master record for a dealer observation, with a code, IsActive as a string and an int
 * CustomerComplaintId that refers to a customer complaint by id.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class OEMDealerObservation
    {
        public int DealerObservationId { get; set; } = default!;

        public string DealerObservationName { get; set; } = default!;

        public string ObservationCode { get; set; } = default!;

        public int CustomerComplaintId { get; set; } = default!;

        public string IsActive { get; set; } = default!;
    }
}
