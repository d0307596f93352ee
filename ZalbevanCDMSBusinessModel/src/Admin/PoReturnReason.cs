/*
 * One selectable return reason: a numeric Id and a display Name.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class PoReturnReason
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
