namespace Zalbevan.CDMS.BusinessModel.Presales
{
    /// <summary>
    /// Calls assigned to a call center agent for one language.
    /// </summary>
    public class CallCenterAssign
    {
        public string LanguageName { get; set; }
        public int TotalCalls { get; set; }
    }
}
