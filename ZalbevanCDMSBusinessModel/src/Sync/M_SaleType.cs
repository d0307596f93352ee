/*
 * Plain data record pairing a sale type's numeric id with its name.
 */
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_SaleType
    {
        public int Id { get; set; }
        public string Name { get; set; }

    }
}
