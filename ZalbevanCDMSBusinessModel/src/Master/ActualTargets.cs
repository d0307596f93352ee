/*
 * Holds one material's figures for each calendar month, Jan to Dec.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// Master data row.
    /// </summary>
    public class ActualTargets
    {
        public string MaterialName { get; set; }
        /// <summary>
        /// Each month is a string, not a number, so totals or comparisons need parsing first, and
        /// an empty month can be null.
        /// </summary>
        public string Jan { get; set; }
        public string Feb { get; set; }
        public string Mar { get; set; }
        public string Apr { get; set; }
        public string May { get; set; }
        public string Jun { get; set; }
        public string Jul { get; set; }
        public string Aug { get; set; }
        public string Sep { get; set; }
        public string Oct { get; set; }
        public string Nov { get; set; }
        public string Dec { get; set; }
    }
}
