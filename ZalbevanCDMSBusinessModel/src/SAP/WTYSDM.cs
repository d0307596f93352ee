/*
 * root maps unqualified item elements to a WTY array. FaultDetail2 holds a severity and text pair
 * as plain strings.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class FaultDetail2
    {
        public string severity { get; set; }
        public string text { get; set; }
    }
    public class root
    {
        [XmlElement(ElementName = "item", Namespace = "")]
        public WTY[] Item { get; set; }

    }
}
