using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Agriculture
{
    /// <summary>
    /// Agriculture Model Use For Agriculture Model
    /// </summary>
    public class AgricultureModel
    {
        /// <summary>
        /// Data List Use For Getting to Database list
        /// </summary>
        public IList<M_Agriculture> AgricultureList { get; set; }

        /// <summary>
        /// Total Records Use For Getting Total Record List
        /// </summary>
        public int TotalRecords { get; set; }

        /// <summary>
        /// NoOfRecords Use For Getting Pagging Total Record List
        /// </summary>
        public int NoOfRecords { get; set; }

        /// <summary>
        /// Counts of active and deactivated records, shown alongside the paging totals.
        /// </summary>
        public int ActiveRecords { get; set; }
        public int DeactivateRecords { get; set; }
    }
}
