/*
 * Gathers a job card's header details, customer and failure data, and its parts, jobs and
 * complaints into one settable object with no behaviour of its own. Complaint entries use a type
 * from the Service namespace.
 */
using Zalbevan.CDMS.BusinessModel.Service;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Spare_Jobcard
    {
        public int JobcardId { get; set; }
        public string JobcardNo { get; set; }
        public string CustomerName { get; set; }
        public string ChasisNo { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// The dates in this class are plain strings, so it enforces no format and does no parsing.
        /// </summary>
        public string JobcardDate { get; set; }
        public string MobileNo { get; set; }
        public string AWDDDate { get; set; }
        public string CustomerDistrict { get; set; }
        public string CustomerVillage { get; set; }
        public int FailureOperationId { get; set; }
        public string FailureDate { get; set; }
        public int FailureHours { get; set; }
        public int HoursDriven { get; set; }
        public int ServiceTypeId { get; set; }
        public int ServiceSubTypeId { get; set; }
        public int DefectType { get; set; }

        public bool isvalidChasisNo { get; set; }
        public string JobcardCloseDate { get; set; }
        public int WarrantyType { get; set; }
        /// <summary>
        /// The lists start empty so items can be added at once, but their setters still allow
        /// replacement with null.
        /// </summary>
        public List<M_Spare_Jobcard_Part> Spares { get; set; } = new List<M_Spare_Jobcard_Part>();
        public List<M_Spare_Jobcard_Job> Jobs { get; set; } = new List<M_Spare_Jobcard_Job>();

        public List<M_JobCardComplaint> Complaints { get; set; } = new List<M_JobCardComplaint>();

        public string SyncId { get; set; }
        public bool isClaimAllowed { get; set; }
        public bool isPDIJobCard { get; set; }
    }
}
