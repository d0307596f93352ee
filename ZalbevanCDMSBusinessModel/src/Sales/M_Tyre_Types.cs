/*
 * One tyre type choice with a position and a string IsActive flag.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_Tyre_Types
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
        public string IsActive { get; set; }
    }
}
