/*
 * Returns a tractor's identity together with a parallel set of Machinery-prefixed fields for a
 * second unit. It also carries lookup lists for OE details, makes, groups, tyre sizes and tyre
 * types.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Service;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_GetTractorDetailsResponse
    {
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string ModelNo { get; set; }
        public int ModelId { get; set; }
        public int MaterialId { get; set; }
        public string MaterialCode { get; set; }
        public string TractorColor { get; set; }
        public string PDIDate { get; set; }
        public string ReceivingDate { get; set; }
        /// <summary>
        /// The machinery fields mirror most of the tractor fields but have no ReceivingDate
        /// counterpart. Ints such as MachineryModelId stay 0 when no machinery data is filled in.
        /// </summary>
        public string MachineryChasisNo { get; set; }
        public string MachineryEngineNo { get; set; }
        public string MachineryModelNo { get; set; }
        public int MachineryModelId { get; set; }
        public int MachineryMaterialId { get; set; }
        public string MachineryMaterialCode { get; set; }
        public string MachineryColor { get; set; }
        public string MachineryPDIDate { get; set; }
        /// <summary>
        /// All five lists are created empty with each instance, so callers can iterate them without
        /// a null check unless a list is replaced by null.
        /// </summary>
        public List<M_OEDetail> OEDetails { get; set; } = new List<M_OEDetail>();
        public List<M_OE_Makes> OEMakess { get; set; } = new List<M_OE_Makes>();
        public List<M_Tyre_Sizes> TyreSizess { get; set; } = new List<M_Tyre_Sizes>();
        public List<M_OE_Groups> OEGroupsMachinerys { get; set; } = new List<M_OE_Groups>();
        public List<M_Tyre_Types> TyreTypess { get; set; } = new List<M_Tyre_Types>();
    }
}
