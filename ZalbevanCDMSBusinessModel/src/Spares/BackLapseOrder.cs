/*
 * Carries one ordered part line with its order, supplier and part details, ordered and pending
 * quantities and NDP, with no logic of its own; the quantities and date are strings.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class BackLapseOrder
    {
        public int PartId { get; set; }
        public string OrderNumber { get; set; }
        public string OrderedDate { get; set; }
        public string Supplier { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public string HSNCode { get; set; }
        public string OrderedQty { get; set; }
        public string PendingQty { get; set; }
        public int LapseBackId { get; set; }
        public decimal NDP { get; set; }
    }
}
