/*
 * Invoice, tractor and owner details returned for a tractor being received. InvoiceDate is a
 * string, TINNumber and HSNCode are strings, and Result is an integer whose codes this type does
 * not define.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetTractorReceivingDetailsResponse
    {
        public string InvoiceDate { get; set; }
        public string InvoiceNumber { get; set; }
        public string TractorModel { get; set; }
        public string TractorColor { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public int Result { get; set; }
        public string ModelImage { get; set; }
        public string OwnerName { get; set; }
        public string VillageName { get; set; }
        public string ContactNo { get; set; }
        public string TINNumber { get; set; }
        public string DistrictName { get; set; }
        public string MaterialCode { get; set; }
        public string HSNCode { get; set; }
    }
}
