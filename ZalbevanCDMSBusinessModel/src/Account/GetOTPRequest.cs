/*
 * Holds the inputs for asking for a one-time password, either by phone number alone or by mobile
 * number with user name and password.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Account
{
    public class GetOTPRequest
    {
        [Display(Name = "Phone Number")]
        public string PhNum { get; set; }
    }

    public class GetOTPCCRRequest
    {
        public string MobileNo { get; set; }

        /// <summary>
        /// Model validation rejects a missing value with this message.
        /// </summary>
        [Required(ErrorMessage = "Enter User Name")]
        [Display(Name = "User Name")]
        public string Username { get; set; }

        [Required(ErrorMessage = "Enter Password")]
        [Display(Name = "Password")]
        public string Password { get; set; }
    }
}
