/*
 * Wraps one page of CustomerProfileFeedbackSAP rows with its start and end indexes and the total
 * row count.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.BigQueryData
{
    public class CustomerProfileFeedbackBulkModel
    {
        public IList<CustomerProfileFeedbackSAP> data { get; set; }
        public int end_index { get; set; }
        public int start_index { get; set; }
        public int total_rows { get; set; }
    }
}
