/*
 * Gathers static helpers used across the application: fixed date and response formats, values read
 * from the current web session, Indian-style amount formatting and date rewriting, media URLs
 * built from settings, AES encryption of stored text, and outgoing mail, SMS and push calls. Both
 * mail paths build their message with NewMail and AddAddresses and their client with
 * NewSmtpClient, so a change there affects every mail. The mail, SMS and push paths catch
 * exceptions, log them and report failure as false, an empty string or a failed result instead of
 * throwing, so callers must check what comes back. RandomNumber and RandomString draw from one
 * shared Random under a lock.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using log4net;
using Newtonsoft.Json;
using Zalbevan.CDMS.Repository;

namespace Zalbevan.CDMS.Common
{
    /// <summary>
    /// Shared formats, responses, session values, formatting helpers and the outgoing mail, SMS and
    /// push notification calls.
    /// </summary>
    public static partial class Common
    {
        /// <summary>
        /// The mail, SMS and push catch blocks write to this logger before returning their failure
        /// value.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Common));

        #region Responses and formats

        /// <summary>Response.Type of a success.</summary>
        public const string SuccessResponse = "$200";
        /// <summary>Response.Type of a failure: {0} the ResponseCode (as its number), {1} the message.</summary>
        public const string FailResponseFormat = "${0:D}|{1}";

        /// <summary>Dates as the app sends them.</summary>
        public const string DD_MM_YYYY = "dd-MM-yyyy";
        /// <summary>
        /// Parsed with the invariant culture in FormatDate and IsValidDate, so the slash is matched
        /// literally whatever the server culture is.
        /// </summary>
        public const string dd_MM_yyyy = "dd/MM/yyyy";
        public const string MM_dd_yyyy = "MM/dd/yyyy";
        public const string YYYY_MM_DD = "yyyy-MM-dd";
        /// <summary>Date and time, day first.</summary>
        public const string FullDateIndia = "dd-MM-yyyy HH:mm:ss";
        /// <summary>Date and time as the database takes them.</summary>
        public const string FullDateDB = "yyyy-MM-dd HH:mm:ss";
        /// <summary>A date as the database takes it.</summary>
        public const string DBDate = "yyyy-MM-dd";
        /// <summary>The earliest date, in FullDateIndia.</summary>
        public const string MinDate = "01-01-1900 00:00:00";
        /// <summary>The earliest date, in FullDateDB.</summary>
        public const string MinDateDB = "1900-01-01 00:00:00";

        /// <summary>
        /// These numbers are the priority argument of SendHtmlMail, which maps High and Low to
        /// MailPriority; any other number is sent as Normal.
        /// </summary>
        public enum EmailPriority
        {
            Normal = 0,
            Low = 1,
            High = 2
        }

        #endregion

        #region Session

        /// <summary>
        /// Returns null when there is no current request or the request has no session state, such
        /// as on a background thread, so the Session_ readers below then convert null.
        /// </summary>
        private static object SessionValue(string key)
        {
            HttpContext context = HttpContext.Current;
            return context != null && context.Session != null ? context.Session[key] : null;
        }

        /// <summary>
        /// Each reader takes one session key and passes the value, which may be null, to the Db
        /// conversion.
        /// </summary>
        public static int Session_UserId() { return Db.ToInteger(SessionValue("UserId")); }
        public static int Session_CompanyId() { return Db.ToInteger(SessionValue("CompanyId")); }
        public static int Session_DealerId() { return Db.ToInteger(SessionValue("DealerId")); }
        public static int Session_BranchId() { return Db.ToInteger(SessionValue("BranchId")); }
        public static string Session_RoleCode() { return Db.ToString(SessionValue("RoleCode")); }

        #endregion

        #region Formatting

        /// <summary>
        /// Group sizes {3, 2} put three digits in the group nearest the decimal point and two in
        /// each further group, because the last size repeats: 1234567 becomes 12,34,567. Members
        /// not set here keep the defaults of a new NumberFormatInfo.
        /// </summary>
        private static readonly NumberFormatInfo indianNumbers = new NumberFormatInfo
        {
            NumberGroupSeparator = ",",
            NumberDecimalSeparator = ".",
            NumberGroupSizes = new[] { 3, 2 }
        };

        /// <summary>Indian grouping with two decimals: 1234567.5 gives "12,34,567.50".</summary>
        public static string FormatAmountWithComma(decimal amount)
        {
            // A negative amount keeps its sign in front: -1500 gives "-1,500.00".
            return amount.ToString("N2", indianNumbers);
        }

        /// <summary>Two decimals, no grouping: 1234567.5 gives "1234567.50".</summary>
        public static string FormatAmountWithoutComma(decimal amount)
        {
            // The invariant culture keeps the point as the decimal separator whatever the server
            // culture is.
            return amount.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>Indian grouping, rounded to whole units: 1234567.5 gives "12,34,568".</summary>
        public static string FormatAmountWithCommaNoDecimal(decimal amount)
        {
            return amount.ToString("N0", indianNumbers);
        }

        /// <summary>
        /// Rewrites a date from one format to another. A blank or unparseable date gives an empty
        /// string.
        /// </summary>
        public static string FormatDate(string str, string frmFormat, string toFormat)
        {
            string date = string.Empty;
            // DateTimeStyles.None allows no surrounding whitespace, which is why the text is
            // trimmed first; the format must otherwise match exactly, so with dd a one-digit day
            // fails and gives an empty string.
            if (!string.IsNullOrWhiteSpace(str) && DateTime.TryParseExact(str.Trim(), frmFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
                date = dt.ToString(toFormat, CultureInfo.InvariantCulture);
            return date;
        }

        /// <summary>As FormatDate, but a blank or unparseable date gives null.</summary>
        public static string FormatDateNull(string str, string frmFormat, string toFormat)
        {
            // An empty result comes from blank or unparseable input, since a parsed date written
            // with any of the formats above is never empty.
            string date = FormatDate(str, frmFormat, toFormat);
            return date == string.Empty ? null : date;
        }

        public static bool IsValidDate(string strDate, string format)
        {
            // Same trim and exact parse as FormatDate, so a date that passes here also converts
            // there with the same format.
            return !string.IsNullOrWhiteSpace(strDate)
                && DateTime.TryParseExact(strDate.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt);
        }

        /// <summary>Keeps only letters and digits, for file names: "INV/24-25/001" gives "INV2425001".</summary>
        public static string AlphaNumericOnly(string str)
        {
            // Only ASCII letters and digits survive, so accented and non-Latin letters are removed
            // too; null gives an empty string.
            return string.IsNullOrEmpty(str) ? string.Empty : Regex.Replace(str, "[^a-zA-Z0-9]", string.Empty);
        }

        public static string[] ImageExtensions()
        {
            // The setting value is split on commas with empty entries dropped, but the entries are
            // not trimmed, so ".jpg, .png" keeps " .png" with its leading space.
            return Setting("ImageExtensions", ".jpg,.jpeg,.png,.gif,.bmp,.pdf").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string[] AudioExtensions()
        {
            // Split the same way as ImageExtensions.
            return Setting("AudioExtensions", ".mp3,.wav,.aac,.m4a,.amr,.3gp,.ogg").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Random is not thread-safe, so every use below takes a lock on this one instance.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// Each character is '0' plus a draw from 0 to 9; leading zeros are kept, so length 4 can
        /// give "0371", and a length of zero or less gives an empty string.
        /// </summary>
        public static string RandomNumber(int length)
        {
            var sb = new StringBuilder();
            lock (random)
            {
                for (int i = 0; i < length; i++)
                    sb.Append((char)('0' + random.Next(10)));
            }
            return sb.ToString();
        }

        public static string RandomString(int length)
        {
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            var sb = new StringBuilder();
            lock (random)
            {
                for (int i = 0; i < length; i++)
                    sb.Append(chars[random.Next(chars.Length)]);
            }
            return sb.ToString();
        }

        #endregion

        #region URLs

        /// <summary>The URL of a stored media file: an absolute URL stays as it is; otherwise it is under BlobBaseUrl/container.</summary>
        public static string BlobUrl(string container, string url)
        {
            // Null or empty comes back unchanged, as does an absolute http or https URL in any
            // letter case; anything else is treated as a path under the blob base.
            if (string.IsNullOrEmpty(url) || url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return url;
            string baseUrl = Setting("BlobBaseUrl", FileBaseUrl + "Content/Files/Blob/");
            // Slashes are trimmed at each join so exactly one separates the parts: a base ending
            // "Blob/", container "/docs/" and url "/a.pdf" end in "Blob/docs/a.pdf"; an empty
            // container drops its segment.
            return baseUrl.TrimEnd('/') + "/" + (string.IsNullOrEmpty(container) ? string.Empty : container.Trim('/') + "/") + url.TrimStart('/');
        }

        public static string GetAgricultureImageUrl(string imageName)
        {
            // The name is appended with no slash added, so the configured path has to end in '/'.
            return Setting("AgricultureImageGetPath", FileBaseUrl + "Content/Files/Agriculture/") + imageName;
        }

        /// <summary>Newer event images are stored per file under SatkarEventImageGetPath, older ones under SatkarEventOldImageGetPath.</summary>
        public static string GetSatkarEventImageUrl(string imageName, bool newerImage)
        {
            return newerImage
                ? Setting("SatkarEventImageGetPath", FileBaseUrl + "Content/Files/SatkarEvent/") + imageName
                : Setting("SatkarEventOldImageGetPath", FileBaseUrl + "Content/SatkarEvent/") + imageName;
        }

        public static string GetOEMPdfReportUrl()
        {
            // The two values are joined with no separator, so one of them has to supply the slash.
            return OEMUrl + OEMComplaintReportPath;
        }

        public static string GetOEMExcelUrl(string fileName)
        {
            return OEMUrl + OEMComplaintExcelPath + fileName;
        }

        /// <summary>The lead export is written into the OEM complaint excel folder.</summary>
        public static string GetMyLeadExcelUrl(string fileName)
        {
            // Builds the same URL as GetOEMExcelUrl, so a lead file and a complaint file with the
            // same name share one URL.
            return OEMUrl + OEMComplaintExcelPath + fileName;
        }

        #endregion

        #region Encryption

        /// <summary>
        /// The key is the SHA-256 of the setting's UTF-8 bytes, so a text of any length yields the
        /// 32 bytes AES-256 needs; changing the setting leaves every earlier cipher text
        /// undecryptable.
        /// </summary>
        private static byte[] EncryptionKey()
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(Setting("EncryptionKey", "Zalbevan.CDMS")));
        }

        /// <summary>AES-256 (CBC) with the key from appSettings "EncryptionKey": base64 of the IV followed by the cipher text.</summary>
        public static string Encrypt(string plainText)
        {
            // Null stays null; an empty string is encrypted like any other text.
            if (plainText == null) return null;
            using (Aes aes = Aes.Create())
            {
                aes.Key = EncryptionKey();
                // A new random IV on each call makes the same text encrypt differently every time,
                // so cipher texts cannot be compared for equality.
                aes.GenerateIV();
                using (ICryptoTransform enc = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(plainText);
                    // Aes defaults to CBC with PKCS7 padding, so the cipher length is the text
                    // length rounded up to the next 16 bytes: 5 bytes give 16, 16 bytes give 32.
                    byte[] cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
                    // IV, then cipher, then base64: a 5-byte or empty text gives 16 + 16 = 32
                    // bytes, which is 44 base64 characters, the shortest output and the minimum
                    // IsEncrypted accepts.
                    return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText)
        {
            // Null or empty comes back as is; other text that is not base64 throws
            // FormatException, and a wrong key or damaged data usually fails the padding check
            // with CryptographicException, so text that may be plain should go through IsEncrypted
            // first.
            if (string.IsNullOrEmpty(cipherText)) return cipherText;
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = EncryptionKey();
                // The first 16 bytes are the IV that Encrypt wrote; the cipher text starts at
                // offset 16.
                aes.IV = data.Take(16).ToArray();
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    byte[] plain = dec.TransformFinalBlock(data, 16, data.Length - 16);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        /// <summary>True when the text is something Encrypt made (it decrypts with the key).</summary>
        public static bool IsEncrypted(string text)
        {
            // Output of Encrypt is at least 44 characters and a multiple of 4, as traced in
            // Encrypt, so shorter or odd-length text is rejected without trying to decrypt.
            if (string.IsNullOrEmpty(text) || text.Length < 44 || text.Length % 4 != 0) return false;
            try
            {
                Decrypt(text);
                return true;
            }
            catch
            {
                // Any exception from Decrypt, bad base64 or a padding mismatch alike, makes the
                // answer false.
                return false;
            }
        }

        #endregion

        #region Mail

        /// <summary>An SmtpClient for the server, port and timeout of the settings, as the repositories build it.</summary>
        internal static SmtpClient NewSmtpClient()
        {
            // Each call gives a new client, which the caller disposes after its one send; Timeout
            // is in milliseconds.
            return new SmtpClient(SMTPServer, SMTPPort) { EnableSsl = false, Timeout = SMTPTimeout };
        }

        /// <summary>The sender: appSettings FromEmail.</summary>
        internal static string SenderAddress()
        {
            return FromEmail ?? "noreply@localhost";
        }

        /// <summary>
        /// The body is marked as HTML, so callers pass HTML and must escape plain text; a malformed
        /// sender address throws here, inside the callers' try blocks.
        /// </summary>
        private static MailMessage NewMail(string displayName, string subject, string body)
        {
            var mm = new MailMessage();
            mm.From = new MailAddress(SenderAddress(), displayName);
            mm.Subject = subject;
            mm.Body = body;
            mm.IsBodyHtml = true;
            return mm;
        }

        /// <summary>
        /// An entry may hold several addresses split by commas or semicolons: {"A, B;C", null} adds
        /// three; null entries and empty pieces are skipped, and an address the collection cannot
        /// parse throws and fails the whole send.
        /// </summary>
        private static void AddAddresses(MailAddressCollection list, IEnumerable<string> addresses)
        {
            if (addresses == null) return;
            foreach (string a in addresses)
                foreach (string one in (a ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    list.Add(one.Trim());
        }

        /// <summary>
        /// Sends an HTML mail with files attached. Where the mail goes is set by
        /// &lt;system.net&gt;&lt;mailSettings&gt; in Web.config. False when sending failed.
        /// </summary>
        public static bool SendHtmlMail(string displayName, string[] to, string[] cc, string subject, string body, string[] attachments, int priority = 0)
        {
            try
            {
                using (MailMessage mm = NewMail(displayName, subject, body))
                {
                    AddAddresses(mm.To, to);
                    AddAddresses(mm.CC, cc);
                    // Attachments are opened from disk by path, so a missing file throws and
                    // nothing is sent.
                    if (attachments != null)
                        foreach (string file in attachments.Where(f => !string.IsNullOrEmpty(f)))
                            mm.Attachments.Add(new Attachment(file));
                    mm.Priority = priority == (int)EmailPriority.High ? MailPriority.High : priority == (int)EmailPriority.Low ? MailPriority.Low : MailPriority.Normal;
                    // Disposing the message at the end of the using also releases the attached
                    // files.
                    using (SmtpClient smtp = NewSmtpClient())
                        smtp.Send(mm);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Bad addresses, missing files and SMTP errors all end here and reach the caller
                // only as false.
                log.Error("SendHtmlMail", ex);
                return false;
            }
        }

        /// <summary>
        /// Sends an HTML mail with one PDF (given as bytes) attached, trying up to retries times,
        /// retryDelay milliseconds apart.
        /// </summary>
        public static EmailSendResult SendEmailWithPdfBytesSync(string displayName, string[] to, string subject, string body, byte[] pdfBytes, string pdfFileName, string[] bcc, int retries, int retryDelay)
        {
            var result = new EmailSendResult();
            // Without a usable recipient the result is status 400 and no send is tried; a failed
            // send gives 500 with the exception message, success gives 200.
            if (to == null || !to.Any(t => !string.IsNullOrWhiteSpace(t)))
            {
                result.Success = false;
                result.StatusCode = 400;
                result.Message = "No recipient e-mail address";
                return result;
            }
            // retries counts all attempts, not extra ones, with zero or less meaning one: retries
            // 3 with retryDelay 2000 tries at most three times and waits after the first and
            // second failures, about 4 seconds in all.
            int attempts = Math.Max(1, retries);
            for (int attempt = 1; attempt <= attempts; attempt++)
            {
                try
                {
                    // The message and its PDF stream are disposed at the end of each attempt, so
                    // every retry rebuilds them.
                    using (MailMessage mm = NewMail(displayName, subject, body))
                    {
                        AddAddresses(mm.To, to);
                        AddAddresses(mm.Bcc, bcc);
                        if (pdfBytes != null && pdfBytes.Length > 0)
                            mm.Attachments.Add(new Attachment(new MemoryStream(pdfBytes), Path.GetFileName(string.IsNullOrEmpty(pdfFileName) ? "document.pdf" : pdfFileName), "application/pdf"));
                        using (SmtpClient smtp = NewSmtpClient())
                            smtp.Send(mm);
                    }
                    result.Success = true;
                    result.StatusCode = 200;
                    result.Message = "Email sent successfully";
                    return result;
                }
                catch (Exception ex)
                {
                    log.Error("SendEmailWithPdfBytesSync attempt " + attempt, ex);
                    result.Success = false;
                    result.StatusCode = 500;
                    // The result holds the latest failure, which is what comes back when every
                    // attempt fails.
                    result.Message = ex.Message;
                    // No wait follows the last attempt.
                    if (attempt < attempts && retryDelay > 0)
                        Thread.Sleep(retryDelay);
                }
            }
            return result;
        }

        #endregion

        #region SMS and push notifications

        /// <summary>
        /// Sends an SMS through the gateway URL of appSettings MMWorldSMSPushURL, whose tokens
        /// SMS_Contact_No, Language_type and SMS_Text are replaced; only when IsSendMMWorldSMSPush
        /// is "1". Returns the gateway's answer, or an empty string.
        /// </summary>
        public static string SendSMS_DLT(string PhoneNumbers, string SMSText, string Language)
        {
            // Language "3" sets the language type to "1"; any other value takes the
            // MMWorldSMSPushLanguageType setting.
            string languageType = Language == "3" ? "1" : ConfigurationManager.AppSettings["MMWorldSMSPushLanguageType"];
            string url = ConfigurationManager.AppSettings["MMWorldSMSPushURL"];
            // Sending happens only when the setting is exactly "1"; a null phone list or a missing
            // URL also returns empty without a call.
            if (ConfigurationManager.AppSettings["IsSendMMWorldSMSPush"] != "1" || PhoneNumbers == null || string.IsNullOrEmpty(url))
                return string.Empty;
            try
            {
                var sb = new StringBuilder(url);
                // Every occurrence of each token in the template is replaced as plain text, and
                // the phone list goes in unencoded.
                sb.Replace("SMS_Contact_No", PhoneNumbers);
                sb.Replace("Language_type", languageType ?? string.Empty);
                // Only %, &, # and + are percent-encoded, % first so the % of the later codes is
                // not encoded again: "50% & more" becomes "50%25 %26 more"; spaces and other
                // characters pass unchanged.
                sb.Replace("SMS_Text", (SMSText ?? string.Empty).Replace("%", "%25").Replace("&", "%26").Replace("#", "%23").Replace("+", "%2B"));
                using (var client = new WebClient())
                    return client.DownloadString(sb.ToString());
            }
            catch (Exception ex)
            {
                log.Error("SendSMS_DLT", ex);
                return string.Empty;
            }
        }

        private static string Push(string url, string deviceKey, PushMessage message)
        {
            // Without a URL or device key no request is made and the answer is empty.
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(deviceKey))
                return string.Empty;
            try
            {
                // The JSON body carries the device key as "to" and the message under "data".
                string json = JsonConvert.SerializeObject(new { to = deviceKey, data = message });
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    string key = ConfigurationManager.AppSettings["PushNotificationKey"];
                    // The authorization header is added only when PushNotificationKey is set.
                    if (!string.IsNullOrEmpty(key))
                        client.Headers[HttpRequestHeader.Authorization] = "key=" + key;
                    // An HTTP error status throws a WebException, which the catch below turns into
                    // an empty string.
                    return client.UploadString(url, "POST", json);
                }
            }
            catch (Exception ex)
            {
                log.Error("Push notification", ex);
                return string.Empty;
            }
        }

        /// <summary>Posts the message for the device to appSettings PushNotificationURL; returns the answer.</summary>
        public static string SendNotification(string deviceKey, PushMessage message)
        {
            return Push(ConfigurationManager.AppSettings["PushNotificationURL"], deviceKey, message);
        }

        /// <summary>As SendNotification, for the management app (appSettings PushNotificationMngmURL).</summary>
        public static string SendNotificationMngm(string deviceKey, SparePushMessage message)
        {
            // Uses PushNotificationURL when PushNotificationMngmURL is not set.
            return Push(ConfigurationManager.AppSettings["PushNotificationMngmURL"] ?? ConfigurationManager.AppSettings["PushNotificationURL"], deviceKey, message);
        }

        #endregion
    }
}
