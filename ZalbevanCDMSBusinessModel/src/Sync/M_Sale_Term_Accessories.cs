/*
 * Accessory record with id, name, a material id held in MaterailId, and a text active flag.
 */
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Sale_Term_Accessories
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MaterailId { get; set; }
        public string IsActive { get; set; }
    }
}
