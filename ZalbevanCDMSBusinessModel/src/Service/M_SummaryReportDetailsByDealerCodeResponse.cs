/*
 * Figures for dealer summaries and monthly dealer reports.
 * M_SummaryReportDetailsByDealerCodeResponse holds one dealer's billing, installation, enquiry and
 * stock figures, each paired with a _Current counterpart. M_MonthlyDealerReport_Response is one
 * report row with plan, actual and count figures plus branch data. M_MonthlyDealerReport_Entity
 * bundles a list of those rows with an ExcelPath string.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_SummaryReportDetailsByDealerCodeResponse
    {
        /// <summary>
        /// Billing fields are decimal amounts, while installations, enquiries and stock are integer
        /// counts.
        /// </summary>
        public decimal Tractor_Billing { get; set; }
        public int Tractor_Installation { get; set; }
        public int Enquiry_Cold { get; set; }
        public int Enquiry_Warm { get; set; }
        public int Enquiry_Closed { get; set; }
        public int Enquiry_Hot { get; set; }
        public decimal Spares_Billing { get; set; }
        public decimal XM_Oil_Billing { get; set; }
        public int Tractor_InStock { get; set; }


        /// <summary>
        /// Each field here mirrors an earlier one, with a _Current suffix. The type does not say
        /// which period each set covers.
        /// </summary>
        public decimal Tractor_Billing_Current { get; set; }
        public int Tractor_Installation_Current { get; set; }
        public int Enquiry_Cold_Current { get; set; }
        public int Enquiry_Warm_Current { get; set; }
        public int Enquiry_Closed_Current { get; set; }
        public int Enquiry_Hot_Current { get; set; }
        public decimal Spares_Billing_Current { get; set; }
        public decimal XM_Oil_Billing_Current { get; set; }
        public int Tractor_InStock_Current { get; set; }
    }

    public class M_MonthlyDealerReport_Response
    {

        /// <summary>
        /// Spares and oil figures come in plan, actual and retail groups, with mixed naming. All of
        /// them are decimals.
        /// </summary>
        public decimal Spares_Plan { get; set; }
        public decimal Spares_Actual { get; set; }
        public decimal Spares_Retail_Amount { get; set; }
        public decimal OilPlan { get; set; }
        public decimal XM_Oil_actual { get; set; }
        public decimal XM_Oil_Retail_Unit { get; set; }
        public decimal Warranty { get; set; }
        public int FreeServices { get; set; }
        public int UnderWarrantyRepair { get; set; }
        public int TotalJobs { get; set; }
        public int DoorSteps { get; set; }
        public int SameDayService { get; set; }
        public decimal EngineOverHaulBilling { get; set; }
        public int NoEngineOverHaul { get; set; }
        public int No_SfS_Count { get; set; }
        public int Repeat_Jobs { get; set; }
        public int No_SfS_Cust { get; set; }
        public decimal Sfs_Spare_Retail { get; set; }
        public decimal SFSXMOilRetail { get; set; }
        public int NoSC5 { get; set; }
        public int NoSC5Customer { get; set; }
        public decimal SC5SparesRetail { get; set; }
        public decimal SC5XMOilRetail { get; set; }
        public int FDFL { get; set; }


        public int PW_Service { get; set; }
        public int PW_Repair { get; set; }
        public int NoTractotors { get; set; }
        public int NoTransaction { get; set; }

        /// <summary>
        /// Branch count and location are carried on every row rather than on the wrapper.
        /// </summary>
        public int BranchCount { get; set; }
        public string BranchLocation { get; set; }
    }

    public class M_MonthlyDealerReport_Entity
    {
        /// <summary>
        /// Not initialised, so it stays null until assigned.
        /// </summary>
        public List<M_MonthlyDealerReport_Response> objLstResponse { get; set; }
        public string ExcelPath { get; set; }

    }
}
