namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One line of a service document, as read from the database.
    /// </summary>
    public class M_Jobcard_Invoice_HsnSac
    {
        public int SrNo { get; set; }
        public string HsnSacCode { get; set; }
        public decimal Taxable { get; set; }
        public decimal CGSTRate { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTAmount { get; set; }
        public decimal Total { get; set; }
    }
}
