/*
 * Flat report rows and paging wrappers for dealer reports: sales orders, installations, service
 * job cards, spare-part invoices, service-due follow-ups and service notifications, plus a small
 * GeneralEntity record. None of them holds logic; code elsewhere fills each one and reads it back
 * field by field, so the property names and types are the contract. Most dates are strings, so no
 * parsing or time-zone handling happens in these types, and their format is whatever the filling
 * code writes.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.DealerReports
{
    /// <summary>
    /// One row of a sales-order report. Money fields such as InvPrice, AmountPaid and YettoPay are
    /// strings, so no arithmetic between them is possible without parsing first.
    /// </summary>
    public class M_DealerReports
    { 
        /// <summary>
        /// The only numeric field in the row; it reads 0 when the source leaves it unset.
        /// </summary>
        public int trn_sale_order_id { get; set; }
        public string enquiryno { get; set; }
        public string DealerCode { get; set; }
        public string DealerName { get; set; }
        public string Location { get; set; }
        public string Material { get; set; }

        public string ModelCode { get; set; }
        public string SerialNo { get; set; }
        public string DeliveryDate { get; set; }
        public string FinalBank { get; set; }
        public string DisbursementDate { get; set; }
        public string Agency { get; set; }

        public string InvPrice { get; set; }

        public string AmountPaid { get; set; }

        public string YettoPay { get; set; }
        public string Village { get; set; }
        public string Tehsil { get; set; }

        public string District { get; set; }
        public string CustomerName { get; set; }
        public string Mobilenumber { get; set; }
        public string State { get; set; }

        public string Salesman { get; set; }
        public string SalesmanMobile { get; set; }
        public string Branch { get; set; }
        public string SaleOrderNo { get; set; }
        public string SaleOrderDate { get; set; }
        public string enquiry_date { get; set; }

    }
    /// <summary>
    /// Installation record tied to a ChassisNo and a DealerCode, with every field a string.
    /// </summary>
    public class M_DealerInstallationReport
    {
        public string DeliveryDate { get; set; }
        public string CustomerName { get; set; }
        public string ChassisNo { get; set; }
        public string MobileNo { get; set; }
        public string InstallerName { get; set; }
        public string InstallationDate { get; set; }
        public string DealerCode { get; set; }
    }
    /// <summary>
    /// Job-card report row that mixes nullable and non-nullable numbers. Nullable fields such as
    /// EstimatedCost, parts_amount and next_due_hours can carry no value, while the plain decimals
    /// from Labour_Non_Bill onward read 0 when unset, so a zero in them cannot be told apart from a
    /// missing value.
    /// </summary>
    public class M_ServiceJobCardReport
    {
        public string oem_dealer_code { get; set; }
        public string Location { get; set; }
        public string jobcard_no { get; set; }
        public string jobcard_date { get; set; }
        public string chasis_no { get; set; }

        /// <summary>
        /// Null means no repair time was given, which is distinct from 0 hours.
        /// </summary>
        public int? repair_time_hours { get; set; }
        public string ServiceType { get; set; }
        public string ServiceSubType { get; set; }
        public string ServiceAdvisor { get; set; }
        public string compl_description { get; set; }
        public decimal? EstimatedCost { get; set; }
        public string exp_delivery_date { get; set; }
        public string TechnicianName { get; set; }
        public string jobcard_type { get; set; }
        public string jobcard_close_date { get; set; }
        public string next_due_date { get; set; }
        public int? next_due_hours { get; set; }
        public string invoice_type { get; set; }
        public string invoice_no { get; set; }
        public string date_invoiced { get; set; }
        public decimal? parts_amount { get; set; }
        public decimal? labour_amount { get; set; }
        public string DealerBranchName { get; set; }
        public string repeat_job { get; set; }

        public string CustomerCode { get; set; }
        public string firstname { get; set; }

        public string fathername { get; set; }
        public string Village { get; set; }
        public string Post { get; set; }
        public string Tehsil { get; set; }
        public string District { get; set; }
        public string STATE { get; set; }
        public string mob_number { get; set; }
        public string ModelName { get; set; }
        public string MaterialCode { get; set; }
        public decimal? InvoiceValue { get; set; }
        public string stand_by { get; set; }
        public string brought_by { get; set; }
        public string CustomerComplaints { get; set; }
        public string Labour { get; set; }
        public string ComplainCategory { get; set; }
        public string JobDescription { get; set; }
        public string ComplaintDescription { get; set; }
        public string AreaOffice { get; set; }

        public string Zone { get; set; }
        public string CCM { get; set; }
        public string ZSM { get; set; }
        /// <summary>
        /// Non-nullable, so a missing value reads 0m and sums over these fields stay defined
        /// without null checks.
        /// </summary>
        public decimal Labour_Non_Bill { get; set; }
        public decimal Parts_Non_Bill { get; set; }
        public string SCCM { get; set; }
        public string Parts { get; set; }
        public string Parts_Desc { get; set; }
       
        public int? Delieveries { get; set; }
        public string Application_time_failure { get; set; }
        public string JCStatus { get; set; }
        public decimal warranty { get; set; }
        public decimal lubricants { get; set; }
        public decimal labour_paid_job { get; set; }
        public decimal labour_free_warranty_job { get; set; }
        public decimal sublet { get; set; }
        /// <summary>
        /// Total is stored, not computed from warranty, lubricants, labour and sublet, so nothing
        /// here keeps it equal to their sum.
        /// </summary>
        public decimal Total { get; set; }
        public string DealerCode { get; set; }
        
    }
   
    /// <summary>
    /// Loose record with one name, one code and four int ids. Which ids matter depends on the
    /// caller, and unset ids read 0.
    /// </summary>
    public class GeneralEntity
    {
        public string Name { get; set; }
        public int ZoneId { get; set; }
        public int ServiceId { get; set; }
        public int CompId { get; set; }
        public int ModelId { get; set; }
        public string Code { get; set; }
    }

    /// <summary>
    /// Invoice line that uses float for amounts and rates, so a value like 0.1 is held only
    /// approximately. net_value is a string, unlike the other amounts.
    /// </summary>
    public class M_SpareInvoice
    {
        public string invoice_no { get; set; }
        public string invoice_date { get; set; }
        public string dealer_code { get; set; }
        public float billed_value { get; set; }
        public float net_invoice_value { get; set; }

        public string bill_type { get; set; }
        public string material { get; set; }
        public float quanitiy { get; set; }
        public string net_value { get; set; }
        public float gross_value { get; set; }
        public float tax_percent_cgst { get; set; }
        public float tax_percent_sgst { get; set; }
        public float tax_value_cgst { get; set; }
        public float tax_value_sgst { get; set; }
        public float tax_percent_igst { get; set; }
        public float tax_value_igst { get; set; }
        public string hsn_code { get; set; }
    }
    /// <summary>
    /// Same fields as M_SpareInvoice, but amounts are decimal and hold exact base-10 values. The
    /// tax fields are nullable, so a tax that does not apply can be null rather than 0.
    /// </summary>
    public class M_SpareInvoiceNew
    {
        public string invoice_no { get; set; }
        public string invoice_date { get; set; }
        public string dealer_code { get; set; }
        public decimal billed_value { get; set; }
        public decimal net_invoice_value { get; set; }

        public string bill_type { get; set; }
        public string material { get; set; }
        public decimal quanitiy { get; set; }
        public string net_value { get; set; }
        public decimal gross_value { get; set; }
        public decimal? tax_percent_cgst { get; set; }
        public decimal? tax_percent_sgst { get; set; }
        public decimal? tax_value_cgst { get; set; }
        public decimal? tax_value_sgst { get; set; }
        public decimal? tax_percent_igst { get; set; }
        public decimal? tax_value_igst { get; set; }
        public string hsn_code { get; set; }
    }

    /// <summary>
    /// Page wrapper. TotalRecords and NoOfRecords are plain ints set by the filling code, and
    /// nothing here ties either one to the list's Count.
    /// </summary>
    public class ServiceDueReportModels
    {
        public List<ServiceDueReportList> ServiceDueReportList { get; set; }
        public int TotalRecords { get; set; }
        public int NoOfRecords { get; set; }
    }
    public class ServiceDueReportList
    {
        public string CustomerName { get; set; }
        public string District { get; set; }
        public string Village { get; set; }
        public string Tehsil { get; set; }
        public string CustomerMobile { get; set; }
        public string ServiceDueDate { get; set; }
        public string Model { get; set; }
        public string ChassisNumber { get; set; }
        public string DealerCode { get; set; }
        public string StateName { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// Int32 counts and hours read 0 when unset, so a missing reading and a true zero look the
        /// same.
        /// </summary>
        public Int32 LastJobCardHours { get; set; }
        public string LastServiceDate { get; set; }
        public Int32 NextDueHours { get; set; }
        public string Comments { get; set; }
        public Int32 FollowUpCounts { get; set; }
        public string LastServiceType { get; set; }
    }

    /// <summary>
    /// Notification row with DateTime fields, which read DateTime.MinValue when unset.
    /// </summary>
    public class ServiceNotificationReport
    {
        public int ServiceId { get; set; }
        public string DealerCode { get; set; }
        public string StateName { get; set; }
        public string CustomerName { get; set; }
        public string CustomerMobile { get; set; }
        public DateTime ActivityDate { get; set; }
        public string ActivityLocation { get; set; }
        public string ActivityType { get; set; }
        public DateTime SMSTime { get; set; }
        public string SMSLanguage { get; set; }
    }
    /// <summary>
    /// Same fields as ServiceNotificationReport, but ActivityDate and SMSTime are strings, so the
    /// date text passes through exactly as given.
    /// </summary>
    public class ServiceNotificationReportNew
    {
        public int ServiceId { get; set; }
        public string DealerCode { get; set; }
        public string StateName { get; set; }
        public string CustomerName { get; set; }
        public string CustomerMobile { get; set; }
        public string ActivityDate { get; set; }
        public string ActivityLocation { get; set; }
        public string ActivityType { get; set; }
        public string SMSTime { get; set; }
        public string SMSLanguage { get; set; }
    }
    /// <summary>
    /// Page wrapper over the DateTime variant, ServiceNotificationReport, not the string one. Its
    /// counts are set independently of the list.
    /// </summary>
    public class ServiceNotificationReportTotal
    {
        public IList<ServiceNotificationReport> ServiceNotification { get; set; }
        public int TotalRecords { get; set; }
        public int NoOfRecords { get; set; }
    }
}
