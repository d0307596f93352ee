/*
 * Carries one tractor master row keyed by SapTractorMstId, with serial, part, engine and plant
 * codes, build year and month, colour, and dealer and billing links.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class SAPTractorMSTDto
    {
        public int SapTractorMstId { get; set; }
        public string TractorSrNo { get; set; }
        public string VehPartNo { get; set; }
        public string EngNo { get; set; }
        public string PlantCode { get; set; }
        public int MfgYear { get; set; }
        /// <summary>
        /// A plain int with no range check here, so a value outside 1–12 passes through unchanged.
        /// </summary>
        public int MfgMon { get; set; }
        public string DealerCode { get; set; }
        public string BilledToParty { get; set; }
        public string Colour { get; set; }
        public int DealerId { get; set; }
        public string MaterialId { get; set; }
    }

    
}
