/*
 * Records dealer feedback on complaint actions and lists complaint actions, complaint groups and
 * the complaints in a group. Every method calls one stored procedure through Db.GetDataSet and
 * maps the first result table with LINQ to DataSet. GetDealerFeedback also builds display text for
 * each action. It shows the stored feedback as words, or HTML button markup when no feedback is
 * stored yet.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.BusinessModel.DealerReports;
using static Zalbevan.CDMS.BusinessModel.DealerReports.DealerCompFeedback;
using Zalbevan.CDMS.Repository.Contracts.DealerFeedback;
using System.Collections.Generic;
using Zalbevan.CDMS.Common;
using System.Data;
using System.Linq;
namespace Zalbevan.CDMS.Repository.Implementations.DealerFeedback
{
    public class DealerFeedbackRepository : IDealerFeedbackRepository
    {
        /// <summary>
        /// Stores feedback for one action-taken record by id and returns the first status row. With
        /// no rows, the default CCResponseResult comes back, and a NULL retval makes
        /// Field&lt;int&gt; throw.
        /// </summary>
        public CCResponseResult SaveDealerFeedback(int id, string feedback)
        {
            CCResponseResult result = new CCResponseResult();
            DbParam[] parameters = { new DbParam("@id", id, SqlDbType.Int),
                                     new DbParam("@feedback", feedback, SqlDbType.NVarChar)
                                };
            var dataSet = Db.GetDataSet("usp_update_action_taken_feedback", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                result = (from row in dataSet.Tables[0].AsEnumerable()
                          select new CCResponseResult
                          {
                              retval = row.Field<int>("retval"),
                              ErrorMessage = row.Field<string>("ErrorMessage")
                          }).FirstOrDefault();
            }
            return result;
        }
        public List<ComplaintsActionTakenSummary> GetDealerFeedback(int compGroupid, int complaint_id, int pageIndex, int pageSize, int recordsCount, string sdate, string tdate, int dealerId, int companyId)
        {
            DealerCompFeedback dealerFeedback = new DealerCompFeedback();
            dealerFeedback.ComplaintsActionList = new List<ComplaintsActionTakenSummary>();
            // Group and complaint ids above zero are sent as text, so 5 becomes "5", while 0 or a
            // negative id is sent as an empty string. companyId is also sent as VarChar.
            DbParam[] parameters = { new DbParam("@complaint_group_id", compGroupid > 0 ?compGroupid.ToString() : "", SqlDbType.VarChar),
                                      new DbParam("@complaint_id", complaint_id > 0 ? complaint_id.ToString() : "", SqlDbType.VarChar),
                                      new DbParam("@dealer_id",dealerId,SqlDbType.Int),
                                      new DbParam("@start_date", sdate, SqlDbType.VarChar),
                                      new DbParam("@end_date",tdate ,SqlDbType.VarChar),
                                      new DbParam("@companyId",companyId,SqlDbType.VarChar)
                                };
            // The start and end dates are passed on as the given strings, with no parsing here.
            var dataSet = Db.GetDataSet("usp_Report_ComplaintsActionTaken_Detail", parameters);
            if ((dataSet != null) && (dataSet.Tables.Count > 0) && (dataSet.Tables[0].Rows.Count > 0))
            {
                // Field<int> throws on NULL, so complaint_group_id, complaint_id, frequency and id
                // must be filled in every row. The string columns may be NULL.
                dealerFeedback.ComplaintsActionList = (from row in dataSet.Tables[0].AsEnumerable()
                                                       select new ComplaintsActionTakenSummary
                                                       {
                                                           complaint_group_id = row.Field<int>("complaint_group_id"),
                                                           complaint_id = row.Field<int>("complaint_id"),
                                                           complaint_group = row.Field<string>("complaint_group"),
                                                           complaint = row.Field<string>("complaint"),
                                                           frequency = row.Field<int>("frequency"),
                                                           c_time = row.Field<string>("c_time"),
                                                           action_taken = row.Field<string>("action_taken"),
                                                           action_taken_date = row.Field<string>("action_taken_date"),
                                                           chassis_to = row.Field<string>("chassis_to"),
                                                           remarks = row.Field<string>("remarks"),
                                                           id = row.Field<int>("id"),
                                                           feedBack = row.Field<string>("feedBack")!=null? row.Field<string>("feedBack") == "N" ? "Not Satisfied" : "Satisfied":"",
                                                           feddbackButton = row.Field<string>("feedBack") != null ? row.Field<string>("feedBack") == "N" ? "Not Satisfied" : "Satisfied" : "<input type = 'button'  onClick={index}  class='green-btn' value='Feedback' /> ",

                                                       }).ToList();

            }
            // With no rows, this returns the empty list created at the start of the method rather
            // than null.
            return dealerFeedback.ComplaintsActionList;
        }
        /// <summary>
        /// Get Complaits Grouping 
        /// </summary>
        /// <returns></returns>
        public List<CompalitGroup> GetComplaitGroup()
        {
            DealerCompFeedback dealerFeedback = new DealerCompFeedback();
            // No parameters are sent; the parameter array itself is passed as null.
            DbParam[] parameters = null;
            var dataSet = Db.GetDataSet("usp_get_complaintgroup", parameters);

            if ((dataSet != null) && (dataSet.Tables.Count > 0) && (dataSet.Tables[0].Rows.Count > 0))
            {
                dealerFeedback.CompalitGroupList = (from row in dataSet.Tables[0].AsEnumerable()
                                                    select new CompalitGroup
                                                    {
                                                        Id = row.Field<int>("Id"),
                                                        Name = row.Field<string>("Name"),
                                                    }).ToList();
            }
            // When no rows come back, this returns whatever CompalitGroupList the new model starts
            // with.
            return dealerFeedback.CompalitGroupList;
        }

        /// <summary>
        /// Get Complaits record as per Complaitns Groups 
        /// </summary>
        /// <returns></returns>
        public List<CompalitMaster> Getcomplaintsmaster(int ComplaintGroupId)
        {
            DealerCompFeedback dealerFeedback = new DealerCompFeedback();
           
            // The group id is an int but goes to the procedure as VarChar.
            DbParam[] parameters = { new DbParam("@complaint_group_id",ComplaintGroupId,SqlDbType.VarChar) };
            var dataSet = Db.GetDataSet("usp_get_complaintsmaster", parameters);
            if ((dataSet != null) && (dataSet.Tables.Count > 0) && (dataSet.Tables[0].Rows.Count > 0))
            {
                dealerFeedback.CompalitMasterList = (from row in dataSet.Tables[0].AsEnumerable()
                                                     select new CompalitMaster
                                                     {
                                                         // Complaint_id and Complaint_Name are renamed to Id
                                                         // and Name. A NULL Complaint_id makes Field<int>
                                                         // throw.
                                                         Id = row.Field<int>("Complaint_id"),
                                                         Name = row.Field<string>("Complaint_Name"),
                                                     }).ToList();
            }
            // As with the groups, an empty result returns the model's initial CompalitMasterList
            // untouched.
            return dealerFeedback.CompalitMasterList;
        }
    }
}
