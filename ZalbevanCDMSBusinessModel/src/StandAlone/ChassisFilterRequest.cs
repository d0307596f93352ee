using System;

namespace Zalbevan.CDMS.BusinessModel.StandAlone
{
    /// <summary>
    /// Chassis search with paging; the int filters default to zero when they are not set.
    /// </summary>
    public class ChassisFilterRequest
    {
        public string PlantCode { get; set; }
        public string Status { get; set; }

        // Optional filters (Tractor Model & Variant → MaterialType)
        public int ModelId { get; set; }          // TractorModelId
        public int VariantId { get; set; }        // TractorVariantId

        // Color
        public int ColorId { get; set; }          // ColorId

        // Fuel
        public int FuelId { get; set; }           // FuelTypeId

        // Mfg Date range
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        public int PageNo { get; set; }
        public int PageSize { get; set; }
    }
}
