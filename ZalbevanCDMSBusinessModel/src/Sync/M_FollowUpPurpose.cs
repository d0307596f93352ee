/*
 * Plain data record pairing a follow-up purpose's numeric id with its name.
 */
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_FollowUpPurpose
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
