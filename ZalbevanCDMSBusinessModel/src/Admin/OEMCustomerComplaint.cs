/*
 * Master record for a customer complaint, with a name, IsActive as a string and a group id that is
 * a string rather than an int.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class OEMCustomerComplaint
    {
        public int CustomerComplaintId { get; set; } = default!;

        public string CustomerComplaintName { get; set; } = default!;

        public string IsActive { get; set; } = default!;

        public string CustomerComplaintGroupId { get; set; }
    }
}
