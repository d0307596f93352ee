namespace Zalbevan.CDMS.BusinessModel.EInvoiceDealer
{
    /// <summary>
    /// A management employee with role and e-mail.
    /// </summary>
    public class Employee
    {
        public int Id { get; set; }
        public string EmployeeCode { get; set; }
        public string Name { get; set; }
        public string Role { get; set; }
        public string RoleCode { get; set; }
        public bool IsActive { get; set; }
        public string Email { get; set; }
    }
}
