/*
 * StockUploadModel is one uploaded stock row with variant, model, colour and sold and in-stock
 * counts. StockGridInformation is the display row: it adds an Id plus the dealer code, dealer name
 * and branch, and has no active flag.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class StockUploadModel
    {
        public string VariantCode { get; set; }

        public string VariantName { get; set; }

        public string ModelName { get; set; }

        public string Color { get; set; }

        public int QuantitySold { get; set; }

        public int QuantityInStock { get; set; }

        /// <summary>
        /// Defaults to the text "Y" when the upload gives no value; because it is a string, any
        /// other text is also accepted.
        /// </summary>
        public string IsActive { get; set; } = "Y";
    }
    public class StockGridInformation
    {
        public int Id { get; set; }
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public string ModelName { get; set; }
        public string Color { get; set; }
        public int QuantitySold { get; set; }
        public int QuantityInStock { get; set; }
        public string DealerCode { get; set; }
        public string DealerName { get; set; }
        public string Branch { get; set; }
    }


}
