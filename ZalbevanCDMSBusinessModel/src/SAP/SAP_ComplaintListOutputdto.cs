 
/*
 * Two flat carriers for complaint notifications. SAP_ComplaintListOutputdto holds one complaint
 * row with its dealer, the mobile numbers and emails of the managers linked to it, customer and
 * machine details, and the EmailBody and ColHtmlstring text for the message. EmailSMSNotification
 * holds a subset of the same contacts along with Rows, Message and EmailBody for one outgoing
 * notice. Both are plain auto-properties with no logic, so any building of rows into a body
 * happens in their callers.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_ComplaintListOutputdto
    {
        /// <summary>
        /// adm_dealer_id is the only integer on the complaint row and defaults to 0.
        /// </summary>
        public int adm_dealer_id { get; set; }
        public string DealerEmail { get; set; }
        public string DealerMobno { get; set; }
        public string VillageName { get; set; }
        /// <summary>
        /// Several fields are named for many numbers, yet each is one string, so any list must be
        /// held as delimited text.
        /// </summary>
        public string Dlr_TM_CCM_mobile_numbers { get; set; }
        public string Service__Zonal_State_mobno { get; set; }
        public string Sales_mobile_numbers { get; set; }
        public string Service_mobile_numbers { get; set; }
        public string Area_Manager_Mobno { get; set; }
        public string Service_Head_Mobno { get; set; }
        public string State_head_Mobno { get; set; }
        public string Area_Manager_email { get; set; }
        public string Service_Head_email { get; set; }
        public string tehsilName { get; set; }
        public string State_head_email { get; set; }


        /// <summary>
        /// Dates, hours run and duration are strings, so they are shown as given and no date
        /// arithmetic happens here.
        /// </summary>
        public string Mail_date { get; set; }
        public string complaint_no { get; set; }
        public string customer_name { get; set; }
        public string mob_number { get; set; }
        public string model_name { get; set; }
        public string SerialNumber { get; set; }
        public string purchase_date { get; set; }
        public string hours_run { get; set; }
        public string Districtname { get; set; }
        public string StateName { get; set; }
        public string complaint_received { get; set; }
        public string complaint_type { get; set; }
        public string CCmTMName { get; set; }

        public string complaint { get; set; }
        public string MailShare { get; set; }

        public string complaintdurarion { get; set; }

        /// <summary>
        /// ColHtmlstring is a separate string from EmailBody, and this type does not join them.
        /// </summary>
        public string EmailBody { get; set; }
        public string ColHtmlstring { get; set; }

        public string Zonal_Head_Mobno { get; set; }

        public string Zonal_Head_email { get; set; }

        public string TM_Mobno { get; set; }
        public string CCM_Mobno { get; set; }

        public string TM_email { get; set; }
        public string CCM_email { get; set; }

        public string Dealer_Location { get; set; }
    }
    /// <summary>
    /// Keeps the dealer and manager contacts, EmailBody and complaintdurarion from the complaint
    /// row, leaves out the customer, machine and TM and CCM fields, and adds Rows and Message.
    /// </summary>
    public class EmailSMSNotification
    {
        public string DealerEmail { get; set; }
        public string DealerMobno { get; set; }
        public string Area_Manager_Mobno { get; set; }
        public string Service_Head_Mobno { get; set; }
        public string State_head_Mobno { get; set; }
        public string Area_Manager_email { get; set; }
        public string Service_Head_email { get; set; }
        public string Zonal_Head_Mobno { get; set; }

        public string Zonal_Head_email { get; set; }

        public string Rows { get; set; }
        public string Message { get; set; }
        public string State_head_email { get; set; }

        public string EmailBody { get; set; }

        public string complaintdurarion { get; set; }

    }

}
