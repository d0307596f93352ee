namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// A role held by a user.
    /// </summary>
    public class UserRole
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
