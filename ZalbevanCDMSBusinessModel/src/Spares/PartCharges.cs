/*
 * One charge row with its category, subcategory, code and type, as plain properties.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class PartCharges
    {
        public int OtherChargesId { get; set; }
        public string ChargeNo { get; set; }
        public string CategoryName { get; set; }
        public string SubCategoryName { get; set; }
        /// <summary>
        /// IsNegative is a string, not a bool, so any value is accepted, and nothing here applies
        /// it to ChargeAmount.
        /// </summary>
        public string IsNegative { get; set; }
        public int Id { get; set; }
        public string Code { get; set; }
        public string ChargeType { get; set; }
        public decimal ChargeValue { get; set; }
        public decimal ChargeAmount { get; set; }
    }
}
