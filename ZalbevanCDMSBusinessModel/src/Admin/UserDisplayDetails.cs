namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// The name shown for a user.
    /// </summary>
    public class UserDisplayDetails
    {
        public string UserName { get; set; }
    }
}
