/*
 * Holds one serial number declaration record for XML exchange: veh_part_no, Serial_No_FC, two
 * component material and serial pairs, declaration date, plant, spare fields and status fields.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// AnonymousType keeps this class from being emitted as a named schema type, and Namespace puts
    /// its elements in the namespace given, which incoming XML must use for them to bind.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://fennorel.com/pi/ECC2PRIVINOR/PF04_SerialNo")]
    public  class TRFMaster
    {
        public string veh_part_no { get; set; }


        public string Serial_No_FC { get; set; }

        /// <summary>
        /// Components are held as two fixed pairs, so there is no field for a third component, and
        /// an absent one leaves both of its strings null.
        /// </summary>
        public string material_Comp1 { get; set; }

        public string serialNo_Comp1 { get; set; }

        public string material_Comp2 { get; set; }

        public string serialNo_Comp2 { get; set; }

        public string declaration_date { get; set; }

        public string plant { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }
    }

}
