/*
 * Holds one model master row: division, PKModelCode, ModelName, three spare text fields, MessageId
 * and Status. All of them are strings, so no code or name format is checked.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class ModelMasterIO
    {
        public string LastUpdatedDate { get; set; }
        public string Division { get; set; }
        public string PKModelCode { get; set; }
        public string ModelName { get; set; }
        public string AddField1 { get; set; }
        public string AddField2 { get; set; }
        public string AddField3 { get; set; }
        public string MessageId { get; set; }
        public string Status { get; set; }
    }
}
