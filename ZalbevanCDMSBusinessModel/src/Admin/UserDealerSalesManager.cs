/*
 * Links an employee id and a user id, both starting at 0, with a nullable name.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class UserDealerSalesManager
    {
        public int EmployeeId { get; set; }
        
        public int UserId { get; set; }

        public string? Name { get; set; } = default!;
    }
}
