namespace Zalbevan.CDMS.BusinessModel.Vymo
{
    /// <summary>
    /// The token answer of the Vymo service.
    /// </summary>
    public class VymoToken
    {
        public string access_token { get; set; }
    }
}
