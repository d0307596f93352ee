/*
 * Supplies the program's file locations, templates, mail texts, endpoints, limits and switches
 * through read-only static properties that hold no state. Each get calls one of three Setting
 * overloads, which looks the key up in appSettings again on that read. The string overload keeps
 * any configured text, even an empty one. The int and long overloads also fall back when the text
 * does not parse. Default URLs are built from FileBaseUrl, which prefers APIFileBaseUrl and
 * otherwise derives a base from BaseUrl.
 */
using System;
using System.Configuration;

namespace Zalbevan.CDMS.Common
{
    /// <summary>
    /// The file paths, URLs, template paths and e-mail texts of the program. Each is read from the
    /// appSettings key of the same name; the default applies when the key is absent.
    /// Save paths are virtual ("~/...") folders the callers map; get paths are URLs under
    /// APIFileBaseUrl; {0} is the company id and {1} the dealer id.
    /// </summary>
    public static partial class Common
    {
        private static string Setting(string key, string defaultValue)
        {
            // Only a missing key (null) yields the default; an empty or blank value is returned as
            // it stands. So a key set to "" turns EmailDisplayName into an empty name instead of
            // "CDMS".
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }

        private static int Setting(string key, int defaultValue)
        {
            // TryParse fails on a missing key, an empty value, non-digits or a number beyond the
            // int range, and each of these yields the default, so "abc" for CmdTimeout gives 300.
            // Surrounding spaces and a sign are accepted, so " 45 " gives 45 and "-1" gives -1;
            // nothing here checks the range.
            return int.TryParse(ConfigurationManager.AppSettings[key], out int value) ? value : defaultValue;
        }

        private static long Setting(string key, long defaultValue)
        {
            // The overload is chosen by the type of the default literal, so this one serves only
            // long defaults written with an L suffix. "3000000000" parses here, while through the
            // int overload it would overflow and fall back to the default.
            return long.TryParse(ConfigurationManager.AppSettings[key], out long value) ? value : defaultValue;
        }

        /// <summary>The URL the files under the program folder are served from, ending with "/".</summary>
        private static string FileBaseUrl
        {
            get
            {
                // A present APIFileBaseUrl wins even when empty and is returned untouched, so it
                // must end with "/" itself. Without one, "Content/Images/logo.png" would be glued
                // straight onto its last segment.
                string url = ConfigurationManager.AppSettings["APIFileBaseUrl"];
                if (url == null)
                {
                    // Reached only when APIFileBaseUrl is absent. BaseUrl has every trailing slash
                    // trimmed and exactly one added, so "x/app//" becomes "x/app/". A missing or
                    // empty BaseUrl gives "/", which makes the defaults root-relative, e.g.
                    // "/Content/Images/logo.png".
                    string baseUrl = ConfigurationManager.AppSettings["BaseUrl"];
                    url = string.IsNullOrEmpty(baseUrl) ? "/" : baseUrl.TrimEnd('/') + "/";
                }
                // Nothing is stored, so each read repeats both lookups and picks up whichever key
                // is present at that moment.
                return url;
            }
        }

        /// <summary>
        /// Exposes the same base that prefixes every default get path below, recomputed on each
        /// read.
        /// </summary>
        public static string APIFileBaseUrl => FileBaseUrl;
        /// <summary>
        /// Both timeouts default to 300 and are read from separate keys, so overriding one leaves
        /// the other at its default.
        /// </summary>
        public static int CmdTimeout => Setting("CmdTimeout", 300);
        public static int WebServiceTimeout => Setting("WebServiceTimeout", 300);
        /// <summary>
        /// Defaults to 6; a value that is not a whole number also gives 6.
        /// </summary>
        public static int OTPLength => Setting("OTPLength", 6);
        /// <summary>
        /// Both batch sizes default to 500 and fall back to it on text that does not parse.
        /// </summary>
        public static int CustomerFeedbackBatchSize => Setting("CustomerFeedbackBatchSize", 500);
        public static int WebApiTractorAgingBatchSize => Setting("WebApiTractorAgingBatchSize", 500);
        /// <summary>
        /// Each limit and its text are separate keys: 5 * 1024 * 1024 = 5242880 is shown as "5 MB",
        /// and 10 * 1024 * 1024 = 10485760 as "10 MB". Overriding a number without its text leaves
        /// the shown text describing the old limit.
        /// </summary>
        public static int ImageSizeLimit => Setting("ImageSizeLimit", 5 * 1024 * 1024);
        public static string ImageSizeLimitText => Setting("ImageSizeLimitText", "5 MB");
        public static int AudioSizeLimit => Setting("AudioSizeLimit", 10 * 1024 * 1024);
        public static string AudioSizeLimitText => Setting("AudioSizeLimitText", "10 MB");
        public static long SMSCode => Setting("SMSCode", 0L);
        public static long PwdCode => Setting("PwdCode", 0L);
        public static int TestMailId => Setting("TestMailId", 0);
        /// <summary>
        /// A null default can only match the string overload, since null converts to neither int
        /// nor long, so these return null whenever the key is absent.
        /// </summary>
        public static string BulkUploadUserName => Setting("BulkUploadUserName", null);
        public static string BulkUploadPassword => Setting("BulkUploadPassword", null);

        /// <summary>
        /// Sender settings for outgoing mail: the display name falls back to "CDMS", while
        /// FromEmail and FromPassword are null when unset.
        /// </summary>
        public static string EmailDisplayName => Setting("EmailDisplayName", "CDMS");
        public static string FromEmail => Setting("FromEmail", null);
        public static string FromPassword => Setting("FromPassword", null);
        /// <summary>
        /// With no configuration, mail goes to an SMTP server on the local machine at port 25, with
        /// a timeout setting of 100000.
        /// </summary>
        public static string SMTPServer => Setting("SMTPServer", "127.0.0.1");
        public static int SMTPPort => Setting("SMTPPort", 25);
        public static int SMTPTimeout => Setting("SMTPTimeout", 100000);
        /// <summary>
        /// Defaults to an empty string rather than null, unlike FromEmail.
        /// </summary>
        public static string OEMCCMSCCMEmail => Setting("OEMCCMSCCMEmail", string.Empty);

        /// <summary>
        /// Each default here is built from FileBaseUrl before Setting is called, because C#
        /// evaluates arguments first. So the base is worked out on every read, even when the key
        /// itself is set.
        /// </summary>
        public static string DefaultModelImage => Setting("DefaultModelImage", FileBaseUrl + "Content/Images/default_model.png");
        public static string LogoPath => Setting("LogoPath", FileBaseUrl + "Content/Images/logo.png");
        public static string AgricultureIcon => Setting("AgricultureIcon", FileBaseUrl + "Content/Images/agriculture.png");
        /// <summary>
        /// The default ends in "id=", so callers append the id value straight after it.
        /// </summary>
        public static string AgricultureDetailsLink => Setting("AgricultureDetailsLink", FileBaseUrl + "Agriculture/Details?id=");
        /// <summary>
        /// Defaults to the file base URL itself.
        /// </summary>
        public static string OEMUrl => Setting("OEMUrl", FileBaseUrl);
        /// <summary>
        /// Both app-store links default to empty strings.
        /// </summary>
        public static string Cust_App_Android_Link => Setting("Cust_App_Android_Link", string.Empty);
        public static string Cust_App_iOS_Link => Setting("Cust_App_iOS_Link", string.Empty);
        /// <summary>
        /// The default points under the file base at "CustomerConsent", with no trailing slash,
        /// unlike the folder URLs below.
        /// </summary>
        public static string CustomerConsentCallCenterUrl => Setting("CustomerConsentCallCenterUrl", FileBaseUrl + "CustomerConsent");

        /// <summary>
        /// The e-invoice, feedback and tractor-aging endpoints default to plain-http URLs on the
        /// local machine. A deployment that sets none of these keys sends those requests to itself.
        /// </summary>
        public static string GenerateIRNURL => Setting("GenerateIRNURL", "http://127.0.0.1/einvoice/generate");
        public static string AuthURL => Setting("AuthURL", "http://127.0.0.1/einvoice/auth");
        public static string CustomerFeedbackAPI => Setting("CustomerFeedbackAPI", "http://127.0.0.1/feedback");
        public static string CustomerFeedbackKey => Setting("CustomerFeedbackKey", string.Empty);
        public static string TractorAgingAPI => Setting("TractorAgingAPI", "http://127.0.0.1/sap/tractoraging");
        public static string TractorAgingAPIRespo => Setting("TractorAgingAPIRespo", "http://127.0.0.1/sap/tractoragingresponse");

        /// <summary>"1" switches the feature on.</summary>
        public static string DCSMS => Setting("DCSMS", "1");
        /// <summary>
        /// These switches are text, not booleans: the credit/debit and service coupon mails default
        /// to "1", and aging logging to "0".
        /// </summary>
        public static string SendCreditDebitEmail => Setting("SendCreditDebitEmail", "1");
        public static string SendServiceCouonEmail => Setting("SendServiceCouonEmail", "1");
        public static string IsAgingLog => Setting("IsAgingLog", "0");
        /// <summary>
        /// Defaults to "N", a different spelling from the "1"/"0" switches above, so it has to be
        /// set in the form its reader compares against.
        /// </summary>
        public static string IsMachinery => Setting("IsMachinery", "N");
        /// <summary>
        /// Both division settings default, as text, to the number in their own key name.
        /// </summary>
        public static string PF04_Division_56 => Setting("PF04_Division_56", "56");
        public static string PF04_Division_57 => Setting("PF04_Division_57", "57");

        /// <summary>
        /// Each get path has a save path with the same relative folder, one under FileBaseUrl and
        /// one under "~/". Overriding only one of a pair points the URLs at a different folder from
        /// the one files are written to; the same holds for every pair below.
        /// </summary>
        public static string AllotmentAttachementGetPath => Setting("AllotmentAttachementGetPath", FileBaseUrl + "Content/Files/AllotmentAttachement/{0}/{1}/");
        public static string AllotmentAttachementSavePath => Setting("AllotmentAttachementSavePath", "~/Content/Files/AllotmentAttachement/{0}/{1}/");
        /// <summary>
        /// There are no placeholders, so all claim files share one folder. Formatting it with
        /// company and dealer ids leaves it unchanged, as string.Format ignores unused arguments.
        /// </summary>
        public static string ClaimFileGetPath => Setting("ClaimFileGetPath", FileBaseUrl + "Content/Files/ClaimFile/");
        public static string ClaimFileSavePath => Setting("ClaimFileSavePath", "~/Content/Files/ClaimFile/");
        /// <summary>
        /// Three separate HTML template paths for the claim process LR document, each overridable
        /// on its own.
        /// </summary>
        public static string ClaimProcessLr => Setting("ClaimProcessLr", "~/Templates/ClaimProcessLr.html");
        public static string ClaimProcessLr1 => Setting("ClaimProcessLr1", "~/Templates/ClaimProcessLr1.html");
        public static string ClaimProcessLr2 => Setting("ClaimProcessLr2", "~/Templates/ClaimProcessLr2.html");
        /// <summary>
        /// The mail bodies contain &lt;br/&gt; tags, so they read as intended only when sent as an
        /// HTML body; the same holds for every Body setting below.
        /// </summary>
        public static string ClaimProcessLrBody => Setting("ClaimProcessLrBody", "Dear Sir/Madam,<br/><br/>Please find attached the Claim Process Lr.<br/><br/>Regards,<br/>CDMS");
        /// <summary>
        /// These folders are per company and dealer, unlike ProcessLrGetPath and ProcessLrSavePath
        /// further down, which have no placeholders.
        /// </summary>
        public static string ClaimProcessLrGetPath => Setting("ClaimProcessLrGetPath", FileBaseUrl + "Content/Files/ClaimProcessLr/{0}/{1}/");
        public static string ClaimProcessLrSavePath => Setting("ClaimProcessLrSavePath", "~/Content/Files/ClaimProcessLr/{0}/{1}/");
        public static string ClaimProcessLrSubject => Setting("ClaimProcessLrSubject", "Claim Process Lr");
        /// <summary>
        /// Unlike the "~/" save folders, this default has no "~/" prefix and is a plain relative
        /// path; OEMComplaintExcelPath below has the same form.
        /// </summary>
        public static string ComplaintImageSavePath => Setting("ComplaintImageSavePath", "Content/Complaint/");
        public static string CreditDebitDetails => Setting("CreditDebitDetails", "~/Templates/CreditDebitDetails.html");
        /// <summary>
        /// A get URL only, with no placeholders.
        /// </summary>
        public static string DealerRetPath => Setting("DealerRetPath", FileBaseUrl + "Content/Files/DealerImage/");
        /// <summary>
        /// Attachments and generated challans live in separate folders, each with its own get and
        /// save pair.
        /// </summary>
        public static string DeliveryChallanAttachementGetPath => Setting("DeliveryChallanAttachementGetPath", FileBaseUrl + "Content/Files/DeliveryChallanAttachement/{0}/{1}/");
        public static string DeliveryChallanAttachementSavePath => Setting("DeliveryChallanAttachementSavePath", "~/Content/Files/DeliveryChallanAttachement/{0}/{1}/");
        public static string DeliveryChallanBody => Setting("DeliveryChallanBody", "Dear Sir/Madam,<br/><br/>Please find attached the Delivery Challan.<br/><br/>Regards,<br/>CDMS");
        public static string DeliveryChallanGetPath => Setting("DeliveryChallanGetPath", FileBaseUrl + "Content/Files/DeliveryChallan/{0}/{1}/");
        /// <summary>
        /// The FM variant and the material and OE item line templates are separate keys, each a
        /// path to its own HTML file.
        /// </summary>
        public static string DeliveryChallanHtmlPath => Setting("DeliveryChallanHtmlPath", "~/Templates/DeliveryChallan.html");
        public static string DeliveryChallanHtmlPathFM => Setting("DeliveryChallanHtmlPathFM", "~/Templates/DeliveryChallanFM.html");
        public static string DeliveryChallanMaterialHtmlPath => Setting("DeliveryChallanMaterialHtmlPath", "~/Templates/DeliveryChallanMaterial.html");
        public static string DeliveryChallanOEItemHtmlPath => Setting("DeliveryChallanOEItemHtmlPath", "~/Templates/DeliveryChallanOEItem.html");
        public static string DeliveryChallanSavePath => Setting("DeliveryChallanSavePath", "~/Content/Files/DeliveryChallan/{0}/{1}/");
        public static string DeliveryChallanSubject => Setting("DeliveryChallanSubject", "Delivery Challan");
        /// <summary>
        /// EmployeeImageGetPath and EmployeeRetPath share one default URL but are separate keys, so
        /// overriding one does not move the other.
        /// </summary>
        public static string EmployeeImageGetPath => Setting("EmployeeImageGetPath", FileBaseUrl + "Content/Files/EmployeeImage/{0}/{1}/");
        public static string EmployeeImageSavePath => Setting("EmployeeImageSavePath", "~/Content/Files/EmployeeImage/{0}/{1}/");
        public static string EmployeeRetPath => Setting("EmployeeRetPath", FileBaseUrl + "Content/Files/EmployeeImage/{0}/{1}/");
        /// <summary>
        /// The pattern for a mailed document: a body, a get URL, a save folder and a subject, each
        /// overridable by its own key.
        /// </summary>
        public static string FinalPaymentReceiptBody => Setting("FinalPaymentReceiptBody", "Dear Sir/Madam,<br/><br/>Please find attached the Final Payment Receipt.<br/><br/>Regards,<br/>CDMS");
        public static string FinalPaymentReceiptGetPath => Setting("FinalPaymentReceiptGetPath", FileBaseUrl + "Content/Files/FinalPaymentReceipt/{0}/{1}/");
        public static string FinalPaymentReceiptSavePath => Setting("FinalPaymentReceiptSavePath", "~/Content/Files/FinalPaymentReceipt/{0}/{1}/");
        public static string FinalPaymentReceiptSubject => Setting("FinalPaymentReceiptSubject", "Final Payment Receipt");
        /// <summary>
        /// Gate passes have get, template and save settings but no mail texts among these
        /// properties.
        /// </summary>
        public static string GatePassGetPath => Setting("GatePassGetPath", FileBaseUrl + "Content/Files/GatePass/{0}/{1}/");
        public static string GatePassHtmlPath => Setting("GatePassHtmlPath", "~/Templates/GatePass.html");
        public static string GatePassSavePath => Setting("GatePassSavePath", "~/Content/Files/GatePass/{0}/{1}/");
        /// <summary>
        /// Install files sit in one flat folder, without company or dealer placeholders.
        /// </summary>
        public static string InstallGetPath => Setting("InstallGetPath", FileBaseUrl + "Content/Files/Install/");
        public static string InstallSavePath => Setting("InstallSavePath", "~/Content/Files/Install/");
        /// <summary>
        /// This get URL has a third placeholder {2} that its save path lacks. string.Format with
        /// only the company and dealer ids throws a FormatException here, so callers must pass a
        /// third value; JobcardCmplGetPath below has the same shape.
        /// </summary>
        public static string JobcardAccGetPath => Setting("JobcardAccGetPath", FileBaseUrl + "Content/Files/JobcardAcc/{0}/{1}/{2}");
        public static string JobcardAccSavePath => Setting("JobcardAccSavePath", "~/Content/Files/JobcardAcc/{0}/{1}/");
        public static string JobcardBody => Setting("JobcardBody", "Dear Sir/Madam,<br/><br/>Please find attached the Jobcard.<br/><br/>Regards,<br/>CDMS");
        public static string JobcardCmplGetPath => Setting("JobcardCmplGetPath", FileBaseUrl + "Content/Files/JobcardCmpl/{0}/{1}/{2}");
        public static string JobcardCmplSavePath => Setting("JobcardCmplSavePath", "~/Content/Files/JobcardCmpl/{0}/{1}/");
        /// <summary>
        /// Job card templates are split into per-section HTML files, each read from its own key.
        /// </summary>
        public static string JobcardCustComplNameHtmlPath => Setting("JobcardCustComplNameHtmlPath", "~/Templates/JobcardCustComplName.html");
        public static string JobcardCustComplRepeatHtmlPath => Setting("JobcardCustComplRepeatHtmlPath", "~/Templates/JobcardCustComplRepeat.html");
        public static string JobcardGenChklstHtmlPath => Setting("JobcardGenChklstHtmlPath", "~/Templates/JobcardGenChklst.html");
        public static string JobcardGetPath => Setting("JobcardGetPath", FileBaseUrl + "Content/Files/Jobcard/{0}/{1}/");
        public static string JobcardHtmlPath => Setting("JobcardHtmlPath", "~/Templates/Jobcard.html");
        public static string JobcardInvoiceBody => Setting("JobcardInvoiceBody", "Dear Sir/Madam,<br/><br/>Please find attached the Jobcard Invoice.<br/><br/>Regards,<br/>CDMS");
        /// <summary>
        /// The get and save defaults share the JobcardInvoice folder with company and dealer
        /// placeholders.
        /// </summary>
        public static string JobcardInvoiceGetPath => Setting("JobcardInvoiceGetPath", FileBaseUrl + "Content/Files/JobcardInvoice/{0}/{1}/");
        public static string JobcardInvoiceHSNSACHtmlPath => Setting("JobcardInvoiceHSNSACHtmlPath", "~/Templates/JobcardInvoiceHSNSAC.html");
        public static string JobcardInvoiceHtmlPath => Setting("JobcardInvoiceHtmlPath", "~/Templates/JobcardInvoice.html");
        /// <summary>
        /// Although its key lacks "HtmlPath", this is a template path like its neighbours.
        /// </summary>
        public static string JobcardInvoiceJobCardInvoicePartTaxSlab => Setting("JobcardInvoiceJobCardInvoicePartTaxSlab", "~/Templates/JobcardInvoiceJobCardInvoicePartTaxSlab.html");
        public static string JobcardInvoiceLabourHtmlPath => Setting("JobcardInvoiceLabourHtmlPath", "~/Templates/JobcardInvoiceLabour.html");
        public static string JobcardInvoiceLabourTaxHtmlPath => Setting("JobcardInvoiceLabourTaxHtmlPath", "~/Templates/JobcardInvoiceLabourTax.html");
        public static string JobcardInvoiceMiscHtmlPath => Setting("JobcardInvoiceMiscHtmlPath", "~/Templates/JobcardInvoiceMisc.html");
        public static string JobcardInvoicePartHtmlPath => Setting("JobcardInvoicePartHtmlPath", "~/Templates/JobcardInvoicePart.html");
        public static string JobcardInvoicePartTaxHtmlPath => Setting("JobcardInvoicePartTaxHtmlPath", "~/Templates/JobcardInvoicePartTax.html");
        public static string JobcardInvoiceSavePath => Setting("JobcardInvoiceSavePath", "~/Content/Files/JobcardInvoice/{0}/{1}/");
        public static string JobcardInvoiceSubject => Setting("JobcardInvoiceSubject", "Jobcard Invoice");
        public static string JobcardInvoiceSubletHtmlPath => Setting("JobcardInvoiceSubletHtmlPath", "~/Templates/JobcardInvoiceSublet.html");
        public static string JobcardLabourHtmlPath => Setting("JobcardLabourHtmlPath", "~/Templates/JobcardLabour.html");
        public static string JobcardPartHtmlPath => Setting("JobcardPartHtmlPath", "~/Templates/JobcardPart.html");
        /// <summary>
        /// A save folder per company and dealer for job card PDI files.
        /// </summary>
        public static string JobcardPdiFilesSavePath => Setting("JobcardPdiFilesSavePath", "~/Content/Files/JobcardPdiFiles/{0}/{1}/");
        public static string JobcardPrevComplHtmlPath => Setting("JobcardPrevComplHtmlPath", "~/Templates/JobcardPrevCompl.html");
        public static string JobcardSavePath => Setting("JobcardSavePath", "~/Content/Files/Jobcard/{0}/{1}/");
        public static string JobcardSubject => Setting("JobcardSubject", "Jobcard");
        public static string MachineryPDIHtmlPath => Setting("MachineryPDIHtmlPath", "~/Templates/MachineryPDI.html");
        /// <summary>
        /// ModelImageGetPath and ModelRetPath share one default folder URL but are separate keys.
        /// </summary>
        public static string ModelImageGetPath => Setting("ModelImageGetPath", FileBaseUrl + "Content/Files/ModelImage/");
        public static string ModelRetPath => Setting("ModelRetPath", FileBaseUrl + "Content/Files/ModelImage/");
        /// <summary>
        /// The "RetPath" key here serves as the get URL matching NPCCSavePath.
        /// </summary>
        public static string NPCCRetPath => Setting("NPCCRetPath", FileBaseUrl + "Content/Files/NPCC/{0}/{1}/");
        public static string NPCCSavePath => Setting("NPCCSavePath", "~/Content/Files/NPCC/{0}/{1}/");
        public static string OEMComplaintExcelPath => Setting("OEMComplaintExcelPath", "Content/Files/OEMComplaintExcel/");
        /// <summary>
        /// Despite "PDF" in its key, the default is an HTML template path.
        /// </summary>
        public static string OEMComplaintReportPDFPath => Setting("OEMComplaintReportPDFPath", "~/Templates/OEMComplaintReportPDF.html");
        /// <summary>
        /// The folder of the OEM complaint report PDFs, relative to the program folder (appSettings
        /// "OEMComplaintReportPath" is the URL of the same folder, which callers read themselves).
        /// </summary>
        public static string OEMComplaintReportPath => "Content/OEMComplaintReport/";
        public static string OEMEmailSubject => Setting("OEMEmailSubject", "OEM Email");
        /// <summary>
        /// This get URL and the OEMPartImage save folder point at the same relative folder.
        /// </summary>
        public static string OEMImageGetPath => Setting("OEMImageGetPath", FileBaseUrl + "Content/Files/OEMImage/");
        public static string OEMPartImage => Setting("OEMPartImage", "~/Content/Files/OEMImage/");
        /// <summary>
        /// The naming runs the other way here: PresaleConsentImage is the "~/" save folder and
        /// PresaleConsentImage_Path is the URL.
        /// </summary>
        public static string PresaleConsentImage => Setting("PresaleConsentImage", "~/Content/Files/PresaleConsentImage/");
        public static string PresaleConsentImage_Path => Setting("PresaleConsentImage_Path", FileBaseUrl + "Content/Files/PresaleConsentImage/");
        /// <summary>
        /// A flat folder for process LR files, separate from the per-dealer ClaimProcessLr folders
        /// above.
        /// </summary>
        public static string ProcessLrGetPath => Setting("ProcessLrGetPath", FileBaseUrl + "Content/Files/ProcessLr/");
        public static string ProcessLrSavePath => Setting("ProcessLrSavePath", "~/Content/Files/ProcessLr/");
        /// <summary>
        /// Sale order settings follow the body, get, template, save and subject pattern, with a
        /// separate material line template.
        /// </summary>
        public static string SaleOrderBody => Setting("SaleOrderBody", "Dear Sir/Madam,<br/><br/>Please find attached the Sale Order.<br/><br/>Regards,<br/>CDMS");
        public static string SaleOrderGetPath => Setting("SaleOrderGetPath", FileBaseUrl + "Content/Files/SaleOrder/{0}/{1}/");
        public static string SaleOrderHtmlPath => Setting("SaleOrderHtmlPath", "~/Templates/SaleOrder.html");
        public static string SaleOrderMaterialHtmlPath => Setting("SaleOrderMaterialHtmlPath", "~/Templates/SaleOrderMaterial.html");
        public static string SaleOrderSavePath => Setting("SaleOrderSavePath", "~/Content/Files/SaleOrder/{0}/{1}/");
        public static string SaleOrderSubject => Setting("SaleOrderSubject", "Sale Order");
        /// <summary>
        /// Sale receipts use a main template and an item line template.
        /// </summary>
        public static string SaleReceiptBody => Setting("SaleReceiptBody", "Dear Sir/Madam,<br/><br/>Please find attached the Sale Receipt.<br/><br/>Regards,<br/>CDMS");
        public static string SaleReceiptGetPath => Setting("SaleReceiptGetPath", FileBaseUrl + "Content/Files/SaleReceipt/{0}/{1}/");
        public static string SaleReceiptHtmlPath => Setting("SaleReceiptHtmlPath", "~/Templates/SaleReceipt.html");
        public static string SaleReceiptItemHtmlPath => Setting("SaleReceiptItemHtmlPath", "~/Templates/SaleReceiptItem.html");
        public static string SaleReceiptSavePath => Setting("SaleReceiptSavePath", "~/Content/Files/SaleReceipt/{0}/{1}/");
        public static string SaleReceiptSubject => Setting("SaleReceiptSubject", "Sale Receipt");
        /// <summary>
        /// Sales certificates have get, template and save settings but no mail texts.
        /// </summary>
        public static string SalesCertificateGetPath => Setting("SalesCertificateGetPath", FileBaseUrl + "Content/Files/SalesCertificate/{0}/{1}/");
        public static string SalesCertificateHtmlPath => Setting("SalesCertificateHtmlPath", "~/Templates/SalesCertificate.html");
        public static string SalesCertificateSavePath => Setting("SalesCertificateSavePath", "~/Content/Files/SalesCertificate/{0}/{1}/");
        /// <summary>
        /// Sales invoice settings include FM variants of the main and material templates, under
        /// keys ending in "FM".
        /// </summary>
        public static string SalesInvoiceAccessoryHtmlPath => Setting("SalesInvoiceAccessoryHtmlPath", "~/Templates/SalesInvoiceAccessory.html");
        public static string SalesInvoiceBody => Setting("SalesInvoiceBody", "Dear Sir/Madam,<br/><br/>Please find attached the Sales Invoice.<br/><br/>Regards,<br/>CDMS");
        public static string SalesInvoiceGetPath => Setting("SalesInvoiceGetPath", FileBaseUrl + "Content/Files/SalesInvoice/{0}/{1}/");
        public static string SalesInvoiceHSNSACHtmlPath => Setting("SalesInvoiceHSNSACHtmlPath", "~/Templates/SalesInvoiceHSNSAC.html");
        public static string SalesInvoiceHtmlPath => Setting("SalesInvoiceHtmlPath", "~/Templates/SalesInvoice.html");
        public static string SalesInvoiceHtmlPathFM => Setting("SalesInvoiceHtmlPathFM", "~/Templates/SalesInvoiceFM.html");
        public static string SalesInvoiceMaterialHtmlPath => Setting("SalesInvoiceMaterialHtmlPath", "~/Templates/SalesInvoiceMaterial.html");
        public static string SalesInvoiceMaterialHtmlPathFM => Setting("SalesInvoiceMaterialHtmlPathFM", "~/Templates/SalesInvoiceMaterialFM.html");
        public static string SalesInvoiceMiscHtmlPath => Setting("SalesInvoiceMiscHtmlPath", "~/Templates/SalesInvoiceMisc.html");
        public static string SalesInvoiceSavePath => Setting("SalesInvoiceSavePath", "~/Content/Files/SalesInvoice/{0}/{1}/");
        public static string SalesInvoiceSubject => Setting("SalesInvoiceSubject", "Sales Invoice");
        /// <summary>
        /// Attachment folders for sales orders, per company and dealer.
        /// </summary>
        public static string SalesOrderAttachementGetPath => Setting("SalesOrderAttachementGetPath", FileBaseUrl + "Content/Files/SalesOrderAttachement/{0}/{1}/");
        public static string SalesOrderAttachementSavePath => Setting("SalesOrderAttachementSavePath", "~/Content/Files/SalesOrderAttachement/{0}/{1}/");
        /// <summary>
        /// Quotations have get, template and save entries only.
        /// </summary>
        public static string SalesQuotationGetPath => Setting("SalesQuotationGetPath", FileBaseUrl + "Content/Files/SalesQuotation/{0}/{1}/");
        public static string SalesQuotationHtmlPath => Setting("SalesQuotationHtmlPath", "~/Templates/SalesQuotation.html");
        public static string SalesQuotationSavePath => Setting("SalesQuotationSavePath", "~/Content/Files/SalesQuotation/{0}/{1}/");
        /// <summary>
        /// Sales return invoices have a separate FM template key.
        /// </summary>
        public static string SalesReturnInvoiceBody => Setting("SalesReturnInvoiceBody", "Dear Sir/Madam,<br/><br/>Please find attached the Sales Return Invoice.<br/><br/>Regards,<br/>CDMS");
        public static string SalesReturnInvoiceGetPath => Setting("SalesReturnInvoiceGetPath", FileBaseUrl + "Content/Files/SalesReturnInvoice/{0}/{1}/");
        public static string SalesReturnInvoiceHtmlPath => Setting("SalesReturnInvoiceHtmlPath", "~/Templates/SalesReturnInvoice.html");
        public static string SalesReturnInvoiceHtmlPathFM => Setting("SalesReturnInvoiceHtmlPathFM", "~/Templates/SalesReturnInvoiceFM.html");
        public static string SalesReturnInvoiceSavePath => Setting("SalesReturnInvoiceSavePath", "~/Content/Files/SalesReturnInvoice/{0}/{1}/");
        public static string SalesReturnInvoiceSubject => Setting("SalesReturnInvoiceSubject", "Sales Return Invoice");
        public static string SapRejectionDetails => Setting("SapRejectionDetails", "~/Templates/SapRejectionDetails.html");
        /// <summary>
        /// Branch transfers have two main templates, the second keyed with "New", plus a line
        /// template.
        /// </summary>
        public static string SpareBranchTransferBody => Setting("SpareBranchTransferBody", "Dear Sir/Madam,<br/><br/>Please find attached the Spare Branch Transfer.<br/><br/>Regards,<br/>CDMS");
        public static string SpareBranchTransferGetPath => Setting("SpareBranchTransferGetPath", FileBaseUrl + "Content/Files/SpareBranchTransfer/{0}/{1}/");
        public static string SpareBranchTransferHtmlPath => Setting("SpareBranchTransferHtmlPath", "~/Templates/SpareBranchTransfer.html");
        public static string SpareBranchTransferHtmlPathNew => Setting("SpareBranchTransferHtmlPathNew", "~/Templates/SpareBranchTransferNew.html");
        public static string SpareBranchTransferLineHtmlPath => Setting("SpareBranchTransferLineHtmlPath", "~/Templates/SpareBranchTransferLine.html");
        public static string SpareBranchTransferSavePath => Setting("SpareBranchTransferSavePath", "~/Content/Files/SpareBranchTransfer/{0}/{1}/");
        public static string SpareBranchTransferSubject => Setting("SpareBranchTransferSubject", "Spare Branch Transfer");
        /// <summary>
        /// Dealer transfer invoices combine a main template with HSN, line and tax templates.
        /// </summary>
        public static string SpareDealerTransferInvoiceBody => Setting("SpareDealerTransferInvoiceBody", "Dear Sir/Madam,<br/><br/>Please find attached the Spare Dealer Transfer Invoice.<br/><br/>Regards,<br/>CDMS");
        public static string SpareDealerTransferInvoiceGetPath => Setting("SpareDealerTransferInvoiceGetPath", FileBaseUrl + "Content/Files/SpareDealerTransferInvoice/{0}/{1}/");
        public static string SpareDealerTransferInvoiceHSNHtmlPath => Setting("SpareDealerTransferInvoiceHSNHtmlPath", "~/Templates/SpareDealerTransferInvoiceHSN.html");
        public static string SpareDealerTransferInvoiceHtmlPath => Setting("SpareDealerTransferInvoiceHtmlPath", "~/Templates/SpareDealerTransferInvoice.html");
        public static string SpareDealerTransferInvoiceLineHtmlPath => Setting("SpareDealerTransferInvoiceLineHtmlPath", "~/Templates/SpareDealerTransferInvoiceLine.html");
        public static string SpareDealerTransferInvoiceSavePath => Setting("SpareDealerTransferInvoiceSavePath", "~/Content/Files/SpareDealerTransferInvoice/{0}/{1}/");
        public static string SpareDealerTransferInvoiceSubject => Setting("SpareDealerTransferInvoiceSubject", "Spare Dealer Transfer Invoice");
        public static string SpareDealerTransferInvoiceTaxHtmlPath => Setting("SpareDealerTransferInvoiceTaxHtmlPath", "~/Templates/SpareDealerTransferInvoiceTax.html");
        /// <summary>
        /// SpareInvoiceBody and SpareInvoiceDealerBody are separate texts for the two spare invoice
        /// kinds.
        /// </summary>
        public static string SpareInvoiceBody => Setting("SpareInvoiceBody", "Dear Sir/Madam,<br/><br/>Please find attached the Spare Invoice.<br/><br/>Regards,<br/>CDMS");
        public static string SpareInvoiceDealerBody => Setting("SpareInvoiceDealerBody", "Dear Sir/Madam,<br/><br/>Please find attached the Spare Invoice Dealer.<br/><br/>Regards,<br/>CDMS");
        public static string SpareInvoiceDealerGetPath => Setting("SpareInvoiceDealerGetPath", FileBaseUrl + "Content/Files/SpareInvoiceDealer/{0}/{1}/");
        public static string SpareInvoiceDealerHSNHtmlPath => Setting("SpareInvoiceDealerHSNHtmlPath", "~/Templates/SpareInvoiceDealerHSN.html");
        public static string SpareInvoiceDealerHtmlPath => Setting("SpareInvoiceDealerHtmlPath", "~/Templates/SpareInvoiceDealer.html");
        public static string SpareInvoiceDealerLineHtmlPath => Setting("SpareInvoiceDealerLineHtmlPath", "~/Templates/SpareInvoiceDealerLine.html");
        public static string SpareInvoiceDealerSavePath => Setting("SpareInvoiceDealerSavePath", "~/Content/Files/SpareInvoiceDealer/{0}/{1}/");
        public static string SpareInvoiceDealerSubject => Setting("SpareInvoiceDealerSubject", "Spare Invoice Dealer");
        public static string SpareInvoiceDealerTaxHtmlPath => Setting("SpareInvoiceDealerTaxHtmlPath", "~/Templates/SpareInvoiceDealerTax.html");
        /// <summary>
        /// The spare invoice templates mirror the dealer set: main, HSN/SAC, line and tax.
        /// </summary>
        public static string SpareInvoiceGetPath => Setting("SpareInvoiceGetPath", FileBaseUrl + "Content/Files/SpareInvoice/{0}/{1}/");
        public static string SpareInvoiceHsnSacHtmlPath => Setting("SpareInvoiceHsnSacHtmlPath", "~/Templates/SpareInvoiceHsnSac.html");
        public static string SpareInvoiceHtmlPath => Setting("SpareInvoiceHtmlPath", "~/Templates/SpareInvoice.html");
        public static string SpareInvoiceLineHtmlPath => Setting("SpareInvoiceLineHtmlPath", "~/Templates/SpareInvoiceLine.html");
        public static string SpareInvoiceSavePath => Setting("SpareInvoiceSavePath", "~/Content/Files/SpareInvoice/{0}/{1}/");
        public static string SpareInvoiceSubject => Setting("SpareInvoiceSubject", "Spare Invoice");
        public static string SpareInvoiceTaxHtmlPath => Setting("SpareInvoiceTaxHtmlPath", "~/Templates/SpareInvoiceTax.html");
        /// <summary>
        /// Spare orders use main and line templates plus the body and subject pair.
        /// </summary>
        public static string SpareOrderBody => Setting("SpareOrderBody", "Dear Sir/Madam,<br/><br/>Please find attached the Spare Order.<br/><br/>Regards,<br/>CDMS");
        public static string SpareOrderGetPath => Setting("SpareOrderGetPath", FileBaseUrl + "Content/Files/SpareOrder/{0}/{1}/");
        public static string SpareOrderHtmlPath => Setting("SpareOrderHtmlPath", "~/Templates/SpareOrder.html");
        public static string SpareOrderLineHtmlPath => Setting("SpareOrderLineHtmlPath", "~/Templates/SpareOrderLine.html");
        public static string SpareOrderSavePath => Setting("SpareOrderSavePath", "~/Content/Files/SpareOrder/{0}/{1}/");
        public static string SpareOrderSubject => Setting("SpareOrderSubject", "Spare Order");
        public static string SparePartTaxSlab => Setting("SparePartTaxSlab", "~/Templates/SparePartTaxSlab.html");
        /// <summary>
        /// There are two return invoice bodies, one for the dealer kind, each with its own subject.
        /// </summary>
        public static string SpareReturnInvoiceBody => Setting("SpareReturnInvoiceBody", "Dear Sir/Madam,<br/><br/>Please find attached the Spare Return Invoice.<br/><br/>Regards,<br/>CDMS");
        public static string SpareReturnInvoiceDealerBody => Setting("SpareReturnInvoiceDealerBody", "Dear Sir/Madam,<br/><br/>Please find attached the Spare Return Invoice Dealer.<br/><br/>Regards,<br/>CDMS");
        public static string SpareReturnInvoiceDealerSubject => Setting("SpareReturnInvoiceDealerSubject", "Spare Return Invoice Dealer");
        public static string SpareReturnInvoiceGetPath => Setting("SpareReturnInvoiceGetPath", FileBaseUrl + "Content/Files/SpareReturnInvoice/{0}/{1}/");
        public static string SpareReturnInvoiceHtmlPath => Setting("SpareReturnInvoiceHtmlPath", "~/Templates/SpareReturnInvoice.html");
        public static string SpareReturnInvoiceLineHtmlPath => Setting("SpareReturnInvoiceLineHtmlPath", "~/Templates/SpareReturnInvoiceLine.html");
        public static string SpareReturnInvoiceSavePath => Setting("SpareReturnInvoiceSavePath", "~/Content/Files/SpareReturnInvoice/{0}/{1}/");
        public static string SpareReturnInvoiceSubject => Setting("SpareReturnInvoiceSubject", "Spare Return Invoice");
        /// <summary>
        /// Tractor PDI has main and item templates plus mail texts and folders.
        /// </summary>
        public static string TractorPDIBody => Setting("TractorPDIBody", "Dear Sir/Madam,<br/><br/>Please find attached the Tractor PDI.<br/><br/>Regards,<br/>CDMS");
        public static string TractorPDIGetPath => Setting("TractorPDIGetPath", FileBaseUrl + "Content/Files/TractorPDI/{0}/{1}/");
        public static string TractorPDIHtmlPath => Setting("TractorPDIHtmlPath", "~/Templates/TractorPDI.html");
        public static string TractorPDIItemHtmlPath => Setting("TractorPDIItemHtmlPath", "~/Templates/TractorPDIItem.html");
        public static string TractorPDISavePath => Setting("TractorPDISavePath", "~/Content/Files/TractorPDI/{0}/{1}/");
        public static string TractorPDISubject => Setting("TractorPDISubject", "Tractor PDI");
        /// <summary>
        /// Receiving from a customer, a dealer and a supplier uses three parallel sets of six
        /// settings with the same shape.
        /// </summary>
        public static string TractorReceiveCustomerBody => Setting("TractorReceiveCustomerBody", "Dear Sir/Madam,<br/><br/>Please find attached the Tractor Receive Customer.<br/><br/>Regards,<br/>CDMS");
        public static string TractorReceiveCustomerGetPath => Setting("TractorReceiveCustomerGetPath", FileBaseUrl + "Content/Files/TractorReceiveCustomer/{0}/{1}/");
        public static string TractorReceiveCustomerHtmlPath => Setting("TractorReceiveCustomerHtmlPath", "~/Templates/TractorReceiveCustomer.html");
        public static string TractorReceiveCustomerLineHtmlPath => Setting("TractorReceiveCustomerLineHtmlPath", "~/Templates/TractorReceiveCustomerLine.html");
        public static string TractorReceiveCustomerSavePath => Setting("TractorReceiveCustomerSavePath", "~/Content/Files/TractorReceiveCustomer/{0}/{1}/");
        public static string TractorReceiveCustomerSubject => Setting("TractorReceiveCustomerSubject", "Tractor Receive Customer");
        public static string TractorReceiveDealerBody => Setting("TractorReceiveDealerBody", "Dear Sir/Madam,<br/><br/>Please find attached the Tractor Receive Dealer.<br/><br/>Regards,<br/>CDMS");
        public static string TractorReceiveDealerGetPath => Setting("TractorReceiveDealerGetPath", FileBaseUrl + "Content/Files/TractorReceiveDealer/{0}/{1}/");
        public static string TractorReceiveDealerHtmlPath => Setting("TractorReceiveDealerHtmlPath", "~/Templates/TractorReceiveDealer.html");
        public static string TractorReceiveDealerLineHtmlPath => Setting("TractorReceiveDealerLineHtmlPath", "~/Templates/TractorReceiveDealerLine.html");
        public static string TractorReceiveDealerSavePath => Setting("TractorReceiveDealerSavePath", "~/Content/Files/TractorReceiveDealer/{0}/{1}/");
        public static string TractorReceiveDealerSubject => Setting("TractorReceiveDealerSubject", "Tractor Receive Dealer");
        public static string TractorReceiveSupplierBody => Setting("TractorReceiveSupplierBody", "Dear Sir/Madam,<br/><br/>Please find attached the Tractor Receive Supplier.<br/><br/>Regards,<br/>CDMS");
        public static string TractorReceiveSupplierGetPath => Setting("TractorReceiveSupplierGetPath", FileBaseUrl + "Content/Files/TractorReceiveSupplier/{0}/{1}/");
        public static string TractorReceiveSupplierHtmlPath => Setting("TractorReceiveSupplierHtmlPath", "~/Templates/TractorReceiveSupplier.html");
        public static string TractorReceiveSupplierLineHtmlPath => Setting("TractorReceiveSupplierLineHtmlPath", "~/Templates/TractorReceiveSupplierLine.html");
        public static string TractorReceiveSupplierSavePath => Setting("TractorReceiveSupplierSavePath", "~/Content/Files/TractorReceiveSupplier/{0}/{1}/");
        public static string TractorReceiveSupplierSubject => Setting("TractorReceiveSupplierSubject", "Tractor Receive Supplier");
        /// <summary>
        /// Tractor transfers and their invoices each have FM template variants.
        /// </summary>
        public static string TractorTransferBody => Setting("TractorTransferBody", "Dear Sir/Madam,<br/><br/>Please find attached the Tractor Transfer.<br/><br/>Regards,<br/>CDMS");
        public static string TractorTransferGetPath => Setting("TractorTransferGetPath", FileBaseUrl + "Content/Files/TractorTransfer/{0}/{1}/");
        public static string TractorTransferHtmlPath => Setting("TractorTransferHtmlPath", "~/Templates/TractorTransfer.html");
        public static string TractorTransferHtmlPathFM => Setting("TractorTransferHtmlPathFM", "~/Templates/TractorTransferFM.html");
        public static string TractorTransferInvoiceBody => Setting("TractorTransferInvoiceBody", "Dear Sir/Madam,<br/><br/>Please find attached the Tractor Transfer Invoice.<br/><br/>Regards,<br/>CDMS");
        public static string TractorTransferInvoiceGetPath => Setting("TractorTransferInvoiceGetPath", FileBaseUrl + "Content/Files/TractorTransferInvoice/{0}/{1}/");
        public static string TractorTransferInvoiceHtmlPath => Setting("TractorTransferInvoiceHtmlPath", "~/Templates/TractorTransferInvoice.html");
        public static string TractorTransferInvoiceLineHtmlPath => Setting("TractorTransferInvoiceLineHtmlPath", "~/Templates/TractorTransferInvoiceLine.html");
        public static string TractorTransferInvoiceLineHtmlPathFM => Setting("TractorTransferInvoiceLineHtmlPathFM", "~/Templates/TractorTransferInvoiceLineFM.html");
        public static string TractorTransferInvoiceSavePath => Setting("TractorTransferInvoiceSavePath", "~/Content/Files/TractorTransferInvoice/{0}/{1}/");
        public static string TractorTransferInvoiceSubject => Setting("TractorTransferInvoiceSubject", "Tractor Transfer Invoice");
        public static string TractorTransferLineHtmlPath => Setting("TractorTransferLineHtmlPath", "~/Templates/TractorTransferLine.html");
        public static string TractorTransferOEItemHtmlPath => Setting("TractorTransferOEItemHtmlPath", "~/Templates/TractorTransferOEItem.html");
        public static string TractorTransferSavePath => Setting("TractorTransferSavePath", "~/Content/Files/TractorTransfer/{0}/{1}/");
        public static string TractorTransferSubject => Setting("TractorTransferSubject", "Tractor Transfer");
        /// <summary>
        /// Vehicle demo PDFs have get, template and save settings.
        /// </summary>
        public static string VehicleDemoPDFGetPath => Setting("VehicleDemoPDFGetPath", FileBaseUrl + "Content/Files/VehicleDemoPDF/{0}/{1}/");
        public static string VehicleDemoPDFHtmlPath => Setting("VehicleDemoPDFHtmlPath", "~/Templates/VehicleDemoPDF.html");
        public static string VehicleDemoPDFSavePath => Setting("VehicleDemoPDFSavePath", "~/Content/Files/VehicleDemoPDF/{0}/{1}/");
        /// <summary>
        /// Warranty claim templates cover the main document, the labour and part lines, the MM and
        /// MME variants and the SapRej variant.
        /// </summary>
        public static string WarrantyClaimBody => Setting("WarrantyClaimBody", "Dear Sir/Madam,<br/><br/>Please find attached the Warranty Claim.<br/><br/>Regards,<br/>CDMS");
        public static string WarrantyClaimGetPath => Setting("WarrantyClaimGetPath", FileBaseUrl + "Content/Files/WarrantyClaim/{0}/{1}/");
        public static string WarrantyClaimHtmlPath => Setting("WarrantyClaimHtmlPath", "~/Templates/WarrantyClaim.html");
        public static string WarrantyClaimLabourHtmlPath => Setting("WarrantyClaimLabourHtmlPath", "~/Templates/WarrantyClaimLabour.html");
        public static string WarrantyClaimMM => Setting("WarrantyClaimMM", "~/Templates/WarrantyClaimMM.html");
        public static string WarrantyClaimMME => Setting("WarrantyClaimMME", "~/Templates/WarrantyClaimMME.html");
        public static string WarrantyClaimPartHtmlPath => Setting("WarrantyClaimPartHtmlPath", "~/Templates/WarrantyClaimPart.html");
        public static string WarrantyClaimSapRejHtmlPath => Setting("WarrantyClaimSapRejHtmlPath", "~/Templates/WarrantyClaimSapRej.html");
        public static string WarrantyClaimSavePath => Setting("WarrantyClaimSavePath", "~/Content/Files/WarrantyClaim/{0}/{1}/");
        public static string WarrantyClaimSubject => Setting("WarrantyClaimSubject", "Warranty Claim");
        /// <summary>
        /// Warranty tax invoices have two main templates, the second keyed with "E", alongside
        /// labour and part line templates.
        /// </summary>
        public static string WarrantyTaxInvoiceBody => Setting("WarrantyTaxInvoiceBody", "Dear Sir/Madam,<br/><br/>Please find attached the Warranty Tax Invoice.<br/><br/>Regards,<br/>CDMS");
        public static string WarrantyTaxInvoiceGetPath => Setting("WarrantyTaxInvoiceGetPath", FileBaseUrl + "Content/Files/WarrantyTaxInvoice/{0}/{1}/");
        public static string WarrantyTaxInvoiceHtmlPath => Setting("WarrantyTaxInvoiceHtmlPath", "~/Templates/WarrantyTaxInvoice.html");
        public static string WarrantyTaxInvoiceHtmlPathE => Setting("WarrantyTaxInvoiceHtmlPathE", "~/Templates/WarrantyTaxInvoiceE.html");
        public static string WarrantyTaxInvoiceLabourHtmlPath => Setting("WarrantyTaxInvoiceLabourHtmlPath", "~/Templates/WarrantyTaxInvoiceLabour.html");
        public static string WarrantyTaxInvoicePartHtmlPath => Setting("WarrantyTaxInvoicePartHtmlPath", "~/Templates/WarrantyTaxInvoicePart.html");
        public static string WarrantyTaxInvoiceSavePath => Setting("WarrantyTaxInvoiceSavePath", "~/Content/Files/WarrantyTaxInvoice/{0}/{1}/");
        /// <summary>
        /// The last mailed-document set; as elsewhere, the subject defaults to the document's
        /// title.
        /// </summary>
        public static string WarrantyTaxInvoiceSubject => Setting("WarrantyTaxInvoiceSubject", "Warranty Tax Invoice");
    }
}
