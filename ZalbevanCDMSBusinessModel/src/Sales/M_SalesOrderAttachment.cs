namespace Zalbevan.CDMS.BusinessModel.Sales
{
    /// <summary>
    /// Part of a sales document, request or search result.
    /// </summary>
    public class M_SalesOrderAttachment
    {
        public string FileName { get; set; }
        public int IdTypeId { get; set; }
        public int FileId { get; set; }
        public int SalesOrderId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int UserId { get; set; }
        public int FileNo { get; set; }
    }
}
