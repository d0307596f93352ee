using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// MT_PRIVINOR_TractorSaleOrderUpload_Sen_Res as its caller reads it: SAP's answer to the tractor
    /// sale order upload, one TractorOrderUpload row per Records element.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload")]
    [XmlRoot(Namespace = "http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload", IsNullable = false)]
    public class MT_PRIVINOR_TractorSaleOrderUpload_Sen_Res
    {
        [XmlElement("Records")]
        public TractorOrderUpload[] Records { get; set; }
    }
}
