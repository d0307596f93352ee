/*
 * Holds one dealer billing line: material, chassis, invoice number and date, quantity, billing
 * type and return type, all as strings.
 */
namespace Zalbevan.CDMS.BusinessModel.BillingData
{
    public class DealerBillingModel
    {
        public string DealerCode { get; set; }

        public string Material { get; set; }

        public string ChasisNumber { get; set; }

        public string InvoiceNumber { get; set; }

        public string InvoiceDate { get; set; }

        /// <summary>
        /// The quantity is text, so callers must parse it before doing arithmetic.
        /// </summary>
        public string Quanity { get; set; }

        public string BillingType { get; set; }

        public string ReturnType { get; set; }
    }
}
