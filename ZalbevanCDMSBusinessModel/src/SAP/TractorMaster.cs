/*
 * Holds one tractor master record for XML exchange: serial, engine, plant, manufacture period,
 * excise pass, dealer and billed party, chassis, key, colour, and price and tax fields, all as
 * strings.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// AnonymousType keeps this class out of generated schemas as a named type, and Namespace
    /// places its elements in the namespace given, which incoming XML must match for the fields to
    /// bind.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://fennorel.com/pi/ECC2PRIVINOR/TractorMaster")]
    public  class TractorMaster
    {
        public string TractorSrNo { get; set; }

        public string VehPartNo { get; set; }

        public string EngNo { get; set; }

        public string PlantCode { get; set; }

        /// <summary>
        /// MfgYear and MfgMon are separate strings, so a month such as 03 keeps its leading zero.
        /// </summary>
        public string MfgYear { get; set; }

        public string MfgMon { get; set; }

        public string ExciseGatePassNo { get; set; }

        public string ExciseDate { get; set; }

      
        public string DealerCode { get; set; }

        public string BilledToParty { get; set; }

        public string ChassisNo { get; set; }

        public string ServiceCupnAmt { get; set; }

        public string KeyNo { get; set; }

        public string Colour { get; set; }

        /// <summary>
        /// NDP, ExciseDuty, CstVat and the three GST fields are strings, so no tax total is
        /// computed, and TaxPercentage is applied to nothing here.
        /// </summary>
        public string NDP { get; set; }

        public string ExciseDuty { get; set; }

        public string CstVat { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string HSNNo { get; set; }

        public string CGST { get; set; }

        public string SGST { get; set; }

        public string IGST { get; set; }

        public string TaxPercentage { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }
    }
}
