/*
 * Defines one return reason; IsActive is a bool that defaults to false.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_ReturnReason
    {
        public int ReturnReasonId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }
}
