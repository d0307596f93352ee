/*
 * Other charge record with category and sub-category ids, an int Calculation code, decimal
 * Percentage and Price, and several text fields.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class OtherCharges : BaseData
    {
        public int SubCategoryId { get; set; }  
        public int CategoryId { get; set;  }
        public int Calculation { get; set; } 
        public string IsNegetive { get; set; } 
        public decimal Percentage { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// IsActive_1 is a string beside the inherited char IsActive; each must be set on its own.
        /// </summary>
        public string IsActive_1 { get; set; }
        public string CtgName { get; set; }
        public string EFrom { get; set; }

    }
}
