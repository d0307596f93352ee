namespace Zalbevan.CDMS.Common
{
    /// <summary>
    /// Response codes. Success, Fail and Error go into Response.Type (see Common.FailResponseFormat);
    /// the negative ones are the result codes procedures and repositories hand back.
    /// </summary>
    public enum ResponseCode
    {
        Success = 200,
        Fail = 400,
        Error = 500,
        ErrorOccured = -1,
        InvalidUser = -2,
        InvalidOutput = -3,
        SearchRequired = -4,
        InvalidCriteria = -5
    }

    /// <summary>Result codes handed back through ref parameters: positive is success.</summary>
    public enum ReturnCode
    {
        ExceptionOccured = -1,
        InvalidUser = -2,
        NoRecordFound = -3
    }

    public static class ResponseMessage
    {
        public const string ErrorOccured = "Error occurred, please try again";
        public const string InvalidInput = "Invalid input";
        public const string InvalidUser = "Invalid user";
        public const string NoData = "No data found";
        public const string Unauthorized = "Unauthorized";
        public const string InvalidSparePart = "Invalid spare part";
        public const string InvalidChasisNo = "Invalid chassis number";
        public const string InvalidCustomer = "Invalid customer";
        public const string EInvoiceMessage = "E-invoice could not be generated";
    }
}
