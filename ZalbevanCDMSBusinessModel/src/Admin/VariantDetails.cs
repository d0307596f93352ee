/*
 * Holds one variant's catalog data: codes and names, model links, fuel, BsLevel, tax percent and
 * HSN code, image, warranty limits, availability and colour.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class VariantDetails
    {
        public int VariantId { get; set; }
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public string VariantDescription { get; set; }
        public string FuelType { get; set; }
        public string BsLevel { get; set; }
        public int SerialNo { get; set; }
        public int SapId { get; set; }
        public string ModelName { get; set; }
        public string ModelCode { get; set; }
        public string MasterModelName { get; set; }
        public string Description { get; set; }
        public string MaterialImage { get; set; }
        public string HsnCode { get; set; }
        /// <summary>
        /// A decimal, unlike the int GSTPercentage on the order models, so a fractional rate such
        /// as 2.5 fits here.
        /// </summary>
        public decimal TaxPercent { get; set; }
        public int FuelId { get; set; }
        /// <summary>
        /// Color, ColorName and ColorMappingId are separate properties; nothing here keeps them
        /// consistent.
        /// </summary>
        public string Color { get; set; }
        public string IsAvailable { get; set; }
        public int WarrantyMonth { get; set; }
        public int WarrantyHours { get; set; }
        public string ColorName { get; set; }
        public int ColorMappingId { get; set; }

    }
}
