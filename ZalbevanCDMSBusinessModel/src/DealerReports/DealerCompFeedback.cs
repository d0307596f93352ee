/*
 * Plain data holders for dealer complaint feedback. One outer object carries three lists:
 * action-taken summary rows, and two lists of id–name pairs for complaint groups and complaints.
 * None of these types has any behavior beyond storing properties.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.DealerReports
{
    public class DealerCompFeedback
    {
        public DealerCompFeedback()
        {
            new List<ComplaintsActionTakenSummary>();
            new List<CompalitGroup>();
            new List<CompalitMaster>();
        }
        public List<ComplaintsActionTakenSummary> ComplaintsActionList { get; set; }

        public List<CompalitGroup> CompalitGroupList { get; set; }
        public List<CompalitMaster> CompalitMasterList { get; set; }

        /// <summary>
        /// One row per complaint action. The ids are nullable, so a row can exist without a group
        /// or complaint id, while frequency is a plain int that reads 0 when unset.
        /// </summary>
        public class ComplaintsActionTakenSummary
        {
            public Nullable<int> id { get; set; }
            public Nullable<int> complaint_group_id { get; set; }
            public string complaint_group { get; set; }
            public Nullable<int> complaint_id { get; set; }
            public string complaint { get; set; }
            public string c_time { get; set; }
            public string action_taken { get; set; }
            public string chassis_from { get; set; }
            public string chassis_to { get; set; }
            public string remarks { get; set; }
            public int frequency { get; set; }
            public string action_taken_date { get; set; }
            public string feedBack { get; set; }
            public string feddbackButton { get; set; }

        }
        /// <summary>
        /// Same Id and Name shape as CompalitMaster below, but the two stay separate types, so a
        /// value of one cannot be assigned to the other.
        /// </summary>
        public class CompalitGroup
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }
        public class CompalitMaster
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }
    }
}
