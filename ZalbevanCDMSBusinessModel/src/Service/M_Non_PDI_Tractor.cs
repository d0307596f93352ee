/*
 * Describes one tractor's PDI record with model, chassis, engine, colour and GRN details, plus a
 * list of M_OEDetail items from the Sales namespace. The OE list starts empty; the other members
 * default to null or 0.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Sales;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_Non_PDI_Tractor
    {
        public int PDIId { get; set; }
        public string Model { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string Color { get; set; }
        public string PDINo { get; set; }
        public string PDIDate { get; set; }
        /// <summary>
        /// PDIHours is an int, while PDIDate and PDIJobcardDate are strings.
        /// </summary>
        public int PDIHours { get; set; }
        public string PDIJobcardDate { get; set; }

        public string GRNNo { get; set; }
        public string GRNDate { get; set; }
        public string Remarks { get; set; }

        public int ModelId { get; set; }

        public List<M_OEDetail> OEItems { get; set; } = new List<M_OEDetail>();
    }
}
