/*
 * Tehsil row with its own TehsilId, TehsilName and an int IsSelected flag.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class TehsilList : BaseData
    {
        public int TehsilId  { get; set;}
        public string TehsilName { get; set;}
        public int IsSelected { get; set; }
    }
}
