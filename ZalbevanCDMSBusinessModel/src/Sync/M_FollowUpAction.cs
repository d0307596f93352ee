/*
 * Plain data record pairing a follow-up action's numeric id with its name.
 */
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_FollowUpAction
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
