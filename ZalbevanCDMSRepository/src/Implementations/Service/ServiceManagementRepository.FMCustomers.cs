/*
 * Each method here maps a request model onto named stored procedure parameters, runs the procedure
 * through Db, and reads a status from the "result" column of the first row of the first result
 * table. The methods do not call each other and share no state beyond the Db helper. Read methods
 * copy columns into business models through the Db.To* converters and return the status through a
 * ref int. Save methods return the status directly, or through a ref argument alongside a message
 * or new id. When the procedure returns no rows, each method falls back to a default (0, null, an
 * empty list or an unset response) instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using System.Data.SqlClient;
using Zalbevan.CDMS.Repository.Contracts.Service;
using Zalbevan.CDMS.BusinessModel.Base;
using log4net;
using Newtonsoft.Json;
namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// Save the service readiness FM with list of accessories
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public M_AddServiceReadinessResponse SaveFMServiceReadiness(M_AddServiceReadiness request)
        {
            // The response is created before the call, so a dataset with no rows still yields a
            // non-null object whose Result was never assigned.
            M_AddServiceReadinessResponse response = new M_AddServiceReadinessResponse();
            // IsAccessoriesFit, CheckList and AccessoriesList are each sent as one VarChar value,
            // so whatever list the request holds reaches the procedure as text in the format the
            // caller built.
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@outward_id",request.Id,SqlDbType.Int),
                new DbParam("@is_accessories_fit",request.IsAccessoriesFit,SqlDbType.VarChar),
                new DbParam("@check_list",request.CheckList,SqlDbType.VarChar),
                new DbParam("@accessories_list",request.AccessoriesList,SqlDbType.VarChar),
                new DbParam("@readiness_date",request.ReadinessDate,SqlDbType.DateTime)
            };

            DataSet ds = Db.GetDataSet("usp_api_save_readiness_details_fm", parameters);
            // The checks run left to right and short-circuit, so a null dataset or an empty first
            // table never reaches the row index below.
            if(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row's result column is read; any other columns or rows the
                // procedure returns are ignored.
                response.Result = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
            }

            return response;
        }

        /// <summary>
        /// GET the customer details from chasis_no provided
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public List<M_GetTractorCustomerDetailsResponse> GetFMCustomerDetails(M_GetTractorCustomerDetails request, ref int output)
        {
            // The whole read sits in a try block, so any failure ends at the final return of null;
            // callers can tell a failure (null) from a chassis with no match (empty list).
            try
            {
                List<M_GetTractorCustomerDetailsResponse> response = new List<M_GetTractorCustomerDetailsResponse>();
                DbParam[] parameters = new DbParam[] {
                    new DbParam("@user_id",request.UserId,SqlDbType.Int),
                    new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                    new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                    new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                    new DbParam("@chasis_no",request.ChasisNo,SqlDbType.VarChar),
                    new DbParam("@active_job",request.ActiveJob,SqlDbType.VarChar)};
                // The procedure may return up to six tables: the customer header at index 0, then
                // service history, parts, customer complaints, actual observations and
                // appointments at indexes 1 to 5. Each later table is optional and is only read
                // when the table count shows it exists.
                DataSet ds = Db.GetDataSet("usp_api_service_get_fm_customer_details_fm", parameters);
                if(ds!= null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first header row is read, so the returned list holds at most one
                    // customer.
                    DataRow row = ds.Tables[0].Rows[0];
                    // output is written only when a header row exists; with no rows the caller's
                    // original value is left in place. It serves as the status as well as the gate
                    // for building the customer: zero or a negative value leaves the list empty.
                    output = Db.ToInteger(row["result"]);
                    if(output > 0)
                    {
                        M_GetTractorCustomerDetailsResponse data = new M_GetTractorCustomerDetailsResponse();
                        // Every header column is copied as the procedure returns it; dates such as
                        // appointment_date, sale_date and BillingDate stay strings and are not
                        // parsed here.
                        data.CustomerId = Db.ToInteger(row["customer_id"]);
                        data.CustomerName = Db.ToString(row["customer_name"]);
                        data.CustomerAddress = Db.ToString(row["customer_address"]);
                        data.FatherName = Db.ToString(row["fathername"]);
                        data.AppointmentNo = Db.ToString(row["appointment_no"]);
                        data.AppointmentDate = Db.ToString(row["appointment_date"]);
                        data.CustomerMobileNo = Db.ToString(row["mob_number"]);
                        data.ChasisNo = Db.ToString(row["chasis_no"]);
                        data.EngineNo = Db.ToString(row["engine_no"]);
                        data.TractorRegistrationNo = Db.ToString(row["reg_no"]);
                        data.TractorPurchaseDate = Db.ToString(row["sale_date"]);
                        data.ModelNo = Db.ToString(row["model_no"]);
                        data.TractorModelId = Db.ToInteger(row["mst_model_id"]);
                        data.TractorColor = Db.ToString(row["vehicle_color"]);
                        data.LastServiceHours = Db.ToInteger(row["last_service_hours"]);
                        data.State = Db.ToString(row["state"]);
                        data.District = Db.ToString(row["district"]);
                        data.Tehsil = Db.ToString(row["tehsil"]);
                        data.Village = Db.ToString(row["village"]);
                        data.Block = Db.ToString(row["block"]);
                        data.Post = Db.ToString(row["post"]);
                        data.Pincode = Db.ToString(row["pincode"]);
                        data.LastServiceDate = Db.ToString(row["last_service_date"]);
                        data.LastServiceType = Db.ToString(row["last_service_type"]);
                        data.InstallHours = Db.ToInteger(row["install_hours"]);  
                        data.MaterialCode = Db.ToString(row["material_code"]);
                        data.MaterialId = Db.ToInteger(row["material_id"]);
                        data.DealerCode = Db.ToString(row["DealerCode"]);
                        data.BillingDate = Db.ToString(row["BillingDate"]);

                        // When the status is exactly 8, none of the child tables are read, even if
                        // present, and the customer carries only its header fields. For any other
                        // positive status (for example 1), tables 1 to 5 are read when present.
                        if (output != 8)
                        {
                            // Each history row becomes one M_ServiceHistory added to data.History;
                            // the Add calls rely on the response model creating these collections,
                            // and a failure here is caught by the outer handler, giving a null
                            // result.
                            if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                            {
                                foreach (DataRow history in ds.Tables[1].Rows)
                                {
                                    M_ServiceHistory obj = new M_ServiceHistory();
                                    obj.JobcardId = Db.ToInteger(history["jobcard_id"]);
                                    obj.JobType = Db.ToString(history["job_type"]);
                                    obj.ServiceType = Db.ToString(history["service_type"]);
                                    obj.ServiceSubType = Db.ToString(history["service_subtype"]);
                                    obj.ServiceDate = Db.ToString(history["service_date"]);
                                    obj.ServiceHours = Db.ToInteger(history["service_hours"]);
                                    obj.JobcardNo = Db.ToString(history["jobcard_no"]);
                                    obj.InvoiceNo = Db.ToString(history["invoice_no"]);
                                    obj.InvoiceDate = Db.ToString(history["invoice_date"]);
                                    obj.InvoiceAmount = Db.ToDecimal(history["invoice_amount"]);
                                    data.History.Add(obj);
                                }
                            }

                            if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                            {
                                // Parts, complaints, observations and appointments are kept as
                                // flat lists on the customer, not nested under a history entry;
                                // callers match them to history through the JobcardId copied from
                                // each row.
                                foreach (DataRow parts in ds.Tables[2].Rows)
                                {
                                    M_ServiceHistory_Part obj = new M_ServiceHistory_Part();
                                    // Qty is read as a decimal, so fractional quantities pass
                                    // through unchanged.
                                    obj.JobcardId = Db.ToInteger(parts["jobcard_id"]);                                   
                                    obj.PartNo = Db.ToString(parts["part_no"]);
                                    obj.PartDesc = Db.ToString(parts["part_desc"]);                                    
                                    obj.Qty = Db.ToDecimal(parts["qty"]);
                                    obj.BillType = Db.ToString(parts["bill_type"]);
                                    obj.BillTo = Db.ToString(parts["bill_to"]);
                                    data.Parts.Add(obj);
                                }
                            }


                            if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                            {
                                // Table 3 supplies the complaint group and complaint name for each
                                // jobcard.
                                foreach (DataRow complaint in ds.Tables[3].Rows)
                                {
                                    M_ServiceHistory_Customer_Complaint obj = new M_ServiceHistory_Customer_Complaint();
                                    obj.JobcardId = Db.ToInteger(complaint["jobcard_id"]);
                                    obj.ComplaintGroup = Db.ToString(complaint["complaint_group"]);
                                    obj.ComplaintName = Db.ToString(complaint["complaint"]);                                   
                                    data.CustomerComplaints.Add(obj);
                                }
                            }

                            if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                            {
                                // Table 4 pairs the complaint actually found with the observation
                                // recorded for it.
                                foreach (DataRow observation in ds.Tables[4].Rows)
                                {
                                    M_ServiceHistory_Actual_Complaint_Observation obj = new M_ServiceHistory_Actual_Complaint_Observation();
                                    obj.JobcardId = Db.ToInteger(observation["jobcard_id"]);
                                    obj.ActualComplaint = Db.ToString(observation["actual_complaint"]);
                                    obj.Observation = Db.ToString(observation["observation"]);
                                    data.ActualObservations.Add(obj);
                                }
                            }

                            if (ds.Tables.Count > 5 && ds.Tables[5].Rows.Count > 0)
                            {
                                // Table 5 rows are appointments linked to a jobcard; these are
                                // separate from the AppointmentNo and AppointmentDate already
                                // taken from the header row.
                                foreach (DataRow appointment in ds.Tables[5].Rows)
                                {
                                    M_Service_Appointment obj = new M_Service_Appointment();
                                    obj.JobcardId = Db.ToInteger(appointment["jobcard_id"]);
                                    obj.AppointmentId = Db.ToInteger(appointment["appointment_id"]);
                                    obj.AppointmentNo = Db.ToString(appointment["appointment_no"]);
                                    obj.AppointmentDate = Db.ToString(appointment["appointment_date"]);
                                    obj.BookingDate = Db.ToString(appointment["booking_date"]);
                                    data.Appointments.Add(obj);
                                }
                            }

                        }
                        // The customer is added once, whether or not any child table had rows.
                        response.Add(data);                     
                    }
                }

                return response;
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// UPDATE customer details in jobcard
        /// </summary>
        /// <param name="request"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public int UpdateCustomerJobcard(M_Save_Service_Customer_Request request, ref string message)
        {
            // result stays 0 and message keeps the caller's value when the procedure returns no
            // row.
            int result = 0;
            // The customer is identified by CustomerId, and address fields travel as state,
            // district, tehsil and village ids, not text.
            DbParam[] parameters = new DbParam[]
                {
                     new DbParam("@user_id",request.UserId,SqlDbType.Int),
                    new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                    new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                    new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                    new DbParam("@customer_id",request.CustomerId,SqlDbType.Int),
                    new DbParam("@customer_name",request.CustomerName,SqlDbType.VarChar),
                    new DbParam("@father_name",request.FatherName,SqlDbType.VarChar),
                    new DbParam("@mobile_no",request.PhoneNumber,SqlDbType.VarChar),
                    new DbParam("@state_id",request.StateId,SqlDbType.Int),
                    new DbParam("@district_id",request.DistrictId,SqlDbType.Int),
                     new DbParam("@tehsil_id",request.TehsilId,SqlDbType.Int),
                    new DbParam("@village_id",request.VillageId,SqlDbType.Int),
                    new DbParam("@customer_type_id",request.CustomerTypeId,SqlDbType.Int),
                    new DbParam("@loyalty_id",request.LoyaltyId,SqlDbType.Int),
                    new DbParam("@GstIn",request.GSTINNumber,SqlDbType.VarChar),
                     
                };
            // The procedure is expected to return result and message columns in the first row of
            // its first table.
            DataSet ds = Db.GetDataSet("usp_api_update_jobcard_customer", parameters);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                // message is overwritten only here, so a caller that pre-fills it sees its own
                // text again when no row comes back.
                message = Db.ToString(ds.Tables[0].Rows[0]["message"]);

            }

            return result;
        }


        /// <summary>
        /// Registers a new customer together with the tractor's chassis, engine, material and
        /// registration details, returning the procedure's status and passing its message back
        /// through the ref argument.
        /// </summary>
        public int NewFMCustomer(M_New_Tractor_Customer_Request request, ref string message)
        {
            int result = 0;

            // Unlike the update path no customer id is sent; Proceed is passed through as a
            // VarChar, and PurchaseDate is the only DateTime parameter.
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@user_id",request.UserId,SqlDbType.Int),
                    new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                    new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                    new DbParam("@company_id",request.CompanyId,SqlDbType.Int),                    
                    new DbParam("@customer_name",request.CustomerName,SqlDbType.VarChar),
                    new DbParam("@father_name",request.FatherName,SqlDbType.VarChar),
                    new DbParam("@mobile_no",request.PhoneNumber,SqlDbType.VarChar),
                    new DbParam("@state_id",request.StateId,SqlDbType.Int),
                    new DbParam("@district_id",request.DistrictId,SqlDbType.Int),
                     new DbParam("@tehsil_id",request.TehsilId,SqlDbType.Int),
                    new DbParam("@village_id",request.VillageId,SqlDbType.Int),
                    new DbParam("@address",request.Address,SqlDbType.VarChar),
                    new DbParam("@pincode",request.Pincode,SqlDbType.VarChar),
                    new DbParam("@material_id",request.MaterialId,SqlDbType.Int),
                    new DbParam("@chasis_no",request.ChasisNo,SqlDbType.VarChar),
                    new DbParam("@engine_no",request.EngineNo,SqlDbType.VarChar),
                    new DbParam("@purchase_date",request.PurchaseDate,SqlDbType.DateTime),
                    new DbParam("@reg_no",request.RegNo,SqlDbType.VarChar),
                    new DbParam("@proceed",request.Proceed,SqlDbType.VarChar)
                };

            DataSet ds = Db.GetDataSet("usp_api_save_new_FM_customer", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Status and message come from the first row only, with the same fallback as the
                // update method: 0 and an untouched message when no row is returned.
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                message = Db.ToString(ds.Tables[0].Rows[0]["message"]);
            }


            return result;
        }

        /// <summary>
        /// Lists stock transfers for the dealer and branch filtered by GRN category code. Unlike
        /// GetFMCustomerDetails, the list stays null unless the status is positive, and there is no
        /// try block, so database errors reach the caller.
        /// </summary>
        public List<M_StockTransfer> GetStockTransfersFM(M_GetStockTransfer_Request request, ref int output)
        {
            List<M_StockTransfer> result = null;

           
                DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@user_id",request.UserId,SqlDbType.Int),
                    new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                    new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                    new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                    new DbParam("@grn_category_code",request.GRNCategoryCode,SqlDbType.VarChar),
                };

                DataSet ds = Db.GetDataSet("usp_api_service_get_stock_transfers_fm", parameters);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // The status is read from the first row, but every row of the same table is
                    // then also read as a transfer, so each row must carry both the result column
                    // and the transfer columns.
                    output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                    if (output > 0)
                    {
                        result = new List<M_StockTransfer>();
                        // ImagePath is reassigned on every row before use, so no value carries
                        // over from one transfer to the next.
                        string ImagePath = "";
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            M_StockTransfer obj = new M_StockTransfer();
                            obj.TransferId = Db.ToInteger(row["transfer_id"]);
                            obj.TransferNo = Db.ToString(row["transfer_no"]);
                            obj.TransferDate = Db.ToString(row["transfer_date"]);
                            obj.ChasisNo = Db.ToString(row["chasis_no"]);
                            obj.EngineNo = Db.ToString(row["eng_no"]);
                            obj.Color = Db.ToString(row["colour"]);
                            obj.ModelCode = Db.ToString(row["model_code"]);
                            obj.HSNCode = Db.ToString(row["hsn_code"]);
                            ImagePath = Db.ToString(row["model_image"]);
                            // An empty model_image selects the shared default image; otherwise the
                            // stored name is appended to the image base path. For example a value
                            // of "m1.png" becomes ModelImageGetPath followed by "m1.png", with no
                            // separator added here.
                            obj.ModelImage = ImagePath != "" ? Common.Common.ModelImageGetPath+ ImagePath : Common.Common.DefaultModelImage;
                            obj.SenderName = Db.ToString(row["sender_name"]);
                            obj.SenderCode = Db.ToString(row["sender_code"]);
                            obj.City = Db.ToString(row["city"]);
                            obj.District = Db.ToString(row["district"]);
                            obj.Village = Db.ToString(row["village"]);
                            obj.ContactNo = Db.ToString(row["contact_no"]);
                            obj.GSTNo = Db.ToString(row["gst_no"]);
                            // PDI hours are converted to an integer while PDI date stays a string.
                            obj.PDIHours = Db.ToInteger(row["pdi_hours"]);
                            obj.PDIDate = Db.ToString(row["pdi_date"]);
                            result.Add(obj);

                        }
                    }
                }
                return result;
           
        }

        /// <summary>
        /// Records an uploaded file name against an LR header id and returns whatever Db.Insert
        /// reports for the procedure call.
        /// </summary>
        public int SaveProcessLrFile(M_Process_LR_File_Request request)
        {
            DbParam[] parameters = new DbParam[] {
                    new DbParam("@srv_process_lr_hdr_id",request.ProcessLR_Id,SqlDbType.Int),
                    new DbParam("@adm_dealer_id",request.DealerId,SqlDbType.Int),
                    new DbParam("@adm_company_id",request.CompanyId ,SqlDbType.Int),
                    new DbParam("@user_id",request.UserId,SqlDbType.Int),
                    new DbParam("@file_name",request.FileName,SqlDbType.VarChar)
                };

            // The third argument to Db.Insert is the same true used in SaveClaimFile below; its
            // effect depends on Db.Insert.
            return Db.Insert("usp_api_process_lr_file_ins",parameters,true);
        }

        /// <summary>
        /// Records an uploaded file name against a warranty claim id, with the same parameter shape
        /// and Db.Insert call as SaveProcessLrFile.
        /// </summary>
        public int SaveClaimFile(M_Save_Warranty_Claim_File_Request request)
        {
            DbParam[] parameters = new DbParam[] {

                new DbParam("@claim_id",request.Claim_Id,SqlDbType.Int),
                new DbParam("@adm_dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id",request.CompanyId ,SqlDbType.Int),
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@file_name",request.FileName,SqlDbType.VarChar)
                    };
                  return Db.Insert("usp_api_claim_file_ins", parameters, true);
            }




        /// <summary>
        /// Only the dealer id is taken from the user details; company, branch and user are not
        /// sent.
        /// </summary>
        public DealerEivoiceEligiblity DealerEligibilityCheckRepository(M_UserDetails userDetails)
        {
            DealerEivoiceEligiblity response = new DealerEivoiceEligiblity();

            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@adm_dealer_id",userDetails.DealerId,SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_dealer_eligibility_check", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Eligibility is set true only when result is exactly 1; any other value, such as
                // 0 or 2, sets it false.
                if (Db.ToInteger(ds.Tables[0].Rows[0]["result"]) == 1)
                {
                    response.IsEligible = true;
                }
                else
                {
                    response.IsEligible = false;
                }
            }

            // With no row returned, IsEligible keeps whatever value the new response object starts
            // with.
            return response;
        }

        /// <summary>
        /// Sends an OEM complaint to a combined insert/update procedure; obj.Id goes in as the
        /// complaint id. It returns the procedure's status and passes the stored complaint id back
        /// through id.
        /// </summary>
        public int SaveOEMComplaints(OEMRequest obj, ref int id)
        {
            int output = 0;
            // id is cleared first, so a caller never sees its own earlier value when the procedure
            // returns no row.
            id = 0;
            // @status and @message are sent as fixed 0 and empty values; the outcome is read from
            // the result set below, not from these parameters. HourMeterReading goes as Decimal
            // while DateOfSale goes as text.
            DbParam[] parameters = new DbParam[]  {
            new DbParam("@ChassisNumber",obj.ChassisNumber,SqlDbType.VarChar),
            new DbParam("@HourMeterReading",obj.HourMeterReading,SqlDbType.Decimal),
            new DbParam("@OEMPartId",obj.OEMPartId,SqlDbType.Int),
            new DbParam("@OEMSupplierId",obj.OEMSupplierId,SqlDbType.Int),
            new DbParam("@OEMServiceCenterDetails",obj.OEMServiceCenterDetails,SqlDbType.VarChar),
            new DbParam("@DealerObservationId",obj.DealerObservationId,SqlDbType.Int),
            new DbParam("@UploadDefectPhoto",obj.UploadDefectPhoto,SqlDbType.VarChar),
            new DbParam("@status",0,SqlDbType.Int),
            new DbParam("@message","",SqlDbType.VarChar),
            new DbParam("@mst_OEM_Complaint_id",obj.Id,SqlDbType.Int),
            new DbParam("@OEMPartSerialNumber",obj.OEMPartSerialNumber,SqlDbType.VarChar),
            new DbParam("@CustomerComplaintId",obj.CustomerComplaintId,SqlDbType.Int),
            new DbParam("@DealerId",obj.DealerId,SqlDbType.Int),
            new DbParam("@CompanyId",obj.CompanyId,SqlDbType.Int),
            new DbParam("@UserId",obj.UserId,SqlDbType.Int),
            new DbParam("@BranchId",obj.BranchID,SqlDbType.Int),
            new DbParam("@CustomerName",obj.CustomerName,SqlDbType.VarChar),
            new DbParam("@Mobile",obj.Mobile,SqlDbType.VarChar),
            new DbParam("@DateOfSale",obj.DateOfSale,SqlDbType.VarChar),
            new DbParam("@AnyOtherReason",obj.AnyOtherReason,SqlDbType.VarChar),
            new DbParam("@TyreSpecs",obj.Tyre_Specs,SqlDbType.VarChar)
            };

            DataSet ds = Db.GetDataSet("ups_OEM_Complaint_ins_upd", parameters);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                // The id comes from the same first row as the status, so both are set together or
                // not at all.
                id = Db.ToInteger(ds.Tables[0].Rows[0]["id"]);
            }
            return output;
        }

        /// <summary>
        /// Lists OEM complaints filtered by date range, complaint id and chassis number; each row
        /// of table 0 becomes one OEMGet, and table 1 carries the status.
        /// </summary>
        public List<OEMGet> GetOEMComplaint(OEMResponce requests,ref int output)
        {
            List<OEMGet> response = new List<OEMGet>();
            // output is reset to 0 so a missing status table never leaves the caller's earlier
            // value in place.
            output = 0;
            try
            {
                
                DbParam[] param = new DbParam[]
                {
                     new DbParam("@DealerId",requests.DealerId,SqlDbType.Int),
                     new DbParam("@CompanyId",requests.CompanyId,SqlDbType.Int),
                    new DbParam("@UserId",requests.UserId,SqlDbType.Int),
                    new DbParam("@BranchId",requests.BranchID,SqlDbType.Int),
                    new DbParam("@FromDate",requests.FromDate,SqlDbType.VarChar),
                    new DbParam("@EndDate",requests.ToDate,SqlDbType.VarChar),
                    new DbParam("@ComplaintId",requests.ComplaintId,SqlDbType.Int),
                    new DbParam("@ChassisNumber",requests.ChassisNumber,SqlDbType.VarChar),
                    new DbParam("@Status",string.Empty,SqlDbType.VarChar)
                };
                DataSet ds = Db.GetDataSet("usp_api_service_get_oem_complaint", param);
                if(ds!= null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach(DataRow row in ds.Tables[0].Rows)
                    {
                        OEMGet model = new OEMGet();
                        // Id is filled from the ComplaintNumber column, while ComplaintNo below is
                        // a separate text column.
                        model.Id = Db.ToInteger(row["ComplaintNumber"]);
                        model.ComplaintDate = Db.ToString(row["ComplaintDate"]);
                        model.CustomerName = Db.ToString(row["CustomerName"]);
                        model.Mobile = Db.ToString(row["CustomerMobileNumber"]);
                        model.ChassisNumber = Db.ToString(row["ChassisNumber"]);
                        model.DateOfSale = Db.ToString(row["DateOfTheSale"]);
                        model.OEMPartName = Db.ToString(row["OEMPart"]);
                        model.OEMSupplierName = Db.ToString(row["OEMMakes"]);
                        model.OEMPartSerialNumber = Db.ToString(row["OEMSerialNumber"]);
                        model.OEMServiceCenterDetails = Db.ToString(row["OEMServiceCenterDetails"]);
                        model.ComplaintNo = Db.ToString(row["ComplaintNo"]);
                        model.DealerObservation = Db.ToString(row["DealerObservation"]);
                        model.AnyOtherReason = Db.ToString(row["AnyOtherReason"]);
                        model.TractorModel = Db.ToString(row["TractorModel"]);
                        model.StateName = Db.ToString(row["StateName"]);
                        model.TehsilName = Db.ToString(row["TehsilName"]);                        
                        model.VillageName = Db.ToString(row["VillageName"]);
                        model.DistrictName = Db.ToString(row["DistrictName"]);
                        model.OEMPartId = Db.ToInteger(row["OEMPartId"]);
                        model.OEMMakeId = Db.ToInteger(row["OEMMakeId"]);
                        model.DealerObservationId = Db.ToInteger(row["DealerObservationId"]);
                        model.CustomerComplaint = Db.ToString(row["CustomerComplaint"]);
                        model.CustomerComplaintId = Db.ToInteger(row["CustomerComplaintId"]);
                        // HourMeterReading is saved as Decimal by SaveOEMComplaints but read back
                        // here as an integer.
                        model.HourMeterReading = Db.ToInteger(row["HourMeterReading"]);
                        // Photos is one column holding several file names separated by '|'. For
                        // example "a.jpg|b.jpg" splits into two entries. DBNull.ToString() returns
                        // an empty string, which splits into a single empty entry, so the array
                        // always has at least one element.
                        model.UploadDefectPhoto = row["Photos"].ToString().Split('|');
                        model.DealerEmail = Db.ToString(row["DealerEmail"]);
                        model.Tyre_Specs = Db.ToString(row["Specification"]);
                        model.Tyre_Specs_Id = Db.ToInteger(row["TyreSpecsId"]);
                        
                        // Each entry is rewritten in place with the OEM image base path in front;
                        // an empty entry therefore becomes the bare base path.
                        for (int i = 0; i < model.UploadDefectPhoto.Length; i++)
                        {
                            model.UploadDefectPhoto[i] = Common.Common.OEMImageGetPath +model.UploadDefectPhoto[i] ;
                        }     
                      
                        response.Add(model);
                    }
                }
                // The status table is read independently of table 0, so complaints can be returned
                // while output stays 0, and a status can be set with an empty list.
                if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    output = Db.ToInteger(ds.Tables[1].Rows[0]["result"]);
                   
                }

            }
            catch(Exception ex)
            {
                // The bare throw rethrows the same exception with its original stack trace.
                throw;
            }
            // Exceptions reach the caller, so a failure partway through never returns the
            // complaints built so far; the list returned here is never null.
            return response;
        }
    }
}
