/*
 * One sale order file reference with the same five fields as the allotment and challan file
 * classes.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_SaleOrder_File 
    
    {
        public int SOFileId { get; set; }
        public int IdType { get; set; }
        public string IdTypeName { get; set; }
        public string Url { get; set; }
        public string FilePath { get; set; }
    }
}
