/*
 * Plain data record pairing a customer's numeric id with its name.
 */
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Customer
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
