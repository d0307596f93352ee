/*
 * Carries one chassis record's fields, most of them nullable so that a missing value stays null
 * rather than 0.
 */
using Newtonsoft.Json;
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class ChassisManagement
    {
        /// <summary>
        /// The null! initializers on nullable value types leave them null, exactly as having no
        /// initializer would.
        /// </summary>
        public long? chassis_id { get; set; } = null!;
        public int? model_id { get; set; } = null!;
        public int? material_id { get; set; } = null!;
        public int? mst_fuel_id { get; set; } = null!;
        public string plant_code { get; set; } = null!;
        public int? manufacturing_year { get; set; } = null!;
        public int? manufacturing_month { get; set; } = null!;
        public int? variant_color_id { get; set; } = null!;

        public string key_number { get; set; } = null!;
        public string hsn_code { get; set; } = null!;
        /// <summary>
        /// A new instance starts with status AVAILABLE and quantity 1 unless the caller overrides
        /// them.
        /// </summary>
        public string status { get; set; } = "AVAILABLE";
        public long user_id { get; set; } = default!;
        public int quantity { get; set; } = 1;
        public int? ColorMapId { get; set; } = null!;
    }
}
