namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One line of a service document, as read from the database.
    /// </summary>
    public class M_Packing_Slip_History_Part
    {
        public string ClaimNo { get; set; }
        public int ClaimPartId { get; set; }
        public int PartId { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public int Qty { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Total { get; set; }
        public string PackingType { get; set; }
        public int PackingNo { get; set; }
    }
}
