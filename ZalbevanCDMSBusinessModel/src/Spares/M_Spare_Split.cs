/*
 * Carries one branch's stock count with its district and city; IsShowroom is a string, so any
 * value is accepted.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Spare_Split
    {
        public string IsShowroom { get; set; }
        public string BranchName { get; set; }
        public int Stock { get; set; }
        public string District { get; set; }
        public string City { get; set; }
    }
}
