/*
 * Names one OE group; IsActive is a string here, not a bool.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_OE_Groups
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string IsActive { get; set; }
    }
}
