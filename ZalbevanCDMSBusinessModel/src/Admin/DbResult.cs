/*
 * Result shape for a database call: a row number, error text and type, a status id and a message,
 * with the ints starting at 0.
 */
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class DbResult
    {
        public int RowNum { get; set; }
        public string ErrorMessage { get; set; } = default!;
        public string ErrorType { get; set; } = default!;
        public int StatusId { get; set; } = default!;
        public string Message { get; set; } = default!;
    }
}
