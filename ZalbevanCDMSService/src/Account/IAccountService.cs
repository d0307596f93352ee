/*
 * Declares the account contract that AccountService fulfils: OTP issue and check, token
 * validation, logins by mobile number, device-key and dealer updates, version check and SMS
 * settings lookup. The OTP getters return an int and hand the OTP text back through an out string.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Service.Account
{
    public interface IAccountService
    {
        int GetOTP(string phno, out string otp);

        LoggedInAPIUser ValidateOTP(int Id, string OTP, int? DeviceType, string DeviceKey);

        LoggedInAPIUser ValidateToken(string token);

        int UpdateRCNMDealer(M_UpdateRCNMDealer_Request request);

        M_App_Version_Response VersionCheck(M_App_Version_Request request, ref int output);

        SubsidyDealer GetSubsidyDealer(string MobileNo);

        string UpdateDeviceKey(int id, string devicekey);

        #region Job Card Login
        LoggedInAPIUser ValidateJobcardLogin(string mobileNo);
        #endregion

        #region Customer Call Response
        /// <summary>
        /// The parameter is named mobileNo here but phno in AccountService. A named-argument call
        /// through this interface must use mobileNo, while a call through the class must use phno.
        /// </summary>
        int GetOTPCCR(string mobileNo, out string otp);
        LoggedInAPIUser CCRLogin(GetOTPCCRRequest objGetOTPRequest);
        LoggedInAPIUser ValidateOTPCCR(int Id, string OTP, int? DeviceType, string DeviceKey);
        #endregion

        SMSEntity GetSMSConfiguration();

        SMS_Text_Entity FetchSMS_DLT(string Template_name);

        LoggedInAPIUser ValidateSaleOrderLogin(string mobileNo);
        int GetOTPSalePortal(string phno, out string otp);
    }
}
