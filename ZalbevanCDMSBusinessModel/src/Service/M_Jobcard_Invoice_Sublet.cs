namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One line of a service document, as read from the database.
    /// </summary>
    public class M_Jobcard_Invoice_Sublet
    {
        public int SrNo { get; set; }
        public string SubletDesc { get; set; }
        public string BillDate { get; set; }
        public string BillNo { get; set; }
        public decimal Amount { get; set; }
        public decimal Charges { get; set; }
        public decimal Total { get; set; }
    }
}
