/*
 * Holds one dealer's service-side contact chain for saving: the dealer's code, name, state and
 * zone, then seven roles. Each role carries an id, name, code and mobile, all as strings.
 */
namespace Zalbevan.CDMS.BusinessModel
{
    public class ServiceDealerMappingSaveViewModel
    {
        public string DealerCode { get; set; }
        public string Dealer { get; set; }
        public string StateName { get; set; }
        public string Zone { get; set; }

        /// <summary>
        /// Unlike the int? ids in DealerMappingSaveViewModel, every id here is a string, so both
        /// null and an empty string are possible values. A caller that compares ids has to compare
        /// text or parse it. The four-field group repeats unchanged for each role.
        /// </summary>
        public string COOId { get; set; }
        public string COOName { get; set; }
        public string COOCode { get; set; }
        public string COOMobile { get; set; }

        public string VPId { get; set; }
        public string VPName { get; set; }
        public string VPCode { get; set; }
        public string VPMobile { get; set; }

        public string CCHeadId { get; set; }
        public string CCHeadName { get; set; }
        public string CCHeadCode { get; set; }
        public string CCHeadMobile { get; set; }


        public string ServiceHeadId { get; set; }
        public string ServiceHeadName { get; set; }
        public string ServiceHeadCode { get; set; }
        public string ServiceHeadMobile { get; set; }

        public string ZSMId { get; set; }
        public string ZSMName { get; set; }
        public string ZSMCode { get; set; }
        public string ZSMMobile { get; set; }

        public string SCCMId { get; set; }
        public string SCCMName { get; set; }
        public string SCCMCode { get; set; }
        public string SCCMMobile { get; set; }


        public string CCMId { get; set; }
        public string CCMName { get; set; }
        public string CCMCode { get; set; }
        public string CCMMobile { get; set; }


    }

}
