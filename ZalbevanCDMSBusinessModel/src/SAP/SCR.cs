/*
 * XML root for an exchange: XmlSerializer reads or writes it as a non-nullable root element
 * holding PriceProcessingInterface items.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(AnonymousType = true, Namespace = "http://fennorel.com/pi/ECC2PRIVINOR/Base64File")]
    [XmlRoot(Namespace = "http://fennorel.com/pi/ECC2PRIVINOR/Base64File", IsNullable = false)]
    public class SCR
    {
        /// <summary>
        /// XmlElement places each array item directly under the root as a Record element, with no
        /// wrapping array element.
        /// </summary>
        [XmlElement("Record")]
        public PriceProcessingInterface[] Record { get; set; }
    }
}
