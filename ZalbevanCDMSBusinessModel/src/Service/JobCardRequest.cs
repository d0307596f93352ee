/*
 * Request and response shapes for creating service jobcards, adding jobcard accessories, recording
 * readiness, deleting jobcard files and deleting jobs at invoice. The add, readiness and delete
 * requests derive from M_BaseData, and the two response types carry only an integer Result.
 * Collection properties start as empty lists, so a freshly built request can be iterated or added
 * to without a null check.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_AddServiceJobCard : M_BaseData
    {
        public int ReceiveId { get; set; }
        public string ChasisNo { get; set; }
        public string PDIDate { get; set; }
        public int HoursUsed { get; set; }
        public string PDIStatus { get; set; }
        public string Remarks { get; set; }
        public int MechanicId { get; set; }
        public int BayId { get; set; }
        public int PDITypeId { get; set; }
        public string DriverName { get; set; }
        public List<M_OE_Item> OEItems { get; set; } = new List<M_OE_Item>();
        public List<M_Dealer_Checklist> CheckListIds { get; set; } = new List<M_Dealer_Checklist>();
    }

    public class M_AddServiceJobCardResponse
    {
        public int Result { get; set; }
    }

    public class M_AddServiceJobCardStage1Accessory : M_BaseData
    {
        public int JobCardAccessoryId { get; set; }
        public int JobCardId { get; set; }
        public int AccessoryId { get; set; }
        public int QTY { get; set; }
        public string Message { get; set; }
        public int FilesCnt { get; set; }
        /// <summary>
        /// FilesCnt is a separate count next to the Files string, and nothing here ties the two
        /// together, so whoever fills one must set the other to match.
        /// </summary>
        public string Files { get; set; }
        public string Context { get; set; }
    }

    public class M_AddServiceReadiness : M_BaseData
    {
        public int Id { get; set; }
        public string ReadinessDate { get; set; }
        /// <summary>
        /// IsAccessoriesFit is typed as a string rather than a bool, and CheckList and
        /// AccessoriesList are single strings rather than collections.
        /// </summary>
        public string IsAccessoriesFit { get; set; }
        public string CheckList { get; set; }
        public string AccessoriesList { get; set; }
    }

    public class M_AddServiceReadinessResponse
    {
        public int Result { get; set; }
    }

    public class M_DeleteJobcardFileRequest : M_BaseData
    {
        public string Context { get; set; }
        public int ContextId { get; set; }
        /// <summary>
        /// IsImage is a string flag, not a bool.
        /// </summary>
        public string IsImage { get; set; }
        public List<M_JobcardFile> Files { get; set; } = new List<M_JobcardFile>();
    }

    /// <summary>
    /// Pairs a FileId with its FilePath, so each entry in a delete request names both the record
    /// and its stored location.
    /// </summary>
    public class M_JobcardFile
    {
        public int FileId { get; set; }
        public string FilePath { get; set; }
    }

    public class M_DeleteJobsAtInvoiceRequest : M_BaseData
    {
        public int DescriptionId;
        public int JobCardId { get; set; }
        public int JobId { get; set; }
        public int OperationId { get; set; }
    }
}
