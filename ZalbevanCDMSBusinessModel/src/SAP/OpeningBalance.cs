/*
 * One Record of the opening-balance data as XmlSerializer sees it. Each property maps to a child
 * element of the same name, and every value, including the months and balances, stays a raw
 * string.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public class OpeningBalance
    {

        public string DealerCode { get; set; }

        public string CurMonth { get; set; }

        /// <summary>
        /// CurBalance and PrevBalance are never parsed here. A value such as "1250.00" arrives
        /// unchanged, so any arithmetic needs an explicit parse by the caller.
        /// </summary>
        public string CurBalance { get; set; }

        public string PrevMonth { get; set; }

        public string PrevBalance { get; set; }

        public string OrdType { get; set; }

        public string CrdtCtrlArea { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }

    }
}
