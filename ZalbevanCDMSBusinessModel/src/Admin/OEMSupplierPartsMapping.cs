/*
 * Maps a complaint part to a supplier by id; both ids are strings here, while OEMComplaintPart and
 * OEMSupplier use int ids.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class OEMSupplierPartsMapping
    {
        public int SupplierPartsMappingId { get; set; } = default!;

        public string ComplaintPartId { get; set; } = default!;

        public string SupplierId { get; set; } = default!;
    }
}
