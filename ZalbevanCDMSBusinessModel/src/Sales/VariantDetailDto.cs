/*
 * One variant with its material code, model and fuel name, plus lists of its colours and fuels
 * that start empty rather than null.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class VariantDetailDto
    {
        public int VariantId { get; set; }
        public string VariantName { get; set; }
        public string MaterialCode { get; set; }
        public int ModelId { get; set; }
        public string FuelName { get; set; }
        public List<VariantColorDto> VariantColors { get; set; } = new List<VariantColorDto>();
        public List<VariantFuelDto> VariantFuels { get; set; } = new List<VariantFuelDto>();
    }
}
