namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// The dealer or maker party of a dispatch order.
    /// </summary>
    public class PartyInfo
    {
        public int PartyId { get; set; }
    }
}
