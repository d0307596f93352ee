namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One line of a service document, as read from the database.
    /// </summary>
    public class M_Save_Packing_Slip_Part
    {
        public int ClaimPartId { get; set; }
        public int PartId { get; set; }
        public int Qty { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Total { get; set; }
        public int PackingNo { get; set; }
        public int PackingType { get; set; }
    }
}
