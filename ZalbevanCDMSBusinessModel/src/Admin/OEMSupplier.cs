/*
 * Master record for a supplier: an int id, a name and IsActive kept as a string.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class OEMSupplier
    {
        public int SupplierId { get; set; } = default!;

        public string SupplierName { get; set; } = default!;

        public string IsActive { get; set; } = default!;
    }
}
