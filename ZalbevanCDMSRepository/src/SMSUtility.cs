/*
 * Sends SMS messages by filling placeholder tokens in a gateway URL template and issuing an HTTP
 * request, and records sends and links through stored procedures. GetSMSConfiguration loads a URL
 * template along with the token strings that mark where the number, text and template id go, and
 * SendSMS replaces those tokens in that template. SendSMS_DLT instead takes its switch and URL
 * from application settings and uses fixed token names. FetchSMS_DLT reads message templates,
 * either all of them or one by name. Both send methods return the gateway's response body, or an
 * empty string when nothing is sent or the request throws.
 */
using log4net;
using Newtonsoft.Json;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Implementations;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Configuration;

namespace Zalbevan.CDMS.Repository
{
    public class SMSUtility
    {
        public static void SaveSMSLog(string PhoneNumber, string Templateid, string TemplateName,
            string Source, string Module)
        {
            // All five values go to adm_Insert_SMS_Log as NVarChar, one row per call.
            Db.Insert("adm_Insert_SMS_Log",
                new DbParam("@PhoneNumber", PhoneNumber, SqlDbType.NVarChar),
                new DbParam("@Templateid", Templateid, SqlDbType.NVarChar),
                new DbParam("@TemplateName", TemplateName, SqlDbType.NVarChar),
                new DbParam("@Source", Source, SqlDbType.NVarChar),
                new DbParam("@Module", Module, SqlDbType.NVarChar));
        }

        public static List<SMS_Text_Entity> FetchSMS_DLT()
        {
            // No parameters are passed here, so the procedure returns every template; only the
            // first table of the result is read.
            DataSet ds = Db.GetDataSet("usp_fetch_sms_text", null, Common.Common.WebServiceTimeout);
            List<SMS_Text_Entity> smsObj = new List<SMS_Text_Entity>();

            // With no data set, no table or no rows, the method returns an empty list rather than
            // null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    SMS_Text_Entity SMS_Text = new SMS_Text_Entity();
                    SMS_Text.SMS_Template_Id = Db.ToString(row["template_id"]);
                    SMS_Text.SMS_Template_Name = Db.ToString(row["template_name"]);
                    SMS_Text.SMS_Text = Db.ToString(row["sms_text"]);

                    smsObj.Add(SMS_Text);
                }
            }
            return smsObj.ToList();
        }

        /// <summary>
        /// Only the first matching row is used; with no rows the returned entity keeps its default
        /// property values.
        /// </summary>
        public static SMS_Text_Entity FetchSMS_DLT(string Template_name)
        {
            SMS_Text_Entity SMS_Text = new SMS_Text_Entity();

            DbParam[] dbParams = {
                 new DbParam("@Template_name", Template_name, SqlDbType.VarChar)
                };

            DataTable dt = Db.GetDataTable("usp_fetch_sms_text", dbParams);

            if (dt != null && dt.Rows.Count > 0)
            {
                var row = dt.Rows[0];
                SMS_Text.SMS_Template_Id = Db.ToString(row["template_id"]);
                SMS_Text.SMS_Template_Name = Db.ToString(row["template_name"]);
                SMS_Text.SMS_Text = Db.ToString(row["sms_text"]);
            }

            return SMS_Text;
        }

        /// <summary>
        /// The entity's SMS_Contact_No, SMS_Text and SMS_Template_Id fields are the placeholder
        /// strings to look for in SMS_Gateway_API, not real values. For example, if SMS_Contact_No
        /// is "NUM" in "…?to=NUM", then "NUM" is replaced by PhoneNumbers.
        /// </summary>
        public static string SendSMS(SMSEntity smsobj, string PhoneNumbers, string SMSText, string SMSTemplate, string SMSTemplateName)
        {
            if (!string.IsNullOrEmpty(PhoneNumbers))
            {
                StringBuilder smsApi = new StringBuilder();

                if (smsobj != null)
                {
                    smsApi.Append(smsobj.SMS_Gateway_API);
                    if (smsApi.Length > 0)
                    {
                        // These replacements run before the try block, so an empty or null
                        // placeholder makes StringBuilder.Replace throw to the caller instead of
                        // producing an empty return.
                        smsApi.Replace(smsobj.SMS_Contact_No, PhoneNumbers);
                        smsApi.Replace(smsobj.SMS_Text, SMSText);
                        smsApi.Replace(smsobj.SMS_Template_Id, SMSTemplate);
                        string smsURL = smsApi.ToString();
                        try
                        {
                            WebRequest wReq = WebRequest.Create(smsURL);
                            // Get the response instance.
                            WebResponse wResp = wReq.GetResponse();
                            Stream respStream = wResp.GetResponseStream();
                            using (StreamReader reader = new StreamReader(respStream))
                            {
                                // The log row is written once the response stream is open, before
                                // the body is read, with fixed source and module values; a failed
                                // request writes no log.
                                SaveSMSLog(PhoneNumbers, SMSTemplate, SMSTemplateName, "Scheduler", "SAPRepository");
                                return reader.ReadToEnd();
                            }
                        }
                        catch
                        {
                            // Every exception is swallowed, so callers cannot tell a failed send
                            // from a skipped one.
                            return string.Empty;
                        }
                    }
                }
            }

            return string.Empty;
        }

        public static SMSEntity GetSMSConfiguration()
        {
            SMSEntity sms = new SMSEntity();

            DbParam[] dbParams = {
             };

            DataTable dt = Db.GetDataTable("usp_Get_SMS_Configuration", dbParams);

            if (dt != null && dt.Rows.Count > 0)
            {
                var row = dt.Rows[0];
                sms.SMS_Contact_No = Db.ToString(row["SMS_Contact_No"]);
                sms.SMS_Gateway_API = Db.ToString(row["SMS_Gateway_API"]);
                sms.SMS_Gateway_ID = Db.ToInteger(row["SMS_Gateway_ID"]);
                sms.SMS_Template_Id = Db.ToString(row["SMS_Template_Id"]);
                sms.SMS_Gateway_Provider_Name = Db.ToString(row["SMS_Gateway_Provider_Name"]);
                sms.SMS_Text = Db.ToString(row["SMS_Text"]);
                // Is_Active is true only when the column converts to exactly 1.
                sms.Is_Active = (Db.ToInteger(row["Is_Active"]) == 1 ? true : false);
                sms.Module = Db.ToString(row["Module"]);
            }

            return sms;
        }

        public static string SendSMS_DLT(string PhoneNumbers, string SMSText, string Language)
        {
            // Settings are read on every call, and sending happens only when IsSendMMWorldSMSPush
            // is exactly "1".
            string ISSendMMWorldSMSPush = ConfigurationManager.AppSettings["IsSendMMWorldSMSPush"];
            string MMWorldSMSPushURL = ConfigurationManager.AppSettings["MMWorldSMSPushURL"];
            string MMWorldSMSPushLanguageType = ConfigurationManager.AppSettings["MMWorldSMSPushLanguageType"];
            // Language "3" forces language type "1"; any other value keeps the configured type.
            if (Language == "3")
            {
                MMWorldSMSPushLanguageType = "1";
            }

            if (ISSendMMWorldSMSPush == "1")
            {
                StringBuilder smsApi = new StringBuilder();

                // Only null is rejected, so an empty number string still proceeds to a request.
                if ((PhoneNumbers != null))
                {
                    try
                    {
                        smsApi.Append(MMWorldSMSPushURL);
                        // "%" is escaped before the others so the "%" that they introduce is not
                        // escaped again; "&" ends as "%26", not "%2526".
                        if (smsApi.Length > 0)
                        {
                            // '%', '&', '#' and '+' are escaped, so the text cannot split or alter
                            // the query string. For example, "A&B" becomes "A%26B".
                            SMSText = SMSText.Replace("%", "%25").Replace("&", "%26").Replace("#", "%23").Replace("+", "%2B");
                            // The configured URL must contain the literal tokens SMS_Contact_No,
                            // Language_type and SMS_Text. The text is inserted last, so token-like
                            // words inside the message are not replaced.
                            smsApi.Replace("SMS_Contact_No", PhoneNumbers);
                            smsApi.Replace("Language_type", MMWorldSMSPushLanguageType);
                            smsApi.Replace("SMS_Text", SMSText);
                            string smsURL = smsApi.ToString();

                            WebRequest wReq = WebRequest.Create(smsURL);
                            // Get the response instance.
                            WebResponse wResp = wReq.GetResponse();
                            Stream respStream = wResp.GetResponseStream();
                            using (StreamReader reader = new StreamReader(respStream))
                            {
                                // Unlike SendSMS, this path writes no SMS log row.
                                return reader.ReadToEnd();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        return string.Empty;
                    }
                }
            }
            return string.Empty;
        }

        public static void SaveSMSLogUrl(string PhoneNumber, string url)
        {
            // Records the number and the URL through usp_save_consent_link_log.
            Db.Insert("usp_save_consent_link_log",
                new DbParam("@mobile", PhoneNumber, SqlDbType.NVarChar),
                new DbParam("@url", url, SqlDbType.NVarChar));
        }

        public static void SaveSMSLogUrlApi(string PhoneNumber, string url,string language,string apptype)
        {
            // Same as SaveSMSLogUrl but also stores the language and app type, both as VarChar.
            Db.Insert("usp_save_consent_link_log_api",
                new DbParam("@mobile", PhoneNumber, SqlDbType.NVarChar),
                new DbParam("@url", url, SqlDbType.NVarChar),
                new DbParam("@language", language, SqlDbType.VarChar),
                new DbParam("@apptype", apptype, SqlDbType.VarChar));
        }
    }
}
