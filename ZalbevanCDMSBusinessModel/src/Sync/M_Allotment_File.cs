/*
 * One allotment file reference: an id, an id type with its name, a Url and a FilePath.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Allotment_File  
    {
        public int AllotFileId { get; set; }
        public int IdType { get; set; }
        public string IdTypeName { get; set; }
        public string Url { get; set; }
        public string FilePath { get; set; }
    }
}
