/*
 * One surplus part row paired with the dealer holding it and that dealer's location, contact and
 * state, as plain properties.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SurplusPanIndia
    {
        public int Id { get; set; }
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public string DealerCode { get; set; }
        public string DealerLocation { get; set; }
        public string Name { get; set; }
        public string MobileNumber { get; set; }
        /// <summary>
        /// Qty is an int with no range check, so zero or negative values are kept.
        /// </summary>
        public int Qty { get; set; }
        public string DealerState { get; set; }
    }
}
