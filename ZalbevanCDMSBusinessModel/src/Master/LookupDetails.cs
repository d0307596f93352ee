/*
 * Value row under a lookup by LookupId, with SelectedValue and IsEditable text.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class LookupDetails : BaseData
    {
        public int LookupId { get; set; } 
        public string SelectedValue { get; set; }
        public string IsEditable { get; set; }
    }
}
