/*
 * Bank record adding Address, IFSCCode and MICRCode text to BaseData.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Bank : BaseData
    {
        public string Address { get; set; }
        public string IFSCCode { get; set; }
        public string MICRCode { get; set; }
    }
}
