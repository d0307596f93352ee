/*
 * Carries one material's master data. It holds model, type, fuel, dealer and company ids, codes,
 * names and description, and warranty hours and months. It also holds an image, tax rates, and
 * text fields for product type, model type and colour price.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class MaterialDto 
    {
        public int Id { get; set; }
        public int ModelId { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string RefCode { get; set; }
        public int MaterialTypeId { get; set; }
        public string VomStandard { get; set; }
        public int FuelId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int CBy { get; set; }
        /// <summary>
        /// CTime and UTime are strings, so their date format depends on whoever sets them.
        /// </summary>
        public string CTime { get; set; }
        /// <summary>
        /// A char rather than a bool; an unset value holds '\0', not any letter.
        /// </summary>
        public char IsActive { get; set; }
        public int UBy { get; set; }
        public string UTime { get; set; }
        public int WarrantyHours { get; set; }
        public int WarrantyMonth { get; set; }
        public string MaterialImage { get; set; }
        public decimal TaxPercent { get; set; }


        /// <summary>
        /// Three decimal rates beside TaxPercent; nothing here ties their sum to it.
        /// </summary>
        public decimal Cgst { get; set; }
        public decimal Sgst { get; set; }
        public decimal Igst { get; set; }

        public string ProductTypeMaster { get; set; }

        public string ModelTypeName { get; set; }

        public string ColorPrice { get; set; }

    }
}
