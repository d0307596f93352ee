/*
 * Identifies a party by its numeric Id, display name and code.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class PartyDetails
    {
        public int Id { get; set; }
        public string PartyName { get; set; }
        public string PartyCode { get; set; }
    }
}
