namespace Zalbevan.CDMS.Common
{
    /// <summary>A push notification: its type (which tells the app how to read Details) and details.</summary>
    public class PushMessage
    {
        public int Type { get; set; }
        public object Details { get; set; }
    }

    /// <summary>A push notification about a spare order, for the management app.</summary>
    public class SparePushMessage : PushMessage
    {
        public string DealerCode { get; set; }
        public string OrderNo { get; set; }
        public string OrderDate { get; set; }
        public string OrderValue { get; set; }
        public int ItemCount { get; set; }
        public int NotificationType { get; set; }
    }

    /// <summary>
    /// The SMS gateway configuration. SMS_Gateway_API is the gateway URL; SMS_Contact_No, SMS_Text
    /// and SMS_Template_Id are the tokens in it that are replaced by the numbers, text and template.
    /// </summary>
    public class SMSEntity
    {
        public int SMS_Gateway_ID { get; set; }
        public string SMS_Gateway_Provider_Name { get; set; }
        public string SMS_Gateway_API { get; set; }
        public string SMS_Contact_No { get; set; }
        public string SMS_Text { get; set; }
        public string SMS_Template_Id { get; set; }
        public bool Is_Active { get; set; }
        public string Module { get; set; }
    }

    /// <summary>One SMS template: its DLT template id, name and text.</summary>
    public class SMS_Text_Entity
    {
        public string SMS_Template_Id { get; set; }
        public string SMS_Template_Name { get; set; }
        public string SMS_Text { get; set; }
    }

    /// <summary>The outcome of Common.SendEmailWithPdfBytesSync.</summary>
    public class EmailSendResult
    {
        public bool Success { get; set; }
        public int StatusCode { get; set; }
        public string Message { get; set; }
    }
}
