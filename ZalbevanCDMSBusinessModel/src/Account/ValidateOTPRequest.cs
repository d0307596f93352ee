/*
 * Carries a one-time password to check against Id, with an optional device type and key.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Account

{
    public class ValidateOTPRequest
    {
        public int Id { get; set; }
        public string OTP { get; set; }
        public int? DeviceType { get; set; }
        public string DeviceKey { get; set; }
    }
}
