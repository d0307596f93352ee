using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using log4net;
using Newtonsoft.Json.Linq;

namespace Zalbevan.CDMS.Common
{
    /// <summary>
    /// The mails sent from schedulers and repositories. Where the mail goes is set by
    /// &lt;system.net&gt;&lt;mailSettings&gt; in Web.config; addresses may be lists separated by ',' or ';'.
    /// </summary>
    public static class EmailUtility
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(EmailUtility));

        private static bool Send(string displayName, string to, string cc, string bcc, string subject, string body, IEnumerable<string> attachments)
        {
            try
            {
                using (var mm = new MailMessage())
                {
                    mm.From = new MailAddress(Common.SenderAddress(), string.IsNullOrEmpty(displayName) ? Common.EmailDisplayName : displayName);
                    Add(mm.To, to);
                    Add(mm.CC, cc);
                    Add(mm.Bcc, bcc);
                    if (mm.To.Count == 0)
                        return false;
                    mm.Subject = subject;
                    mm.Body = body;
                    mm.IsBodyHtml = true;
                    if (attachments != null)
                        foreach (string file in attachments.Where(f => !string.IsNullOrEmpty(f)))
                        {
                            // An attachment given as a URL (a report this program serves) is fetched.
                            if (file.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || file.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                                using (var client = new System.Net.WebClient())
                                    mm.Attachments.Add(new Attachment(new MemoryStream(client.DownloadData(file)), Path.GetFileName(new Uri(file).LocalPath)));
                            else if (File.Exists(file))
                                mm.Attachments.Add(new Attachment(file));
                        }
                    using (SmtpClient smtp = Common.NewSmtpClient())
                        smtp.Send(mm);
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error("EmailUtility: " + subject, ex);
                return false;
            }
        }

        private static void Add(MailAddressCollection list, string addresses)
        {
            foreach (string a in (addresses ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                if (!string.IsNullOrWhiteSpace(a))
                    list.Add(a.Trim());
        }

        /// <summary>Mail to the dealer, copied to CCM and blind-copied to BCCM. from/user/password are not used: the sender is configured.</summary>
        public static bool SendSpdEmail(string to, string cc, string bcc, string from, string userName, string password, string subject, string body)
        {
            return Send(null, to, cc, bcc, subject, body, null);
        }

        /// <summary>As SendSpdEmail, for the SAP credit/debit and rejection mails.</summary>
        public static bool SendSapEmail(string to, string cc, string bcc, string from, string userName, string password, string subject, string body)
        {
            return Send(null, to, cc, bcc, subject, body, null);
        }

        public static bool SendCommonEmail(string to, string cc, string bcc, string subject, string body, string attachment, string displayName)
        {
            return Send(displayName, to, cc, bcc, subject, body, new[] { attachment });
        }

        public static bool SendCommonEmailCDMS(string to, string cc, string bcc, string subject, string body, string attachment, string displayName)
        {
            return Send(displayName, to, cc, bcc, subject, body, new[] { attachment });
        }

        public static bool SendAutoRejectMailToCCM(string to, string subject, string body)
        {
            return Send(null, to, null, null, subject, body, null);
        }

        /// <summary>The monthly report mail to a dealer, with the report file attached.</summary>
        public static bool SendDealerMonthlyEmail(string dealerName, string to, string attachmentPath, string reportName, string subject, string cc, string bcc, string attachmentName, string body, string date)
        {
            string text = (body ?? string.Empty).Replace("[DealerName]", dealerName).Replace("[ReportName]", reportName).Replace("[Date]", date);
            return Send(null, to, cc, bcc, subject, text, new[] { attachmentPath });
        }

        /// <summary>
        /// One mail per item (its EmailBody to its DealerEmail, copied to the area, zonal, state and
        /// service heads); with isTesting 1 only the dealer gets it. Returns the number sent.
        /// </summary>
        public static int SendEmailComplaints<T>(List<T> items, int isTesting)
        {
            int sent = 0;
            if (items == null) return sent;
            foreach (T item in items)
            {
                JObject o = JObject.FromObject(item);
                string to = (string)o["DealerEmail"];
                string cc = isTesting == 1 ? null : string.Join(",", new[] { "Area_Manager_email", "Zonal_Head_email", "State_head_email", "Service_Head_email" }
                    .Select(k => (string)o[k]).Where(s => !string.IsNullOrWhiteSpace(s)));
                string subject = (string)o["Subject"] ?? "Customer complaints";
                if (Send(null, to, cc, null, subject, (string)o["EmailBody"], null))
                    sent++;
            }
            return sent;
        }

        /// <summary>
        /// Loads the two parts of an HTML mail template named name: {name}.1.html into first and
        /// {name}.2.html into second (e.g. the body and its row, or the subject and the body), from
        /// the folder of appSettings EmailTemplatePath ("~/Templates/Email/"). A missing part leaves
        /// the value as it was.
        /// </summary>
        public static void GetHtmlContent(ref string first, ref string second, string name)
        {
            string folder = FileUploadHelper.MapPath(System.Configuration.ConfigurationManager.AppSettings["EmailTemplatePath"] ?? "~/Templates/Email/");
            string f1 = Path.Combine(folder, name + ".1.html");
            string f2 = Path.Combine(folder, name + ".2.html");
            if (File.Exists(f1)) first = File.ReadAllText(f1);
            if (File.Exists(f2)) second = File.ReadAllText(f2);
        }
    }
}
