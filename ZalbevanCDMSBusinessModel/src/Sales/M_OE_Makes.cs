/*
 * Names one OE make, with a GroupId of the same int type as M_OE_Groups.Id.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_OE_Makes
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int GroupId { get; set; }
        public string IsActive { get; set; }
    }
}
