/*
 * One variant search hit with code, name, tax percent and model details, plus lists of colour
 * prices and fuels.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class VariantSearchItem
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public decimal TaxPercent { get; set; }
        public int ModelId { get; set; }
        public string ModelCode { get; set; }
        public string ModelName { get; set; }
        /// <summary>
        /// Both lists start empty, so callers can add entries without null checks.
        /// </summary>
        public List<ColorPrices> ColorPrices { get; set; } = new List<ColorPrices>();
        public List<VariantFuels> Fuels { get; set; } = new List<VariantFuels>();
    }
}
