/*
 * One progress value: column name, decimal Value and target type text.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class TargetProgress
    {
        public string ColumnName { get; set; }
        public decimal Value { get; set; }
        public string TargetType { get; set; }

    }
}
