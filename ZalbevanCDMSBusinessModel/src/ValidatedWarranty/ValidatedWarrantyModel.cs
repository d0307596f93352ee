/*
 * Shapes the outcome of an uploaded sheet as parsed rows plus per-row issues, together with a
 * return code and a message. A date-range and search filter for listing results is also defined
 * here.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.ValidatedWarranty
{
    public class VWExcelUploadResponse
    {
        /// <summary>
        /// Both lists start empty, so a caller can add rows and issues without a null check.
        /// </summary>
        public List<M_ValidatedWarranty> ExcelUploadList { get; set; } = new List<M_ValidatedWarranty>();
        public List<ErrorLogs> IssueLog { get; set; } = new List<ErrorLogs>();
        public int ReturnValue { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class ErrorLogs
    {
        public int RowNo { get; set; }
        public string Message { get; set; }
    }

    public class VWRequestResult
    {
        /// <summary>
        /// The filters default to empty strings, so an unset filter never reads as null.
        /// </summary>
        public string from_date { get; set; } = "";
        public string to_date { get; set; } = "";
        public string search { get; set; } = "";
    }

}
