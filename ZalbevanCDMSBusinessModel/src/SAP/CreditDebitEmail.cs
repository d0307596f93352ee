/*
 * Carries a per-dealer mail envelope for credit and debit notices: recipient, sender credentials,
 * body and two subject lines.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public  class CreditDebitEmail
    {
        public string DealerCode { get; set; }

        public string DealerEmail { get; set; }

        public string Name { get; set; }

        public string Body { get; set; }

        public string Subject { get; set; }

        /// <summary>
        /// A subject separate from Subject, so debit mails can be worded apart from credit ones.
        /// </summary>
        public string SubjectDebit { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }

        public string EmailFrom { get; set; }
        /// <summary>
        /// Each CC address is a single string, and nothing here splits it into several recipients.
        /// </summary>
        public string CCMEmail { get; set; }
        public string SCCMEmail { get; set; }
    }

   

}
