/*
 * Describes saving Process LR entries and reading them back. M_Save_Process_LR_Request wraps a
 * list of entries, each with a long SyncId, an optional ProcessLRId and its own claim list.
 * M_Save_Process_LR_Response repeats SyncId next to the resulting id, number, status and message,
 * and SyncId is the only field that ties a response back to its entry. The history, request, file
 * and image classes describe one LR with its claims and image URLs.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_Save_Process_LR_Request : M_BaseData
    {
        /// <summary>
        /// This list has no initializer and is null unless it is set.
        /// </summary>
        public List<M_Save_Process_LR> ProcessLRList { get; set; }
    }

    public class M_Save_Process_LR
    {
        public long SyncId { get; set; }
        /// <summary>
        /// This is nullable, so an entry can be sent with no id at all. In contrast, the response's
        /// ProcessLRId is a plain int and reads 0 when unset.
        /// </summary>
        public int? ProcessLRId { get; set; }
        public string DispatchDate { get; set; }
        public int NoOfCases { get; set; }
        /// <summary>
        /// The claim list has no initializer, so an entry sent without claims holds null, not an
        /// empty list.
        /// </summary>
        public List<M_Save_Process_LR_Claim> ClaimList { get; set; }

        /// <summary>
        /// LRNo, LRDate and Transporter appear both on the entry and on each of its claims. These
        /// classes set no rule on which value applies.
        /// </summary>
        public string LRNo { get; set; }
        public string LRDate { get; set; }
        public string Transporter { get; set; }
    }

    public class M_Save_Process_LR_Claim
    {
        public int ClaimId { get; set; }
        public string LRNo { get; set; }
        public string LRDate { get; set; }
        public string Transporter { get; set; }
    }

    public class M_Save_Process_LR_Response
    {
        public long SyncId { get; set; }
        public int ProcessLRId { get; set; }
        public string ProcessLRNo { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
    }


    /// <summary>
    /// Model for Process LR History
    /// </summary>
    public class M_Process_LR_History
    {
        public int ProcessLRId { get; set; }
        public string ProcessLRNo { get; set; }
        public string DispatchDate { get; set; }
        public int NoOfCases { get; set; }
        /// <summary>
        /// A single image string sits beside the ProcessLRImages list below, and nothing here keeps
        /// the two consistent.
        /// </summary>
        public string ProcessLRImage { get; set; }
        /// <summary>
        /// Both lists start empty, so a history with no claims or images can be looped over without
        /// a null check.
        /// </summary>
        public List<M_Process_LR_History_Claim> ClaimList { get; set; } = new List<M_Process_LR_History_Claim>();
        public List<M_Process_LR_Image> ProcessLRImages { get; set; } = new List<M_Process_LR_Image>();
    }

    public class M_Process_LR_History_Claim
    {
        public int ClaimId { get; set; }
        public string ClaimNo { get; set; }
        public string ClaimDate { get; set; }
        public string ClaimType { get; set; }

        public string LRNo { get; set; }
        public string LRDate { get; set; }
        public string Transporter { get; set; }
    }

    /// <summary>
    /// Request Model for Process LR History
    /// </summary>
    public class M_Get_Process_LR_History_Request : M_BaseData
    {
        /// <summary>
        /// The key is spelled ProcessLR_Id with an underscore, unlike ProcessLRId elsewhere in this
        /// file, and incoming data must use this spelling.
        /// </summary>
        public int ProcessLR_Id { get; set; }
    }

    /// <summary>
    /// Request Model for Process LR Files
    /// </summary>
    public class M_Process_LR_File_Request : M_BaseData
    {
        public int ProcessLR_Id { get; set; }
        /// <summary>
        /// FileName is paired with the LR id. The model only carries the name and does not check
        /// it.
        /// </summary>
        public string FileName { get; set; }
    }

    /// <summary>
    /// Model for Process LR Image
    /// </summary>
    public class M_Process_LR_Image
    {
        public string ImageURL { get; set; }
    }


}
