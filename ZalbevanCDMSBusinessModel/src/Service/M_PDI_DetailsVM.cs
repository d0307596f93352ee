/*
 * Pairs one PDI detail response with a master-data response object.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_PDI_DetailsVM
    {
        public M_GetPdiDetailsResponse PdiDetail { get; set; }
        public Sync.M_MasterResponse Masters { get; set; }

    }
}
