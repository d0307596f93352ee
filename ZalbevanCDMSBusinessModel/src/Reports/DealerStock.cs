/*
 * Holds one stock row of a dealer report as plain properties.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class DealerStock
    {
        public string DealerCode { get; set; }
        public string DealerName { get; set; }
        public string DealerLocation { get; set; }
        public string DealerState { get; set; }
        public string SerialNo { get; set; }
        public string Material { get; set; }
        public string ModelCode { get; set; }
        /// <summary>
        /// Held as text, so it cannot be summed without parsing.
        /// </summary>
        public string NDP { get; set; }
        public string DateinStock { get; set; }
        /// <summary>
        /// The only numeric column, an int count; DateinStock beside it is text.
        /// </summary>
        public int AgeingtillDate { get; set; }
        public string ReceiveFrom { get; set; }
    }
}
