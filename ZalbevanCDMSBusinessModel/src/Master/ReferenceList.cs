/*
 * Reference list entry with CategoryId and the text fields Editable, Active, HName, ReferenceID
 * and Addable; Active is separate from the inherited IsActive.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class ReferenceList : BaseData
    {
        public int CategoryId { get; set; }  
        public string Editable { get; set; }
        public string Active { get; set; }
        public string HName { get; set; }
        public string ReferenceID { get; set; }
        public string Addable { get; set; }
    }
}
