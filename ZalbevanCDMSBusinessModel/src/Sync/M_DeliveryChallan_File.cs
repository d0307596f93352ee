/*
 * One delivery challan file reference, shaped like the allotment and sale order file classes.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_DeliveryChallan_File
    {
        public int DCFileId { get; set; }
        public int IdType { get; set; }
        public string IdTypeName { get; set; }
        public string Url { get; set; }
        public string FilePath { get; set; }
    }
}
