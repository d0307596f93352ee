/*
 * Links one customer id to one implement id, on top of BaseData's members.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class CustomerImplement : BaseData
    {
        public int CustomerId { get; set; }
        public int ImplementId { get; set; }
    }
}
