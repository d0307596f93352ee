/*
 * Flat result row describing one tractor: invoice details, model and colour, chassis and engine
 * numbers, owner and location, and dealer and material codes, plus an integer Result. Every field
 * except Result is a string, including the invoice date.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetTractorNonReceivingDetails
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
        public string DealerCode { get; set; }

    }
}
