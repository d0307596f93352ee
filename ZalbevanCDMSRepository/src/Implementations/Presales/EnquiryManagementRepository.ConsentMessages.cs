/*
 * Looks up a customer by mobile number and either sends them a consent SMS or reports their
 * consent enquiry status. SendConsentMessage reads the first row, picks an SMS template by the
 * row's language, fills its link placeholder and passes the text to one send call and two log
 * calls. GetConsentStatus copies the first row into a Consent_Status. Both write a customer id
 * into the ref output only when a row is found; otherwise the caller's value is left as it was.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Presales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Zalbevan.CDMS.Repository.Implementations.Presales
{
    public partial class EnquiryManagementRepository : IEnquiryManagementRepository
    {
        /// <summary>
        /// Log4Net Logging
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public int SendConsentMessage(string MobileNumber, ref int output)
        {
            DbParam[] dbParams = new DbParam[1];
            dbParams[0] = new DbParam("@mobilenumber", (object)MobileNumber, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_validate_user_to_send_consent_msg", dbParams);

            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {


                List<SMS_Text_Entity> sms_text_en = new List<SMS_Text_Entity>();
                sms_text_en = SMSUtility.FetchSMS_DLT();

                DataTable dt = ds.Tables[0];
                DataRow drRow = dt.Rows[0];
                // A non-empty customerid gates the send, but output is taken from mst_customer_id,
                // a different column.
                if (!string.IsNullOrEmpty(drRow["customerid"].ToString()))
                {
                    output = Db.ToInteger(drRow["mst_customer_id"]);
                    // The template is chosen by substring, and the first match wins: with
                    // LanguageType "English", a template whose name contains "Customer Consent
                    // English" is used. If no template matches, nothing is sent.
                    SMS_Text_Entity sms_t = sms_text_en.Where(x => x.SMS_Template_Name.Contains("Customer Consent " + drRow["LanguageType"].ToString())).FirstOrDefault();
                    if (sms_t != null && sms_t.SMS_Text != null)
                    {

                        // The assignment changes SMS_Text on the template entity, so the filled
                        // text is what the three calls below receive; the link carries customerid
                        // as id and LanguageId as l.
                        sms_t.SMS_Text = sms_t.SMS_Text.Replace("{0}", Common.Common.CustomerConsentCallCenterUrl + "?id=" + drRow["customerid"].ToString() + "&l=" + drRow["LanguageId"].ToString());

                        Common.Common.SendSMS_DLT(drRow["mobile"].ToString(), sms_t.SMS_Text, "1");
                        SMSUtility.SaveSMSLogUrlApi(drRow["mobile"].ToString(), sms_t.SMS_Text, drRow["LanguageType"].ToString(), "Consent Message");
                        SMSUtility.SaveSMSLog(drRow["mobile"].ToString(), sms_t.SMS_Template_Id, sms_t.SMS_Template_Name, "EnquiryManagmentRepository", "Consent Message");

                    }
                }
            }

            return output;
        }

        public Consent_Status GetConsentStatus(string MobileNumber, ref int output)
        {
            DbParam[] dbParams = new DbParam[1];
            dbParams[0] = new DbParam("@mobilenumber", (object)MobileNumber, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_get_consent_enquiry_status", dbParams);
            Consent_Status status = new Consent_Status();
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow dt = ds.Tables[0].Rows[0];
                // Here output comes from customerid, whereas SendConsentMessage uses
                // mst_customer_id; with no row, the returned status keeps its properties unset.
                output = Convert.ToInt32(dt["customerid"]);
                status.EnquiryStatus = dt["enquirystatus"].ToString();
                status.MobileNumber = dt["mobilenumber"].ToString();

            }

            return status;
        }
    }
}
