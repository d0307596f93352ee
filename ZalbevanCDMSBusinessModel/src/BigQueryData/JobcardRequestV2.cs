/*
 * Describes a job card query for one calendar month: Year and Month produce FromDate, the first
 * day of that month, and ToDate, the first day of the next month. Paging uses Offset and a Limit
 * capped at 20000.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.BigQueryData
{
    public class JobcardRequestV2
    {
        private int limit;
        public int Limit
        {
            get => limit; set
            {
                // Only values above the cap are reduced, so 30000 becomes 20000 while negative
                // values pass through unchanged.
                limit = value > 20000 ? 20000 : value;
            }
        }
        public int Offset { get; set; }
        public DateTime FromDate
        {
            get
            {
                // Reading either date rewrites an out-of-range Month to 1 and an out-of-range Year
                // to 1900, so the getter changes state; for example, Month 13 in 2024 yields 1
                // January 2024.
                if (Month > 12 || Month < 1)
                {
                    Month = 1;
                }

                if (Year > 2500 || Year < 1900)
                {
                    Year = 1900;
                }

                return new DateTime(Year, Month, 1);
            }
        }

        public DateTime ToDate
        {
            get
            {
                if (Month > 12 || Month < 1)
                {
                    Month = 1;
                }

                if (Year > 2500 || Year < 1900)
                {
                    Year = 1900;
                }

                // AddMonths handles the year rollover, so December 2024 gives 1 January 2025.
                return new DateTime(Year, Month, 1).AddMonths(1);
            }
        }
        public int Year { get; set; } = 1900;
        public int Month { get; set; } = 1;
    }
}
