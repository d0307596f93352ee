/*
 * Holds one detail row for a variant in a state as plain properties, with no logic of its own.
 */
namespace Zalbevan.CDMS.BusinessModel.ProductDetails
{
    /// <summary>
    /// One product detail row of a variant in a state.
    /// </summary>
    public class GetDetails
    {
        public int Id { get; set; }
        public string statename { get; set; }
        public string model { get; set; }
        public string rearTyre { get; set; }
        public string varientCode { get; set; }
        public string brake { get; set; }
        public string dic { get; set; }
        public string speedApplicability { get; set; }
        public string shiftingPattern { get; set; }
        public string clutch { get; set; }
        public string msrPto { get; set; }
        public string allIndiaSouthSpeed { get; set; }
        public string steering { get; set; }
        public string dcv { get; set; }
        public string frontTyre { get; set; }
        public string liftcapacity { get; set; }
        public string wd { get; set; }
        /// <summary>
        /// The only numeric value besides Id; as a double, price sums can show binary rounding,
        /// unlike the decimal amounts in the receipt types.
        /// </summary>
        public double price { get; set; }
        /// <summary>
        /// An active marker held as text rather than bool, so its accepted values are not fixed
        /// here.
        /// </summary>
        public string isactive { get; set; }
    }
}
