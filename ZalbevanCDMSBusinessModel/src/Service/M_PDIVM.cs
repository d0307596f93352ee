/*
 * Bundles a PDI lookup request, its response, a jobcard save payload, a PDI type and the logged-in
 * API user into one object.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_PDIVM
    {
        public M_GetPdiDetails GetPDI { get; set; }

        public M_GetPdiDetailsResponse ResponsePDI { get; set; }
        public M_AddServiceJobCard savePDI { get; set; }
        public Sales.PDITypeModel PDIType { get; set; }
        public Admin.LoggedInAPIUser inAPIUser { get; set; }
    }
}
