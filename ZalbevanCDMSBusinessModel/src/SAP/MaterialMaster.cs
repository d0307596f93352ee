/*
 * Holds one material master row as strings: the number, description, type, group, HSNNO and the
 * CGST, SGST and IGST values. ADD_FILED1 to ADD_FILED3 carry extra text with no shape enforced,
 * and MessageId and Status sit on each record.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class MaterialMaster
    {
        public string LastUpdatedDate { get; set; }
        public string Division { get; set; }
        public string MaterialNo { get; set; }
        public string MaterialDesc { get; set; }
        public string MaterialType { get; set; }
        public string MaterialGrp { get; set; }
        public string MaterialGrpDesc { get; set; }
        public string HSNNO { get; set; }
        public string CGST { get; set; }
        public string SGST { get; set; }
        public string IGST { get; set; }
        public string ADD_FILED1 { get; set; }
        public string ADD_FILED2 { get; set; }
        public string ADD_FILED3 { get; set; }
        public string MessageId { get; set; }
        public string Status { get; set; }
    }
}
