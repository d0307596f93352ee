/*
 * Holds job card query options: the look-back month count defaults to 1 and the offset to 0, while
 * Limit is capped, so assigning 50000 stores 20000.
 */
namespace Zalbevan.CDMS.BusinessModel.BigQueryData
{
    public class JobcardRequest
    {
        private int limit;
        public int PreviousMonth { get; set; } = 1;
        public int Limit
        {
            get => limit; set
            {
                limit = value > 20000 ? 20000 : value;
            }
        }
        public int Offset { get; set; } = 0;
    }
}
