namespace Zalbevan.CDMS.BusinessModel.User
{
    /// <summary>
    /// Credentials sent by the app to check a login.
    /// </summary>
    public class UserRequest
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
