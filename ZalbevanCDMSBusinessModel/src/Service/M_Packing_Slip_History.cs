/*
 * Models for packing slip history: each entry has an id, number, date string and a part list that
 * starts empty. The request type adds nothing to M_BaseData.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_Packing_Slip_History
    {
        public int PackingSlipId { get; set; }
        public string PackingSlipNo { get; set; }
        public string PackingSlipDate { get; set; }
        public List<M_Packing_Slip_History_Part> PartList{ get; set; } = new List<M_Packing_Slip_History_Part>();
    }

    public class M_Get_Packing_Slip_History_Request : M_BaseData
    {
    }
}
