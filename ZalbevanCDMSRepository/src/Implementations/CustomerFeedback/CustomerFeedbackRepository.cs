/*
 * Handles dealer-side customer profile feedback through stored procedures called with
 * Db.GetDataSet. UpdateFeedback stores a feedback status and dealer remarks for one profile
 * summary id and returns the procedure's status row. GetAll returns one page of feedback records
 * filtered by date range, dealer, status and filter text. It also returns the total record count
 * across all pages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.BusinessModel.CustomerFeedback;
using Zalbevan.CDMS.Repository.Contracts.CustomerFeedback;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.CustomerFeedback
{
    public class CustomerFeedbackRepository : ICustomerFeedbackRepository
    {
        public CCResponseResult UpdateFeedback(CustomerProfileFeedback customerProfileFeedback)
        {
            CCResponseResult result = new CCResponseResult();
            // @is_dealer_feedback is always sent as true from this method. The profile summary id
            // picks the record to update.
            DbParam[] parameters = { new DbParam("@id", customerProfileFeedback.Customer_profile_summary_id, SqlDbType.Int),
                                        new DbParam("@is_dealer_feedback", true, SqlDbType.Bit),
                                        new DbParam("@feedback", customerProfileFeedback.feedback_status, SqlDbType.NVarChar),
                                        new DbParam("@remarks", customerProfileFeedback.DealerRemarks, SqlDbType.NVarChar)
                                };

            var dataSet = Db.GetDataSet("usp_update_customer_profile_feedback", parameters);
            // With no rows, the CCResponseResult built at the start is returned unchanged.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Only the first row is used. Field<int> throws if retval is NULL, while a NULL
                // ErrorMessage simply stays null.
                result = (from row in dataSet.Tables[0].AsEnumerable()
                          select new CCResponseResult
                          {
                              retval = row.Field<int>("retval"),
                              ErrorMessage = row.Field<string>("ErrorMessage")
                          }).FirstOrDefault();
            }
            return result;
        }

        public CustomerFeedbackGridModel GetAll(GetAllRequest getAllRequest)
        {
            CustomerFeedbackGridModel customerFeedbackGridModel = new CustomerFeedbackGridModel();
            List<CustomerProfileFeedback> customerProfileFeedback = new List<CustomerProfileFeedback>();
            // Page and NoOfRecords go to the procedure as page index and page size, so the
            // database selects the page. @is_dealer is always true here.
            DbParam[] parameters = { new DbParam("@from_date", getAllRequest.FromDate, SqlDbType.DateTime),
                                     new DbParam("@to_date", getAllRequest.ToDate, SqlDbType.DateTime),
                                     new DbParam("@dealer_code", getAllRequest.DealerId, SqlDbType.Int),
                                     new DbParam("@feedback_status", getAllRequest.Status, SqlDbType.VarChar),
                                     new DbParam("@filter", getAllRequest.Filter, SqlDbType.VarChar),
                                     new DbParam("@page_index", getAllRequest.Page, SqlDbType.Int),
                                     new DbParam("@page_size", getAllRequest.NoOfRecords, SqlDbType.Int),
                                     new DbParam("@is_dealer", true, SqlDbType.Bit)
                                };
            var dataSet = Db.GetDataSet("usp_get_all_customer_profile_feedback", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Convert.ToInt32 and Convert.ToDateTime throw on DBNull, so the summary id,
                // customer id, TM employee number and latest buy date must be non-null. The string
                // columns map NULL to an empty string.
                foreach (DataRow item in dataSet.Tables[0].Rows)
                {
                    CustomerProfileFeedback customer = new CustomerProfileFeedback();
                    customer.Customer_profile_summary_id = Convert.ToInt32(item["Customer_profile_summary_id"]);
                    customer.exe_tenure = Convert.ToString(item["exe_tenure"]);
                    customer.mst_customer_id = Convert.ToInt32(item["mst_customer_id"]);
                    customer.customer_name = Convert.ToString(item["customer_name"]);
                    customer.Phone_number = Convert.ToString(item["Phone_number"]);
                    // Column and property names differ here: zone feeds Zone_name, and
                    // dealer_remarks, cc_remarks and cc_feedback_status feed the remarks and
                    // call-centre fields below.
                    customer.Zone_name = Convert.ToString(item["zone"]);
                    customer.district = Convert.ToString(item["district"]);
                    customer.tehsil = Convert.ToString(item["tehsil"]);
                    customer.village = Convert.ToString(item["village"]);
                    customer.state_name = Convert.ToString(item["state_name"]);
                    customer.TM_Name = Convert.ToString(item["TM_name"]);
                    customer.TM_Empno = Convert.ToInt32(item["TM_employee_no"]);
                    customer.TM_Email = Convert.ToString(item["TM_email"]);
                    customer.Dealer_AO = Convert.ToString(item["Dealer_AO"]);
                    customer.dealer_location = Convert.ToString(item["dealer_location"]);
                    customer.dealer_code = Convert.ToString(item["dealer_code"]);
                    customer.latest_buy_date = Convert.ToDateTime(item["latest_buy_date"]);
                    customer.feedback_status = Convert.ToString(item["feedback_status"]);
                    customer.DealerRemarks = Convert.ToString(item["dealer_remarks"]);
                    customer.CallCenterRemarks = Convert.ToString(item["cc_remarks"]);
                    customer.CallCenterFeedback = Convert.ToString(item["cc_feedback_status"]);
                    customerProfileFeedback.Add(customer);
                }
                customerFeedbackGridModel.CustomerProfileFeedbacks = customerProfileFeedback;
                // Table 1 holds the total across all pages. It is read only when the current page
                // has rows, so an empty page leaves TotalRecords at its default.
                customerFeedbackGridModel.TotalRecords = Db.ToInteger(dataSet.Tables[1].Rows[0]["TotalRecords"]);
            }

            return customerFeedbackGridModel;
        }


        public CustomerProfileFeedback GetCustomerProfileFeedback(int id)
        {
            CustomerProfileFeedback result = new CustomerProfileFeedback();
            DbParam[] parameters = { };
            var dataSet = Db.GetDataSet("usp_Report_ComplaintsActionTaken_Detail", parameters);
            if ((dataSet != null) && (dataSet.Tables.Count > 0) && (dataSet.Tables[0].Rows.Count > 0))
                foreach (DataRow item in dataSet.Tables[0].Rows)
                {
                }
            return result;
        }
    }
}
