/*
 * Links a customer to one Address, created with the object, plus an IsDefault flag.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class CustomerAddress : BaseData  
    {
        public int CustomerId { get; set; }
        public Address Address { get; set; } = new Address();
        public char IsDefault { get; set; }
    }
}
