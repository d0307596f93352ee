/*
 * Material record carrying model, price, warranty, fuel, colour, image and tax details, with
 * colours and fuels held both as id arrays and as text.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Material : BaseData
    {
        public int MaterialTypeId { get; set; }
        public int ModelId { get; set; }
        public string VomStandard { get; set; }    
        /// <summary>
        /// GNdp is a decimal, so price arithmetic on it avoids binary floating-point rounding.
        /// </summary>
        public Decimal GNdp { get; set; }  
        public string ModelTypeName { get; set; }  
        public string ProductTypeMaster { get; set; }
        public int WarrantyHours { get; set; }
        public int WarrantyMonth { get; set; }
        public string Color { get; set; }
        public int FuelId { get; set; }
        public string MaterialImage { get; set; }
        public int ColorId { get; set; }
        /// <summary>
        /// SelectedColorIds, the ColorIds text, ColorPricePairs and Color_Price hold colour choices
        /// in separate forms; nothing here keeps them in step, so whoever fills one must fill the
        /// others that readers need.
        /// </summary>
        public int[] SelectedColorIds { get; set; }
        public string ColorIds { get; set; }  
        /// <summary>
        /// TaxPercent and the three GST parts are nullable, so a rate that was never set stays null
        /// rather than reading as zero.
        /// </summary>
        public decimal? TaxPercent { get; set; } 
        public decimal? Cgst { get; set; } 
        public decimal? Sgst { get; set; } 
        public decimal? Igst { get; set; }
        public List<ColorPricePair> ColorPricePairs { get; set; }
        public string Color_Price { get; set; }
        /// <summary>
        /// The Display attribute gives FuelIds the label "Fuel Type" wherever DataAnnotations
        /// metadata is read, such as in generated labels.
        /// </summary>
        [Display(Name = "Fuel Type")]
        public int[] FuelIds { get; set; }
    }

}
