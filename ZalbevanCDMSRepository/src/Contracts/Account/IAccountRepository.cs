/*
 * Declares account data access for sign-in: issuing one-time codes for several portals, turning a
 * code, token or mobile number into a logged-in API user, and fetching dealers, app versions,
 * device keys and SMS settings.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.Common;



namespace Zalbevan.CDMS.Repository.Contracts.Account
{
    public interface IAccountRepository
    {
        /// <summary>
        /// Every implementation must assign otp before returning normally, alongside the int
        /// result.
        /// </summary>
        int GetOTP(string phno, out string otp);

        int GetOTPCCR(string phno, out string otp);

        LoggedInAPIUser ValidateOTP(int id, string otp, int? DeviceType, string DeviceKey);
        LoggedInAPIUser ValidateToken(string token);

        int UpdateRCNMDealer(M_UpdateRCNMDealer_Request request);

        /// <summary>
        /// Because output is passed by ref, callers must assign it before the call, and the method
        /// may overwrite it.
        /// </summary>
        M_App_Version_Response VersionCheck(M_App_Version_Request request,ref int output);

        SubsidyDealer GetSubsidyDealer(string MobileNo);

        string UpdateDeviceKey(int id, string devicekey);

        LoggedInAPIUser ValidateJobcardLogin(string mobileNo);
        LoggedInAPIUser CCRLogin(GetOTPCCRRequest objGetOTPRequest);
        LoggedInAPIUser ValidateOTPCCR(int id, string otp, int? DeviceType, string DeviceKey);

        SMSEntity GetSMSConfiguration();

        SMS_Text_Entity FetchSMS_DLT(string Template_name);
        LoggedInAPIUser ValidateSaleOrderLogin(string mobileNo);

        int GetOTPSalePortal(string phno, out string otp);
    }
}
