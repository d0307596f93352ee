/*
 * Input for creating or updating chassis records: model, material, fuel and colour mapping ids,
 * plant and manufacturing period, key number, HSN code, status, quantity and acting user. Status
 * defaults to AVAILABLE and Quantity to 1, so a caller that leaves them out still gets those
 * values.
 */
using Zalbevan.CDMS.BusinessModel.StandAlone.Enums;

namespace Zalbevan.CDMS.BusinessModel.StandAlone
{
    public class ChassisRequest
    {
        // For update scenario
        public long? ChassisId { get; set; }

        // Model & Master data
        public int ModelId { get; set; }
        public int MaterialId { get; set; }
        public int FuelId { get; set; }
        public int VariantFuelMapId { get; set; }

        // Manufacturing details
        public string PlantCode { get; set; }
        public int ManufacturingYear { get; set; }
        public int ManufacturingMonth { get; set; }

        // Color
        public int? VariantColorId { get; set; }
        /// <summary>
        /// Unlike the nullable VariantColorId, ColorMapId reads 0 when not set.
        /// </summary>
        public int ColorMapId { get; set; }

        // Chassis number
        public string KeyNumber { get; set; }

        public string HsnCode { get; set; }

        // Chassis status
        public ChassisStatus Status { get; set; } = ChassisStatus.AVAILABLE;

        // Mfg quantity
        public int Quantity { get; set; } = 1;

        // Audit
        public long UserId { get; set; }   // Created / Updated by
    }
}
