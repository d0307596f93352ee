namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// Result id and text of an update.
    /// </summary>
    public class AjaxResponse
    {
        public int resultid { get; set; }
        public string desc { get; set; }
    }
}
