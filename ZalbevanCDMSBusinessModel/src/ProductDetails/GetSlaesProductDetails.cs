/*
 * Flattens one sale and the specification of its variant into a single record of plain properties,
 * with no logic of its own. It repeats most specification fields of GetDetails and adds dealer,
 * billing, region and period fields.
 */
namespace Zalbevan.CDMS.BusinessModel.ProductDetails
{
    /// <summary>
    /// One sold tractor with its variant specification.
    /// </summary>
    public class GetSlaesProductDetails
    {
        public string varientCode { get; set; }
        /// <summary>
        /// Month is an int while Fy is text, so matching a period means comparing each in its own
        /// type.
        /// </summary>
        public int Month { get; set; }
        public string Fy { get; set; }
        public string DealerCode { get; set; }
        public string VehicleSerialNo { get; set; }
        /// <summary>
        /// A long, so billing numbers past the int range of about 2.1 billion still fit.
        /// </summary>
        public long BillingDocument { get; set; }
        public string Zone { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string ModelFamily { get; set; }
        public string model { get; set; }
        public string rearTyre { get; set; }
        public string brake { get; set; }
        public string dic { get; set; }
        public string speedApplicability { get; set; }
        public string shiftingPattern { get; set; }
        public string clutch { get; set; }
        public string msrPto { get; set; }
        public string allIndiaSouthSpeed { get; set; }
        public string steering { get; set; }
        public string dcv { get; set; }
        public string liftcapacity { get; set; }
        public string frontTyre { get; set; }
        public string wd { get; set; }
        public string isactive { get; set; }
        public string W4AxleType { get; set; }
        /// <summary>
        /// NetBill is a double and Qty an int; no member ties them, so a per-unit value is the
        /// caller's job, e.g. 1,200,000 / 2 = 600,000.
        /// </summary>
        public double NetBill { get; set; }
        /// <summary>
        /// HorsePower is text, so numeric comparisons need a parse first.
        /// </summary>
        public string HorsePower { get; set; }
        public int Qty { get; set; }
    }
}
