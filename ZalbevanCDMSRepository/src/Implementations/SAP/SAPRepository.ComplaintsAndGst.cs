/*
 * Copies complaint, dealer-enquiry, institutional-sale and GST records into DataTables for stored
 * procedures, and sends complaint notifications by SMS and email. GetComplaintForNotifications
 * reads complaint rows from usp_cc_get_all_WIP_Complaints_Notifications and groups them by dealer.
 * It texts each complaint to sales or service numbers through SMSUtility, builds one HTML table
 * per dealer with GetRow, and hands all dealers to EmailUtility in a single call. The Insert and
 * Save methods fill a DataTable from the input list and pass it to a procedure through
 * BulkInstert2 on Db or DbPf04. Each row's object array must follow the table's column order.
 * SaveInstitutionalAck and SaveGSTOutward let exceptions reach the caller; the other methods log
 * them and return 0.
 */
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using log4net;
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    public partial class SAPRepository : ISAPRepository
    {
        /// <summary>
        /// Returns the count from EmailUtility.SendEmailComplaints. It returns 0 when the procedure
        /// yields no rows, or when any step throws; the exception is logged and not rethrown.
        /// IsTesting == 1 stops SMS sending by blanking the mobile lists, and the same value is
        /// passed to the email sender.
        /// </summary>
        public int GetComplaintForNotifications(int IsTesting)
        {
            List<SAP_ComplaintListOutputdto> _output = null;
            List<EmailSMSNotification> lstData = null;
            int result = 0;

            try
            {
                // Takes no parameters and uses WebServiceTimeout, while the bulk saves below use
                // CmdTimeout.
                var ds = Db.GetDataSet("usp_cc_get_all_WIP_Complaints_Notifications", null, Common.Common.WebServiceTimeout);
                // Only the first result table is read. A missing or empty result skips both SMS
                // and email and leaves result at 0.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    _output = new List<SAP_ComplaintListOutputdto>();
                    IEnumerable<IGrouping<int, SAP_ComplaintListOutputdto>> query;

                    // Each data row becomes one DTO. Indexing a column the result set lacks
                    // throws, which lands in the catch and makes the method return 0.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        var _outrecord = new SAP_ComplaintListOutputdto();

                        _outrecord.adm_dealer_id = Db.ToInteger(dr["adm_dealer_id"]);
                        _outrecord.DealerEmail = Db.ToString(dr["DealerEmail"]);
                        _outrecord.DealerMobno = Db.ToString(dr["DealerMobno"]);
                        _outrecord.Area_Manager_Mobno = Db.ToString(dr["Area_Manager_Mobno"]);
                        _outrecord.Service_Head_Mobno = Db.ToString(dr["Service_Head_Mobno"]);
                        _outrecord.State_head_Mobno = Db.ToString(dr["State_head_Mobno"]);
                        _outrecord.Area_Manager_email = Db.ToString(dr["Area_Manager_email"]);
                        _outrecord.Service_Head_email = Db.ToString(dr["Service_Head_email"]);
                        _outrecord.State_head_email = Db.ToString(dr["State_head_email"]);
                        _outrecord.tehsilName = Db.ToString(dr["tehsilName"]);
                        _outrecord.Mail_date = Db.ToString(dr["Mail_date"]);
                        _outrecord.complaint_no = Db.ToString(dr["complaint_no"]);
                        _outrecord.customer_name = Db.ToString(dr["customer_name"]);
                        _outrecord.mob_number = Db.ToString(dr["mob_number"]);
                        _outrecord.model_name = Db.ToString(dr["model_name"]);
                        _outrecord.SerialNumber = Db.ToString(dr["SerialNumber"]);
                        _outrecord.purchase_date = Db.ToString(dr["purchase_date"]);
                        _outrecord.hours_run = Db.ToString(dr["hours_run"]);
                        _outrecord.Districtname = Db.ToString(dr["Districtname"]);
                        _outrecord.StateName = Db.ToString(dr["StateName"]);
                        _outrecord.complaint_received = Db.ToString(dr["complaint_received"]);
                        _outrecord.complaint_type = Db.ToString(dr["complaint_type"]);
                        _outrecord.CCmTMName = Db.ToString(dr["CCmTMName"]);
                        _outrecord.complaint = Db.ToString(dr["complaint"]);
                        _outrecord.MailShare = Db.ToString(dr["MailShare"]);
                        _outrecord.complaintdurarion = Db.ToString(dr["complaintdurarion"]);
                        _outrecord.EmailBody = Db.ToString(dr["EmailBody"]);
                        _outrecord.ColHtmlstring = Db.ToString(dr["ColHtmlstring"]);
                        _outrecord.VillageName = Db.ToString(dr["VillageName"]);
                        _outrecord.Zonal_Head_Mobno = Db.ToString(dr["Zonal_Head_Mobno"]);
                        _outrecord.Zonal_Head_email = Db.ToString(dr["Zonal_Head_email"]);
                        _outrecord.TM_Mobno = Db.ToString(dr["TM_Mobno"]);
                        _outrecord.CCM_Mobno = Db.ToString(dr["CCM_Mobno"]);
                        _outrecord.TM_email = Db.ToString(dr["TM_email"]);
                        _outrecord.CCM_email = Db.ToString(dr["CCM_email"]);
                        _outrecord.Dealer_Location = Db.ToString(dr["Dealer_Location"]);
                        _outrecord.Dlr_TM_CCM_mobile_numbers = Db.ToString(dr["Dlr_TM_CCM_mobile_numbers"]);
                        _outrecord.Service_mobile_numbers = Db.ToString(dr["Service_mobile_numbers"]);
                        _outrecord.Sales_mobile_numbers = Db.ToString(dr["Sales_mobile_numbers"]);
                       
                        _output.Add(_outrecord);
                    }
                    // GroupBy keeps dealers in first-seen order and keeps rows within a dealer in
                    // read order. For example, rows for dealers 7, 3, 7 give group 7 with two
                    // rows, then group 3 with one row.
                    query = _output.GroupBy(x => x.adm_dealer_id);
                    GetSMSConfiguration();
                    if (query != null)
                    {
                        lstData = new List<EmailSMSNotification>();
                        
                        foreach (var grp in query)
                        {
                            // One notification object per dealer. It collects that dealer's table
                            // rows and contact details.
                            var emailDto = new EmailSMSNotification();
                            
                            // The contact fields and EmailBody are overwritten on every pass, so
                            // the values from the group's last row are the ones that go out.
                            foreach (var item in grp)
                            {
                                emailDto.Area_Manager_email = item.Area_Manager_email;
                                emailDto.Area_Manager_Mobno = item.Area_Manager_Mobno;
                                emailDto.DealerEmail = item.DealerEmail;
                                emailDto.DealerMobno = item.DealerMobno;
                                emailDto.Service_Head_email = item.Service_Head_email;
                                emailDto.Zonal_Head_email = item.Zonal_Head_email;
                                emailDto.Zonal_Head_Mobno = item.Zonal_Head_Mobno;
                                emailDto.State_head_email = item.State_head_email;
                                emailDto.State_head_Mobno = item.State_head_Mobno;

                                // Appends this complaint's table row to the dealer's HTML. String
                                // concatenation treats a null Rows as empty, so the first pass
                                // simply starts the string.
                                emailDto.Rows = (emailDto.Rows + GetRow(item));
                
                                emailDto.EmailBody = item.EmailBody;
                                // Builds the SMS text, for example "Service       NAME
                                // TEHSIL, LOCATION        MOBILE    Open from  DURATION
                                // Thanks,Support Team". Every piece comes straight from the row.
                                string strsms = item.complaint_type + "       " + item.customer_name + "       " + item.tehsilName + ", " + item.Dealer_Location + "        " + item.mob_number +
                                    "    Open from  " + item.complaintdurarion + "      Thanks,Support Team";
                                // The match is exact and case-sensitive. A repeat call swaps the
                                // "Open from" duration for the words "Repeat Complaint", and every
                                // other value keeps the open-duration text.
                                if (item.complaint_received == "Repeat call")
                                {
                                    strsms = item.complaint_type + "       " + item.customer_name + "      " + item.tehsilName + ", " + item.Dealer_Location + "       " + item.mob_number +
                                                          "      Repeat Complaint       Thanks,Support Team";
                                }
                                
                                // SMS goes out only when the sales list is non-empty. This holds
                                // even for complaints that are then routed to the service list.
                                if (item.Sales_mobile_numbers != "")
                                {
                                    // Test mode blanks both lists before the checks below, so no
                                    // SMS is sent. This changes the DTO held in _output.
                                    if (IsTesting == 1)
                                    {
                                        item.Sales_mobile_numbers = "";
                                        item.Service_mobile_numbers = "";
                                    }
                                    // A complaint type of exactly "Sales Complaint" goes to the
                                    // sales numbers, and any other type goes to the service
                                    // numbers. One SMS is sent per complaint row, not per dealer,
                                    // so a dealer with three complaints produces three messages.
                                    if (item.complaint_type == "Sales Complaint")
                                    {
                                        if (item.Sales_mobile_numbers != "")

                                            SMSUtility.SendSMS_DLT(item.Sales_mobile_numbers, strsms, "1");
                                        
                                    }
                                    else
                                    {
                                        if (item.Service_mobile_numbers != "")

                                            SMSUtility.SendSMS_DLT(item.Service_mobile_numbers, strsms, "1");
                                        
                                    }
                                }
                                
                            }


                            // The dealer's rows are complete only after the inner loop, so the
                            // placeholder is filled once per dealer. If the body has no
                            // "[sap_Complaints_tr]", Replace returns it unchanged and the table is
                            // dropped.
                            string DynamicTr = emailDto.Rows;
                            emailDto.EmailBody = emailDto.EmailBody.Replace("[sap_Complaints_tr]", DynamicTr);
                            lstData.Add(emailDto);
                        }
                    }
                    // One call covers every dealer notification built above. Its return value
                    // becomes the method's result.
                    result = EmailUtility.SendEmailComplaints(lstData, IsTesting);
                   
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.GetComplaintForNotifications", ex);
            }


            return result;
        }
        /// <summary>
        /// Builds one table row of 16 cells in a fixed order, with every cell cut from the same
        /// ColHtmlstring template. String.Replace fills every occurrence of the placeholder, so a
        /// template holding it twice shows each value twice.
        /// </summary>
        public string GetRow(SAP_ComplaintListOutputdto input)
        {
           // ColHtmlstring holds the "[ColmunValue]" placeholder. With a template of
           // "<td>[ColmunValue]</td>" and a customer name of "A&B", the cell becomes
           // "<td>A&amp;B</td>". Values are HTML-encoded so that names or complaint text cannot
           // break the table markup.
           return "<tr>" + input.ColHtmlstring.Replace("[ColmunValue]", WebUtility.HtmlEncode(input.Mail_date)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]", WebUtility.HtmlEncode(input.customer_name)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]", WebUtility.HtmlEncode(input.mob_number)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.model_name)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.SerialNumber)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.purchase_date)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.hours_run)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.VillageName)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.tehsilName)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.Districtname)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.StateName)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.complaint_received)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.complaint)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.complaint_type)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.CCmTMName)) +
                                        input.ColHtmlstring.Replace("[ColmunValue]",WebUtility.HtmlEncode(input.MailShare)) +
                                        "</tr>";
        }
        /// <summary>
        /// Reads only the first row of usp_Get_SMS_Configuration. With no rows it returns a new
        /// SMSEntity whose fields keep their default values. Is_Active is true only when the column
        /// converts to 1, and any other value gives false.
        /// </summary>
        public SMSEntity GetSMSConfiguration()
        {
            SMSEntity params_x1 = new SMSEntity();
            // Empty parameter array: the procedure is called without arguments.
            DbParam[] _params = new DbParam[] { };


            DataTable _tableGetSMSConfiguration = Db.GetDataTable("usp_Get_SMS_Configuration", _params);
            if ((_tableGetSMSConfiguration != null && _tableGetSMSConfiguration.Rows.Count > 0))
            {
                DataRow _rowGetSMSConfiguration = _tableGetSMSConfiguration.Rows[0];
                params_x1.SMS_Contact_No = Db.ToString(_rowGetSMSConfiguration["SMS_Contact_No"]);
                params_x1.SMS_Gateway_API = Db.ToString(_rowGetSMSConfiguration["SMS_Gateway_API"]);
                params_x1.SMS_Gateway_ID = Db.ToInteger(_rowGetSMSConfiguration["SMS_Gateway_ID"]);
                params_x1.SMS_Template_Id = Db.ToString(_rowGetSMSConfiguration["SMS_Template_Id"]);
                params_x1.SMS_Gateway_Provider_Name = Db.ToString(_rowGetSMSConfiguration["SMS_Gateway_Provider_Name"]);
                params_x1.SMS_Text = Db.ToString(_rowGetSMSConfiguration["SMS_Text"]);
                params_x1.Is_Active = (Db.ToInteger(_rowGetSMSConfiguration["Is_Active"]) == 1);
                params_x1.Module = Db.ToString(_rowGetSMSConfiguration["Module"]);
            }
            return params_x1;
        }

        /// <summary>
        /// Returns the BulkInstert2 result, or 0 after logging any exception. A null SerialNumber
        /// throws on ToString and also ends in 0.
        /// </summary>
        public int InsertComplaintQueries(List<TractorQueriesInput> inp)
        {
            try
            {
                DataTable table = new DataTable();
                // Columns are positional. The object array added for each item must list values in
                // this same order. Moving one without the other misaligns data, or throws when a
                // value cannot convert to the DateTime columns Date and Created or the bool column
                // IsCorrect.
                table.Columns.AddRange(new DataColumn[] {
                new DataColumn("SerialNumber", typeof(string)),
                new DataColumn("Time", typeof(string)),
                new DataColumn("RequestType",  typeof(string)),
                new DataColumn("Date", typeof(DateTime)),
                new DataColumn("SparePart", typeof(string)),
                new DataColumn("Model", typeof(string)),
                new DataColumn("Producttype",typeof(string)),
                new DataColumn("Tehsil",typeof(string)),
                new DataColumn("District",typeof(string)),
                new DataColumn("City",typeof(string)),
                new DataColumn("State",typeof(string)),
                new DataColumn("MobileNumber",typeof(string)),
                new DataColumn("Email",typeof(string)),
                new DataColumn("Name",typeof(string)),
                new DataColumn("Person",typeof(string)),
                new DataColumn("Created",typeof(DateTime)),
                new DataColumn("Title",typeof(string)),
                new DataColumn("Message",typeof(string)),
                new DataColumn("Type",typeof(string)),
                new DataColumn("is_active",typeof(string)),
                new DataColumn("IsCorrect",typeof(bool))


                });
                // Distinct uses the item type's equality, so it drops only items that type counts
                // as equal.
                foreach (var emp in inp.Distinct())
                {
                    // Request fills RequestType, UserType fills Person and CreatedTime fills
                    // Created. is_active is always "Y" for every row.
                    table.Rows.Add(new object[] { emp.SerialNumber.ToString(), emp.Time, emp.Request, emp.Date, emp.SparePart, emp.Model, emp.Producttype,emp.Tehsil , emp.District,  emp.City, emp.State,emp.MobileNumber,
                                                           emp.Email, emp.Name, emp.UserType, emp.CreatedTime,emp.Title, emp.Message, emp.Type,"Y",emp.IsCorrect});
                }

                return Db.BulkInstert2("usp_sap_ComplaintQueries_ins_upd", table, "@tbl_enquiry_complaint", Common.Common.CmdTimeout);
            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.InsertComplaintQueries", ex);
                return 0;
            }
        }
        /// <summary>
        /// Follows the same pattern as InsertComplaintQueries for dealer enquiries and returns 0
        /// after logging any exception. A null DealerName or DealerCode throws on ToString and ends
        /// the same way.
        /// </summary>
        public int InsertDealerQueries(List<SampleFlatFileDealer> inp)
        {
            try
            {
                DataTable table = new DataTable();
                table.Columns.AddRange(new DataColumn[] {
                new DataColumn("RequestID", typeof(int)),
                new DataColumn("DealerName",  typeof(string)),
                new DataColumn("DealerCode", typeof(string)),
                new DataColumn("DealerCity",  typeof(string)),
                new DataColumn("DealerEmailID", typeof(string)),
                new DataColumn("CustomerName", typeof(string)),
                new DataColumn("CustomerNumber",typeof(string)),
                new DataColumn("CustomerState",typeof(string)),
                new DataColumn("CustomerDistrict",typeof(string)),
                new DataColumn("CustomerTehsil",typeof(string)),
                new DataColumn("CustomerMessage",typeof(string)),
                new DataColumn("ErrorMessage",typeof(string)),
                new DataColumn("IsCorrect",typeof(bool)),
                new DataColumn("EnquiryDate",typeof(DateTime))

                });

                
                foreach (var emp in inp.Distinct())
                {
                    // ErrorMessage is always passed as null. RequestID must convert to int and
                    // EnquiryDate to DateTime, or Rows.Add throws and the method returns 0.
                    table.Rows.Add(new object[] {   emp.RequestID,emp.DealerName.ToString(), emp.DealerCode.ToString(), emp.DealerCity, emp.DealerEmailID, emp.CustomerName,
                                                           emp.CustomerNumber, emp.CustomerState, emp.CustomerDistrict,emp.CustomerTehsil, emp.CustomerMessage, null,emp.IsCorrect,emp.EnquiryDate});
                }

                return Db.BulkInstert2("usp_cc_save_dealer_data", table, "@tbl_dealer", Common.Common.CmdTimeout);
            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.usp_cc_save_dealer_data", ex);
                return 0;
            }
        }
       
        /// <summary>
        /// Takes no input; the procedure runs with no parameters. Returns Db.Insert's result, or 0
        /// after logging an exception.
        /// </summary>
        public int InsertDataFromCDMSToCallCenter()
        {
            try
            {
                log.Info("Started SAP.InsertDataFromCDMSToCallCenter...........");

                return Db.Insert("usp_cc_save_cc_customer_connect_enquiry", null, true, Common.Common.WebServiceTimeout);
            }
            catch (System.Exception ex)
            {
                log.Error("Error in SAP.InsertDataFromCDMSToCallCenter", ex);
                return 0;
            }
        }

        /// <summary>
        /// Has no try/catch, so a null array or a failed insert throws to the caller. Every column
        /// is a string and values go in without conversion. Name1 fills customer_name.
        /// </summary>
        public int SaveInstitutionalAck(Institutional_Ack[] list)
        {
            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[] {
                new DataColumn("customer_number", typeof(string)),
                new DataColumn("customer_name",  typeof(string)),
                new DataColumn("billing_document", typeof(string)),
                new DataColumn("serial_number",  typeof(string)),
                new DataColumn("material_number", typeof(string)),
                new DataColumn("sales_district",  typeof(string)),
                new DataColumn("region",typeof(string)),
                new DataColumn("description", typeof(string)),
                new DataColumn("district",typeof(string)),
                new DataColumn("telephone",typeof(string)),
                new DataColumn("billing_date",typeof(string)),
                new DataColumn("ack_date",typeof(string)),
                new DataColumn("status",typeof(string)),
            });
            // Adds one row per array element with no de-duplication, unlike the Insert methods
            // that call Distinct.
            foreach (Institutional_Ack emp in list)
            {
                table.Rows.Add(new object[] { emp.CustomerNumber, emp.Name1, emp.BillingDocument, emp.SerialNumber, emp.MaterialNumber, emp.SalesDistrict,
                                                    emp.Region, emp.Description, emp.District, emp.Telephone, emp.BillingDate, emp.AckDate, emp.Status});
            }

            return Db.BulkInstert2("usp_sap_institutional_sale_ins_upd", table, "@tbl_instack", Common.Common.CmdTimeout);

        }
        /// <summary>
        /// Writes through DbPf04 rather than Db and has no try/catch, so errors reach the caller.
        /// Column names are snake_case, and plant follows document_date, which differs from
        /// SaveGSTInwards' order. Neither the table layout nor the value array can be shared
        /// between the two methods.
        /// </summary>
        public int SaveGSTOutward(GSTOutwards[] list)
        {
            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[] {
                new DataColumn("name1", typeof(string)),
                new DataColumn("document_no",  typeof(string)),
                new DataColumn("tax_ps", typeof(string)),
                new DataColumn("posting_date",  typeof(string)),
                new DataColumn("doc_type", typeof(string)),
                new DataColumn("base_tax_amt",  typeof(string)),
                new DataColumn("cgst_amt",typeof(string)),
                new DataColumn("sgst_amt", typeof(string)),
                new DataColumn("igst_amt",typeof(string)),
                new DataColumn("cess_amt",typeof(string)),
                new DataColumn("total_tax_amt",typeof(string)),
                new DataColumn("invoice_amt",typeof(string)),
                new DataColumn("sg_text",typeof(string)),
                new DataColumn("assignment", typeof(string)),
                new DataColumn("ref_key1", typeof(string)),
                new DataColumn("ref_key2",  typeof(string)),
                new DataColumn("igst_percent", typeof(string)),
                new DataColumn("cgst_percent", typeof(string)),
                new DataColumn("cess_percent", typeof(string)),
                new DataColumn("sgst_percent", typeof(string)),
                new DataColumn("profit_center", typeof(string)),
                new DataColumn("hsc_sac", typeof(string)),
                new DataColumn("xblnr",typeof(string)),
                new DataColumn("ven_gst_no",typeof(string)),
                new DataColumn("document_date",typeof(string)),
                new DataColumn("plant",typeof(string)),
                new DataColumn("bktxt",typeof(string)),
                new DataColumn("place_of_supply",typeof(string)),
                new DataColumn("gl_acc",typeof(string)),
                new DataColumn("material",typeof(string)),
                new DataColumn("material_text",typeof(string)),
                new DataColumn("customer_account",typeof(string)),
                new DataColumn("original_invoice",typeof(string)),
                new DataColumn("document_entry_date",typeof(string)),
                new DataColumn("xblnr_alt_og",typeof(string)),
                new DataColumn("xblnr_alt_og_dt",typeof(string)),
                new DataColumn("gstin",typeof(string)),
            });
            // Each array fills the 37 columns above by position. Amounts, percentages and dates
            // are carried as strings with no conversion in this method.
            foreach (GSTOutwards emp in list)
            {
                table.Rows.Add(new object[] { emp.Name1, emp.DocumentNo, emp.TaxPS, emp.PostingDate, emp.DocType, emp.BaseTaxAmt,
                                                    emp.CGST_Amt, emp.SGST_Amt, emp.IGST_Amt, emp.CESS_Amt, emp.Total_Tax_Amt, emp.InvoiceAmt,emp.SGTEXT,emp.Assignment, emp.RefKey1, emp.RefKey2
                                                    ,emp.IGST_Percent, emp.CGST_Percent, emp.CESS_Percent, emp.SGST_Percent, emp.ProfitCenter, emp.HSC_SAC, emp.XBLNR,emp.VenGSTNo,emp.DocumentDate
                                                    , emp.Plant, emp.BKTXT, emp.PlaceOfSupply, emp.GL_Acc,emp.Material, emp.Material_Text, emp.Customer_Account
                                                    , emp.Original_Invoice, emp.Document_Entry_Date, emp.XBLNR_ALT_OG, emp.XBLNR_ALT_OG_DT, emp.GSTIN});
            }

            return DbPf04.BulkInstert2("usp_sap_customer_gst_out_ins_upd", table, "@tbl_cust_gst_out", Common.Common.CmdTimeout);

        }
        /// <summary>
        /// Unlike SaveGSTOutward, this method logs any exception and returns 0. Its 39 columns
        /// include Tagging_RCM, Vendor_Account and XBLNR_ALT, which the outward table lacks.
        /// </summary>
        public int SaveGSTInwards(GSTInwards[] list)
        {
            try
            {
                log.Info("Started SAP.SaveGSTInwards...........");
                DataTable table = new DataTable();
                table.Columns.AddRange(new DataColumn[] {
                new DataColumn("Name1", typeof(string)),
                new DataColumn("DocumentNo",  typeof(string)),
                new DataColumn("TaxPS", typeof(string)),
                new DataColumn("PostingDate",  typeof(string)),
                new DataColumn("DocType", typeof(string)),
                new DataColumn("BaseTaxAmt",  typeof(string)),
                new DataColumn("CGST_Amt",typeof(string)),
                new DataColumn("SGST_Amt", typeof(string)),
                new DataColumn("IGST_Amt",typeof(string)),
                new DataColumn("CESS_Amt",typeof(string)),
                new DataColumn("Total_Tax_Amt",typeof(string)),
                new DataColumn("InvoiceAmt",typeof(string)),
                new DataColumn("SGTEXT",typeof(string)),
                new DataColumn("Assignment", typeof(string)),
                new DataColumn("RefKey1", typeof(string)),
                new DataColumn("RefKey2",  typeof(string)),
                new DataColumn("IGST_Percent", typeof(string)),
                new DataColumn("CGST_Percent", typeof(string)),
                new DataColumn("CESS_Percent", typeof(string)),
                new DataColumn("SGST_Percent", typeof(string)),
                new DataColumn("ProfitCenter", typeof(string)),
                new DataColumn("HSC_SAC", typeof(string)),
                new DataColumn("XBLNR",typeof(string)),
                new DataColumn("VenGSTNo",typeof(string)),
                new DataColumn("DocumentDate",typeof(string)),
                new DataColumn("BKTXT",typeof(string)),
                new DataColumn("PlaceOfSupply",typeof(string)),
                new DataColumn("GL_Acc",typeof(string)),
                new DataColumn("Material",typeof(string)),
                new DataColumn("Material_Text",typeof(string)),
                new DataColumn("Tagging_RCM",typeof(string)),
                new DataColumn("Original_Invoice",typeof(string)),
                new DataColumn("Plant",typeof(string)),
                new DataColumn("Vendor_Account",typeof(string)),
                new DataColumn("Document_Entry_Date",typeof(string)),
                new DataColumn("XBLNR_ALT",typeof(string)),
                new DataColumn("XBLNR_ALT_OG",typeof(string)),
                new DataColumn("XBLNR_ALT_OG_DT",typeof(string)),
                new DataColumn("GSTIN",typeof(string)),
            });
                // Values map by position onto the 39 columns. Plant comes after Original_Invoice
                // here, not after DocumentDate as in the outward table.
                foreach (GSTInwards emp in list)
                {
                    table.Rows.Add(new object[] { emp.Name1, emp.DocumentNo, emp.TaxPS, emp.PostingDate, emp.DocType, emp.BaseTaxAmt,
                                                    emp.CGST_Amt, emp.SGST_Amt, emp.IGST_Amt, emp.CESS_Amt, emp.Total_Tax_Amt, emp.InvoiceAmt,emp.SGTEXT,emp.Assignment, emp.RefKey1, emp.RefKey2
                                                    ,emp.IGST_Percent, emp.CGST_Percent, emp.CESS_Percent, emp.SGST_Percent, emp.ProfitCenter, emp.HSC_SAC, emp.XBLNR,emp.VenGSTNo,emp.DocumentDate
                                                    , emp.BKTXT, emp.PlaceOfSupply, emp.GL_Acc,emp.Material, emp.Material_Text, emp.Tagging_RCM
                                                    , emp.Original_Invoice, emp.Plant,emp.Vendor_Account, emp.Document_Entry_Date, emp.XBLNR_ALT, emp.XBLNR_ALT_OG, emp.XBLNR_ALT_OG_DT, emp.GSTIN });
                }

                // Uses DbPf04, the same handle SaveGSTOutward uses.
                return DbPf04.BulkInstert2("usp_sap_customer_gst_in_ins_upd", table, "@tbl_cust_gst_in", Common.Common.CmdTimeout);

            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.SaveGSTInwards", ex);
                return 0;
            }


        }
    }
}
