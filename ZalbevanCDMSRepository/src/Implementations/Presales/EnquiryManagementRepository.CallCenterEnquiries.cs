/*
 * Reads presales call-center data from stored procedures and maps the result rows into business
 * objects. It loads zero-delivery notifications for a company and dealer, per-language call totals
 * for an agent, the enquiry assigned to an agent with its customer's implements and crops, and a
 * validation view of one enquiry. Each method builds an array of typed DbParam values, asks the
 * shared Db helper for a DataSet or DataTable, and copies columns through Db conversion helpers.
 * The methods share nothing but Db and log. They treat empty results differently: one returns
 * null, one an empty list, and the others an object left at its defaults.
 */
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.Repository.Contracts.Presales;
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Base;
using log4net;
namespace Zalbevan.CDMS.Repository.Implementations.Presales
{
    public partial class EnquiryManagementRepository : IEnquiryManagementRepository
    {
        /// <summary>
        /// Returns null rather than an empty list in two cases: when the procedure yields no rows,
        /// and when any exception is thrown. The exception is logged and swallowed, so callers must
        /// check for null.
        /// </summary>
        public List<M_Zero_Delivery> GetZeroDeliveryList(M_BaseData request)
        {
            List<M_Zero_Delivery> zeroDeliveryList = null;
            try
            {
                DbParam[] oParams = new DbParam[2];
                oParams[0] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                oParams[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                // Only this call passes Common.Common.WebServiceTimeout. The other procedure calls
                // in this file use the Db helper's default timeout.
                DataSet ds = Db.GetDataSet("usp_api_get_zero_delivery_list", oParams, Common.Common.WebServiceTimeout);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    zeroDeliveryList = new List<M_Zero_Delivery>();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_Zero_Delivery oDelivery = new M_Zero_Delivery();
                        oDelivery.Id = Db.ToInteger(dr["notify_id"]);
                        oDelivery.Type = Db.ToInteger(dr["nc_type"]);
                        oDelivery.DeviceKey = Db.ToString(dr["device_key"]);
                        oDelivery.Message = Db.ToString(dr["message"]);
                        zeroDeliveryList.Add(oDelivery);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in Enquiry.GetZeroDeliveryList", ex);
            }
            return zeroDeliveryList;
        }

        #region Admin

        /// <summary>
        /// Unlike GetZeroDeliveryList, this method has no try/catch, so database errors reach the
        /// caller. An empty or null table gives an empty list rather than null. Each row becomes
        /// one entry that pairs a language name with its call total.
        /// </summary>
        public List<CallCenterAssign> GetAgentCallDetails(int callCenterAgentId,int companyId)
        {
            DbParam[] param = new DbParam[2]; List<CallCenterAssign> list = new List<CallCenterAssign>();
            param[0] = new DbParam("@call_center_agent_id", callCenterAgentId, SqlDbType.Int);
            param[1] = new DbParam("@company_id", companyId, SqlDbType.Int);
            DataTable oTable = Db.GetDataTable("usp_pre_enquiry_get_agent_call_details", param);
            if (oTable != null && oTable.Rows.Count > 0)
            {
                foreach (DataRow item in oTable.Rows)
                {
                    CallCenterAssign oCall = new CallCenterAssign();
                    oCall.LanguageName = Db.ToString(item["name"]);
                    oCall.TotalCalls = Db.ToInteger(item["total"]);
                    list.Add(oCall);
                }
            }
            return list;
        }

        #endregion

        #region Call center Agent


        /// <summary>
        /// Returns null when no DataSet comes back or it has fewer than two tables. If the first
        /// table has no rows, it returns an Enquiry left at its defaults. Otherwise the first row
        /// of table 0 fills the enquiry, and tables 1 and 2 are narrowed to that enquiry's customer
        /// to add implement and crop ids.
        /// </summary>
        public Enquiry GetEnquiryForCallCenterAgent(int companyId, int userId)
        {
            DbParam[] param = new DbParam[2];
            Enquiry oEnquiry = null;
            param[0] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[1] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_pre_enquiry_get_for_call_center", param);
            if (ds != null && ds.Tables.Count > 1)
            {
                oEnquiry = new Enquiry();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is read; any further rows in table 0 are ignored.
                    DataRow dr = ds.Tables[0].Rows[0];
                    oEnquiry.Id = Db.ToInteger(dr["pre_enquiry_id"]);
                    oEnquiry.EnquiryDate = Db.ToDateTime(dr["enquiry_date"]);
                    oEnquiry.CustomerId = Db.ToInteger(dr["mst_customer_id"]);
                    oEnquiry.ExistingCustomer = Db.ToString(dr["existing_customer"]);
                    oEnquiry.MobileNumber = Db.ToString(dr["mob_number"]);
                    oEnquiry.FirstName = Db.ToString(dr["firstname"]);
                    oEnquiry.AltMobileNumber = Db.ToString(dr["alt_number"]);
                    oEnquiry.FatherName = Db.ToString(dr["fathername"]);
                    oEnquiry.ExpDeliveryDate = Db.ToDateTime(dr["exp_delivery_date"]);
                    oEnquiry.StateId = Db.ToInteger(dr["mst_state_id"]);
                    oEnquiry.DistrictId = Db.ToInteger(dr["mst_district_id"]);
                    oEnquiry.TehsilId = Db.ToInteger(dr["mst_tehsil_id"]);
                    oEnquiry.EmployeeId = Db.ToInteger(dr["mst_employee_id"]);
                    oEnquiry.VillageId = Db.ToInteger(dr["mst_village_id"]);
                    oEnquiry.CurrentStatus = Db.ToString(dr["current_status"]);
                    oEnquiry.SaleModeId = Db.ToInteger(dr["mst_sale_mode_id"]);
                    oEnquiry.ModelId = Db.ToInteger(dr["mst_model_id"]);
                    oEnquiry.AltModelId = Db.ToInteger(dr["alternate_mode_id"]);
                    oEnquiry.FutureImplementId1 = Db.ToInteger(dr["mst_implement_id_1"]);
                    oEnquiry.FutureImplementId2 = Db.ToInteger(dr["mst_implement_id_2"]);
                    oEnquiry.EnquiryType = Db.ToString(dr["enquiry_type"]);
                    oEnquiry.CallCenterAgentId = Db.ToInteger(dr["call_center_user_id"]);
                    // The two flag columns are read as single characters through Db.ToChar, while
                    // existing_customer and current_status are kept as strings.
                    oEnquiry.IsCallAttended = Db.ToChar(dr["is_call_attended"]);
                    oEnquiry.BranchId = Db.ToInteger(dr["branch_id"]);
                    oEnquiry.CustomerTractorId = Db.ToInteger(dr["mst_customer_tractor_id"]);
                    oEnquiry.ManufacturerId = Db.ToInteger(dr["compition_manufacturer_id"]);
                    oEnquiry.CompitionModelId = Db.ToInteger(dr["compition_model_id"]);
                    oEnquiry.CustomerTractorModelId = Db.ToInteger(dr["customer_tractor_model_id"]);
                    oEnquiry.PurchaseYear = Db.ToInteger(dr["purchase_year"]);
                    oEnquiry.TractorUsageId = Db.ToInteger(dr["mst_tractor_usage_id"]);
                    oEnquiry.BuyerTypeId = Db.ToInteger(dr["mst_buyer_type_id"]);
                    oEnquiry.FinanceModeId = Db.ToInteger(dr["finance_mode_id"]);
                    oEnquiry.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    oEnquiry.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    oEnquiry.CBy = Db.ToInteger(dr["c_by"]);
                    oEnquiry.CTime = Db.ToDateTime(dr["c_time"]);
                    oEnquiry.IsActive = Db.ToChar(dr["is_active"]);
                    oEnquiry.UBy = Db.ToInteger(dr["u_by"]);
                    oEnquiry.UTime = Db.ToDateTime(dr["u_time"]);

                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        DataTable dtAll = ds.Tables[1];
                        // The filter is built from the CustomerId just read; for example, a
                        // customer id of 42 gives the filter mst_customer_id=42. ToTable then
                        // copies only the matching rows, so the row-count checks below count that
                        // customer's rows alone. The filter remains set on the table's DefaultView
                        // afterwards.
                        dtAll.DefaultView.RowFilter = "mst_customer_id=" + oEnquiry.CustomerId;
                        dtAll = dtAll.DefaultView.ToTable();
                        // The first implement id is set when the customer has at least one row and
                        // the second when it has at least two, taken in result order. Rows past
                        // the second are ignored.
                        if (dtAll.Rows.Count > 0)
                        {
                            oEnquiry.ImplementId1 = Db.ToInteger(dtAll.Rows[0]["mst_implement_id"]);
                        }
                        if (dtAll.Rows.Count > 1)
                        {
                            oEnquiry.ImplementId2 = Db.ToInteger(dtAll.Rows[1]["mst_implement_id"]);
                        }
                    }
                        // Crops are read after the implement branch, so they are loaded even when
                        // the implement table is empty.
                        if (ds.Tables[2].Rows.Count > 0)
                        {
                            DataTable dtCrop = ds.Tables[2];
                            // Crops are narrowed to the same customer in the same way. The
                            // DefaultView of this second table gets its own filter.
                            dtCrop.DefaultView.RowFilter = "mst_customer_id=" + oEnquiry.CustomerId;
                            dtCrop = dtCrop.DefaultView.ToTable();
                            // Each matching row adds one id in result order, so duplicate crop
                            // rows give duplicate ids in CropIds.
                            foreach (DataRow cropId in dtCrop.Rows)
                            {
                                oEnquiry.CropIds.Add(Db.ToInteger(cropId["mst_crop_id"]));
                            }

                        }
                }
            }
            return oEnquiry;
        }

        /// <summary>
        /// Returns null only when no DataSet or no table comes back. A first table with no rows
        /// yields an Enquiry left at its defaults. Unlike GetEnquiryForCallCenterAgent, it reads a
        /// single table and fills location display names alongside their ids.
        /// </summary>
        public Enquiry GetEnquiryValidationForCallCenterAgent(int Selectedval, int companyId, int userId)
        {
            DbParam[] param = new DbParam[3];
            Enquiry oEnquiry = null;
            param[0] = new DbParam("@selected_val", Selectedval, SqlDbType.Int);
            param[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_pre_enquiry_validation_get_for_call_center", param);
            if (ds != null && ds.Tables.Count > 0)
            {
                oEnquiry = new Enquiry();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    oEnquiry.Id = Db.ToInteger(dr["pre_enquiry_id"]);
                    // The date is kept as text: a two-digit day, a two-digit month and a
                    // four-digit year. In a .NET custom format the '/' is replaced by the current
                    // culture's date separator, so the separator can differ from one culture to
                    // another.
                    oEnquiry.DateofEnquiry = Db.ToDateTime(dr["enquiry_date"]).ToString("dd/MM/yyyy");
                    oEnquiry.EnquiryNo = Db.ToString(dr["enquiry_no"]);
                    oEnquiry.MobileNumber = Db.ToString(dr["mob_number"]);
                    oEnquiry.FirstName = Db.ToString(dr["firstname"]);
                    oEnquiry.ModelName = Db.ToString(dr["modelname"]);
                    oEnquiry.IsContact = Db.ToString(dr["is_contacted"]);
                    oEnquiry.IsBrochureReceived = Db.ToString(dr["is_brochure_received"]);
                    oEnquiry.IsFurtherImp = Db.ToString(dr["is_further_information"]);
                    oEnquiry.Remarks = Db.ToString(dr["remarks"]);
                    oEnquiry.VillageId = Db.ToInteger(dr["mst_village_id"]);
                    oEnquiry.TehsilId = Db.ToInteger(dr["mst_tehsil_id"]);
                    oEnquiry.DistrictId = Db.ToInteger(dr["mst_district_id"]);
                    oEnquiry.StateId = Db.ToInteger(dr["mst_state_id"]);
                    oEnquiry.VillageName = Db.ToString(dr["villagename"]);
                    oEnquiry.TehsilName = Db.ToString(dr["tehsilname"]);
                    oEnquiry.DistrictName = Db.ToString(dr["districtname"]);
                    oEnquiry.StateName = Db.ToString(dr["statename"]);
                    oEnquiry.ModelId = Db.ToInteger(dr["mst_model_id"]);
                }
            }
            return oEnquiry;
        }

        #endregion
    }
}
