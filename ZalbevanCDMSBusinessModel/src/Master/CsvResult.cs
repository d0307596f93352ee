/*
 * Carries one row outcome: error type, row number, manager name, error message and an integer
 * return value.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class CsvResult
    {
        public string ErrorType { get; set; }
        public int RowNum { get; set; }
        public string ManagerName { get; set; }
        public string ErrorMessage { get; set; }
        public int RetVal { get; set; }
    }
}
