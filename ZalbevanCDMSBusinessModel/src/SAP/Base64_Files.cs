namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class Base64_Files
    {
        public string PDF_File { get; set; }
        public string Excel_File { get; set; }
        public string Dealer_Code { get; set; }
        public string FY { get; set; }
        public string Month { get; set; }
        public string Quarter { get; set; }
    }
}
