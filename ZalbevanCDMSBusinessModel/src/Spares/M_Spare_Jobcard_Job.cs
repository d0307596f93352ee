/*
 * One job line of a jobcard with rate, units, discount, tax and bill-to values; the amounts are
 * stored, not computed here from rate and units.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Spare_Jobcard_Job
    {
        public int JobId { get; set; }
        public int OperationCodeId { get; set; }
        public int JobDescriptionId { get; set; }
        public decimal Units { get; set; }
        public decimal JobRate { get; set; }
        /// <summary>
        /// IsFixed and IsFixedRate are strings, not bools, so checks compare their text.
        /// </summary>
        public string IsFixed { get; set; }
        public decimal DiscValue { get; set; }
        public decimal DiscAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public int TaxId { get; set; }
        public decimal TaxAmount { get; set; }
        public int BillToId { get; set; }
        public decimal TaxPercent { get; set; }
        public string IsFixedRate { get; set; }
        public decimal DefaultRate { get; set; }
        /// <summary>
        /// Hours is a whole number while Units is decimal.
        /// </summary>
        public int Hours { get; set; }
        public string SACCode { get; set; }
        public int DefaultBillTo { get; set; }
    }
}
