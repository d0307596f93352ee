/*
 * One tyre size choice with a position; IsActive is a string, not a bool.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_Tyre_Sizes
    {
        public int Id { get; set; }
        public string Size { get; set; }
        public string Position { get; set; }
        public string IsActive { get; set; }
    }
}
