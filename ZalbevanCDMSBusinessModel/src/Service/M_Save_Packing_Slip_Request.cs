/*
 * Request and response models for saving packing slips. The request, built on M_BaseData, holds a
 * list of slips, each with a SyncId, an optional id, a date string, a type, a number and a part
 * list. The response returns a SyncId with the resulting id, number, status and message.
 */
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_Save_Packing_Slip_Request : M_BaseData
    {
        public List<M_Save_Packing_Slip> PackingSlipList { get; set; }
    }

    public class M_Save_Packing_Slip
    {
        public Int64 SyncId { get; set; }
        /// <summary>
        /// Nullable here, but a plain int in the response, so a slip can be sent without an id
        /// while the response's id reads 0 when unset.
        /// </summary>
        public int? PackingSlipId { get; set; }
        public string PackingSlipDate { get; set; }
        public List<M_Save_Packing_Slip_Part> PartList{ get; set; }
        public int PackingType { get; set; }
        public int PackingNo { get; set; }
    }

    public class M_Save_Packing_Slip_Response
    {
        public Int64 SyncId { get; set; }
        public int PackingSlipId { get; set; }
        public string PackingSlipNo { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
    }
}
