/*
 * Looks up one machinery unit and its customer by chassis number through a stored procedure and
 * maps the result into a response model. The first row of the first result table carries a status
 * code, the dealer and billing details, and every header field. Later tables carry service
 * history, parts, complaints, observations, appointments and a payable amount, each row tagged
 * with a jobcard id. The caller gets the status and three header values through ref parameters,
 * and the model inside a list of at most one element.
 */
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;
using Zalbevan.CDMS.BusinessModel.Service;
using log4net;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// Returns null if anything throws, an empty list when the procedure returns no row or a
        /// status of zero or less, and otherwise a list with one model. The ref values are written
        /// only when a row comes back; with no row they keep whatever the caller passed in, so
        /// callers should check output rather than assume the values were reset.
        /// </summary>
        public List<M_GetTractorCustomerDetailsResponse> GetMachineryCustomerDetailsNew(M_GetTractorCustomerDetails request, ref int output, ref string DealerCode, ref string BillingDate, ref string JobcardNo)
        {
            try
            {
                List<M_GetTractorCustomerDetailsResponse> objModelList = new List<M_GetTractorCustomerDetailsResponse>();
                // The array size must match the six parameters filled below; adding a parameter
                // without growing it makes the next index assignment throw, and the catch turns
                // that into a null return.
                DbParam[] objParam = new DbParam[6];
                objParam[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
                objParam[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
                objParam[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                objParam[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                objParam[4] = new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar);
                objParam[5] = new DbParam("@active_job", request.ActiveJob, SqlDbType.VarChar);

                // The procedure returns several result sets that are read by position, so their
                // order in the procedure and the table indexes below must stay in step; table 6 is
                // not read by this method.
                DataSet dsResult = Db.GetDataSet("usp_api_service_get_tractor_customer_details_new_machinery", objParam);

                // A null set, a set with no tables and an empty first table all fall through to
                // return the empty list, leaving output and the other ref values untouched.
                if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
                {
                    DataRow drValues = dsResult.Tables[0].Rows[0];
                    // The result column acts as a status: only positive values produce a model,
                    // and the value 8 further limits that model to header fields, as checked
                    // below.
                    output = Db.ToInteger(drValues["result"]);

                    // These three ref values are set before the status check, so the caller gets
                    // the dealer code, billing date and jobcard number even when output is zero or
                    // negative and no model is returned.
                    DealerCode = Db.ToString(drValues["DealerCode"]);
                    BillingDate = Db.ToString(drValues["BillingDate"]);
                    JobcardNo = Db.ToString(drValues["JobcardNo"]);

                    if (output > 0)
                    {
                        // Every header field comes from the same first row that carried the
                        // status, so that row must expose all of these columns; a missing column
                        // makes the indexer throw and the method returns null.
                        M_GetTractorCustomerDetailsResponse objModel = new M_GetTractorCustomerDetailsResponse();
                        objModel.CustomerId = Db.ToInteger(drValues["customer_id"]);
                        objModel.CustomerName = Db.ToString(drValues["customer_name"]);
                        objModel.CustomerAddress = Db.ToString(drValues["customer_address"]);
                        objModel.FatherName = Db.ToString(drValues["fathername"]);
                        objModel.AppointmentNo = Db.ToString(drValues["appointment_no"]);
                        objModel.AppointmentDate = Db.ToString(drValues["appointment_date"]);
                        objModel.CustomerMobileNo = Db.ToString(drValues["mob_number"]);
                        objModel.ChasisNo = Db.ToString(drValues["chasis_no"]);
                        objModel.EngineNo = Db.ToString(drValues["engine_no"]);
                        objModel.TractorRegistrationNo = Db.ToString(drValues["reg_no"]);
                        objModel.TractorPurchaseDate = Db.ToString(drValues["sale_date"]);
                        objModel.ModelNo = Db.ToString(drValues["model_no"]);
                        objModel.TractorModelId = Db.ToInteger(drValues["mst_model_id"]);
                        objModel.TractorColor = Db.ToString(drValues["vehicle_color"]);
                        objModel.LastServiceHours = Db.ToInteger(drValues["last_service_hours"]);
                        objModel.State = Db.ToString(drValues["state"]);
                        objModel.District = Db.ToString(drValues["district"]);
                        objModel.Tehsil = Db.ToString(drValues["tehsil"]);
                        objModel.Village = Db.ToString(drValues["village"]);
                        objModel.Block = Db.ToString(drValues["block"]);
                        objModel.Post = Db.ToString(drValues["post"]);
                        objModel.Pincode = Db.ToString(drValues["pincode"]);
                        objModel.LastServiceDate = Db.ToString(drValues["last_service_date"]);
                        objModel.LastServiceType = Db.ToString(drValues["last_service_type"]);
                        objModel.InstallHours = Db.ToInteger(drValues["install_hours"]);
                        objModel.MaterialCode = Db.ToString(drValues["material_code"]);
                        objModel.MaterialId = Db.ToInteger(drValues["material_id"]);
                        // DealerCode and BillingDate are read again here from the same row, so the
                        // model's values match the ref values set above.
                        objModel.DealerCode = Db.ToString(drValues["DealerCode"]);
                        objModel.BillingDate = Db.ToString(drValues["BillingDate"]);
                        objModel.WarrantyDate = Db.ToString(drValues["warranty_date"]);
                        objModel.PrevServiceHours = Db.ToInteger(drValues["prev_service_hours"]);
                        objModel.PrevFailureHours = Db.ToInteger(drValues["prev_failure_hours"]);
                        objModel.PrevFailureDate = Db.ToString(drValues["prev_failure_date"]);
                        objModel.HoursDriven = Db.ToInteger(drValues["hours_driven"]);
                        objModel.ServiceDueDate = Db.ToString(drValues["service_due_date"]);
                        objModel.ServiceDueHours = Db.ToInteger(drValues["service_hours"]);
                        objModel.PostSeasonServiceCount = Db.ToInteger(drValues["PostSeasonServiceCount"]);
                        objModel.FreeServicesCount = Db.ToInteger(drValues["FreeServicesCount"]);
                        objModel.isPostSeason = Db.ToBoolean(drValues["isPostSeason"]);
                        objModel.isFreeServices = Db.ToBoolean(drValues["isFreeServices"]);
                        objModel.WarrantyHours = Db.ToInteger(drValues["WarrantyHours"]);
                        objModel.PostSeasonWarrantyDate = Db.ToString(drValues["PostSeasonWarrantyDate"]);

                        // With status 8 the model keeps only its header fields, and its history,
                        // parts, complaint, observation and appointment collections get no rows
                        // from the later tables.
                        if (output != 8)
                        {
                            // Each child table is optional: a missing or empty table is skipped
                            // without error, so a procedure that returns fewer sets still yields a
                            // partly filled model.
                            if (dsResult.Tables.Count > 1 && dsResult.Tables[1].Rows.Count > 0)
                            {
                                foreach (DataRow row in dsResult.Tables[1].Rows)
                                {
                                    M_ServiceHistory history = new M_ServiceHistory();
                                    // Child rows are not grouped per jobcard here; each keeps its
                                    // jobcard id so callers can match history, parts, complaints,
                                    // observations and appointments to one another.
                                    history.JobcardId = Db.ToInteger(row["jobcard_id"]);
                                    history.JobType = Db.ToString(row["job_type"]);
                                    history.ServiceType = Db.ToString(row["service_type"]);
                                    history.ServiceSubType = Db.ToString(row["service_subtype"]);
                                    history.ServiceDate = Db.ToString(row["service_date"]);
                                    history.ServiceHours = Db.ToInteger(row["service_hours"]);
                                    history.JobcardNo = Db.ToString(row["jobcard_no"]);
                                    history.InvoiceNo = Db.ToString(row["invoice_no"]);
                                    history.InvoiceDate = Db.ToString(row["invoice_date"]);
                                    history.InvoiceAmount = Db.ToDecimal(row["invoice_amount"]);
                                    objModel.History.Add(history);
                                }
                            }

                            if (dsResult.Tables.Count > 2 && dsResult.Tables[2].Rows.Count > 0)
                            {
                                foreach (DataRow row in dsResult.Tables[2].Rows)
                                {
                                    M_ServiceHistory_Part history = new M_ServiceHistory_Part();
                                    history.JobcardId = Db.ToInteger(row["jobcard_id"]);
                                    history.PartNo = Db.ToString(row["part_no"]);
                                    history.PartDesc = Db.ToString(row["part_desc"]);
                                    // Quantity is read as decimal, so fractional quantities are
                                    // kept.
                                    history.Qty = Db.ToDecimal(row["qty"]);
                                    history.BillType = Db.ToString(row["bill_type"]);
                                    history.BillTo = Db.ToString(row["bill_to"]);
                                    objModel.Parts.Add(history);
                                }
                            }

                            if (dsResult.Tables.Count > 3 && dsResult.Tables[3].Rows.Count > 0)
                            {
                                foreach (DataRow row in dsResult.Tables[3].Rows)
                                {
                                    M_ServiceHistory_Customer_Complaint history = new M_ServiceHistory_Customer_Complaint();
                                    history.JobcardId = Db.ToInteger(row["jobcard_id"]);
                                    history.ComplaintGroup = Db.ToString(row["complaint_group"]);
                                    history.ComplaintName = Db.ToString(row["complaint"]);
                                    objModel.CustomerComplaints.Add(history);
                                }
                            }

                            if (dsResult.Tables.Count > 4 && dsResult.Tables[4].Rows.Count > 0)
                            {
                                foreach (DataRow row in dsResult.Tables[4].Rows)
                                {
                                    M_ServiceHistory_Actual_Complaint_Observation history = new M_ServiceHistory_Actual_Complaint_Observation();
                                    history.JobcardId = Db.ToInteger(row["jobcard_id"]);
                                    history.ActualComplaint = Db.ToString(row["actual_complaint"]);
                                    history.Observation = Db.ToString(row["observation"]);
                                    objModel.ActualObservations.Add(history);
                                }
                            }

                            if (dsResult.Tables.Count > 5 && dsResult.Tables[5].Rows.Count > 0)
                            {
                                foreach (DataRow row in dsResult.Tables[5].Rows)
                                {
                                    M_Service_Appointment items = new M_Service_Appointment();
                                    items.JobcardId = Db.ToInteger(row["jobcard_id"]);
                                    items.AppointmentId = Db.ToInteger(row["appointment_id"]);
                                    items.AppointmentNo = Db.ToString(row["appointment_no"]);
                                    items.AppointmentDate = Db.ToString(row["appointment_date"]);
                                    items.BookingDate = Db.ToString(row["booking_date"]);
                                    objModel.Appointments.Add(items);
                                }
                            }

                            // The guard checks for a count above 7, so this table is read only
                            // when at least eight result sets come back.
                            if (dsResult.Tables.Count > 7 && dsResult.Tables[7].Rows.Count > 0)
                            {
                                foreach (DataRow dr in dsResult.Tables[7].Rows)
                                {
                                    // Every row overwrites PayableAmount, so with several rows the
                                    // last one wins; for example, rows holding 100 and 250 leave
                                    // 250.
                                    objModel.PayableAmount = Db.ToString(dr["payable_amount"]);
                                }
                            }
                        }
                        // The model is added only inside the positive-status branch, which is why
                        // the list never holds more than one element.
                        objModelList.Add(objModel);
                    }
                }

                return objModelList;
            }
            catch (Exception)
            {
            }
            // Reached only from the catch: any failure, whether in the database call or in reading
            // a column, ends here as null, and ref values written before the failure stay set.
            return null;
        }
    }
}
