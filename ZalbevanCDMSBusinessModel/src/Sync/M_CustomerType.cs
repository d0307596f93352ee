/*
 * Plain data record pairing a customer type's numeric id with its name.
 */
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_CustomerType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
