/*
 * Pairs a row number, starting at 0, with a message string.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class ErrorLogs
    {
        public int RowNo { get; set; }
        public string Message { get; set; } = default!;
    }
}
