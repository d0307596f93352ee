/*
 * Implements IAccountService by handing every call, with its arguments unchanged, to the
 * IAccountRepository passed to the constructor, so it adds no logic of its own. The repository in
 * _AccountRepository is the only state, and every method uses it. Out and ref parameters, such as
 * the OTP text and the version-check output, pass straight through, so whatever the repository
 * assigns reaches the caller.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Account;

namespace Zalbevan.CDMS.Service.Account
{
    public class AccountService : IAccountService
    {
        /// <summary>
        /// Set only in the constructor and read by every method, so the instance given at
        /// construction serves all account calls.
        /// </summary>
        private IAccountRepository _AccountRepository;
        public AccountService(IAccountRepository AccountRepository)
        {
            _AccountRepository = AccountRepository;
        }

        /// <summary>
        /// The int result comes from the repository as is. Because otp is an out parameter, the
        /// repository must assign it on every return path, and the caller receives that value
        /// unchanged.
        /// </summary>
        public int GetOTP(string phno, out string otp)
        {
            return _AccountRepository.GetOTP(phno, out otp);
        }

        public LoggedInAPIUser ValidateOTP(int Id, string OTP, int? DeviceType, string DeviceKey)
        {
            return _AccountRepository.ValidateOTP(Id, OTP, DeviceType, DeviceKey);
        }

        public LoggedInAPIUser ValidateToken(string token)
        {
            return _AccountRepository.ValidateToken(token);
        }

        public int UpdateRCNMDealer(M_UpdateRCNMDealer_Request request)
        {
            return _AccountRepository.UpdateRCNMDealer(request);
        }

        /// <summary>
        /// output is passed by ref, so the caller's starting value reaches the repository and any
        /// value the repository writes is seen by the caller after the call.
        /// </summary>
        public M_App_Version_Response VersionCheck(M_App_Version_Request request, ref int output)
        {
            return _AccountRepository.VersionCheck(request, ref output);
        }

        public SubsidyDealer GetSubsidyDealer(string MobileNo)
        {
            return _AccountRepository.GetSubsidyDealer(MobileNo);
        }

        public string UpdateDeviceKey(int id, string devicekey)
        {
            return _AccountRepository.UpdateDeviceKey(id, devicekey);
        }

        public LoggedInAPIUser ValidateJobcardLogin(string mobileNo)
        {
            return _AccountRepository.ValidateJobcardLogin(mobileNo);
        }

        public int GetOTPCCR(string phno, out string otp)
        {
            return _AccountRepository.GetOTPCCR(phno, out otp);
        }

        public LoggedInAPIUser CCRLogin(GetOTPCCRRequest objGetOTPRequest)
        {
            return _AccountRepository.CCRLogin(objGetOTPRequest);
        }

        public LoggedInAPIUser ValidateOTPCCR(int Id, string OTP, int? DeviceType, string DeviceKey)
        {
            return _AccountRepository.ValidateOTPCCR(Id, OTP, DeviceType, DeviceKey);
        }

        public SMSEntity GetSMSConfiguration()
        {
            return _AccountRepository.GetSMSConfiguration();
        }

        public SMS_Text_Entity FetchSMS_DLT(string Template_name)
        {
            return _AccountRepository.FetchSMS_DLT(Template_name);
        }

        public LoggedInAPIUser ValidateSaleOrderLogin(string mobileNo)
        {
            return _AccountRepository.ValidateSaleOrderLogin(mobileNo);
        }

        public int GetOTPSalePortal(string phno, out string otp)
        {
            return _AccountRepository.GetOTPSalePortal(phno, out otp);
        }
    }
}
