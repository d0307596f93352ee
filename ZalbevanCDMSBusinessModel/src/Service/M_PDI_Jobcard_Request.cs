/*
 * Request and response models for submitting PDI jobcards. The request, built on M_BaseData,
 * carries a list of M_PDI_Jobcard entries. Each entry has mechanic and bay ids, a start date
 * string, hours used, and lists of jobs, OE items and parts. The response reports a result code
 * and message against a PDIId. None of the lists here has an initializer, so each is null until
 * set.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_PDI_Jobcard_Request : M_BaseData
    {
        public List<M_PDI_Jobcard> PDIList { get; set; }
    }

    public class M_PDI_Jobcard
    {
        public int PDIId { get; set; }
        public int MechanicId { get; set; }
        public int BayId { get; set; }
        public int DefectType { get; set; }
        public string ServiceStartDate { get; set; }
        public int HoursUsed { get; set; }
        public List<M_PDI_Jobcard_Job> Jobs { get; set; }
        public List<Sales.M_OE_Item> OEItems { get; set; }
        public List<M_PDI_Jobcard_Part> Parts { get; set; }
    }

    public class M_PDI_Jobcard_Job
    {
        public int OperationCodeId { get; set; }
        public int JobDescriptionId { get; set; }
        /// <summary>
        /// Sublet and OERelated are strings next to integer ids, so their accepted values are set
        /// by the caller, not by this type.
        /// </summary>
        public string Sublet { get; set; }
        public int SubletId { get; set; }
        public string OERelated { get; set; }
        public int OEItemTypeId { get; set; }
        public int OEMakeId { get; set; }
        public string OEDescription { get; set; }
        public string OESerialNo { get; set; }
        public int aggregate_id { get; set; }
        public int customer_complaint_id { get; set; }
        public string observations { get; set; }
        public int labour_code { get; set; }
        /// <summary>
        /// observations_id is a string, while every other id field in this class is an integer.
        /// </summary>
        public string observations_id { get; set; }
    }

    public class M_PDI_Jobcard_Part
    {
        public int PartId { get; set; }
        /// <summary>
        /// IsLocal is a string, not a bool.
        /// </summary>
        public string IsLocal { get; set; }
        public int Qty { get; set; }
    }

    public class M_PDI_Jobcard_Response
    {
        public int PDIId { get; set; }
        public int Result { get; set; }
        public string Message { get; set; }
    }
}
