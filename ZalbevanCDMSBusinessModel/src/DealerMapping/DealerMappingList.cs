/*
 * Shapes for listing and checking the mapping from dealers to staff. DealerMappingList is one row
 * per dealer, naming the person in each of eleven positions, and each position has matching Mobile
 * and Id fields. DealerMapping_Validation pairs a dealer code with an error message.
 * M_Employee_Detail_Request asks by role and dealer, and M_Employee_Details holds one person's
 * contact fields.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.DealerMapping
{
    /// <summary>
    /// Every field is a string, including the Id fields and LastUpdateDate, so no conversion or
    /// date parsing happens in this class.
    /// </summary>
    public class DealerMappingList
    {
        public string Dealer { get; set; }
        public string DealerCode { get; set; }
        public string TerritoryManager { get; set; }
        public string AreaManager { get; set; }
        public string StateHead { get; set; }
        public string ZonalHead { get; set; }

        public string CCM { get; set; }
        public string SCCM { get; set; }
        public string ZSM { get; set; }
        public string ServiceHead { get; set; }
        public string CCHead { get; set; }
        public string VP { get; set; }
        public string COO { get; set; }
        public string TerritoryManagerMobile { get; set; }
        /// <summary>
        /// Ids are kept as text, so a number or an empty value passes through unchanged.
        /// </summary>
        public string TerritoryManagerId { get; set; }
        public string AreaManagerMobile { get; set; }
        public string AreaManagerId { get; set; }
        public string StateHeadMobile { get; set; }
        public string StateHeadId { get; set; }
        public string ZonalHeadMobile { get; set; }
        public string ZonalHeadId { get; set; }


        public string CCMMobile { get; set; }
        public string CCMId { get; set; }
        public string SCCMMobile { get; set; }
        public string SCCMId { get; set; }
        public string ZSMMobile { get; set; }
        public string ZSMId { get; set; }
        public string ServiceHeadMobile { get; set; }
        public string ServiceHeadId { get; set; }
        public string CCHeadMobile { get; set; }
        public string CCHeadId { get; set; }
        public string VPMobile { get; set; }
        public string VPId { get; set; }
        public string COOMobile { get; set; }
        public string COOId { get; set; }
        public string StateName { get; set; }
        public string LastUpdateDate { get; set; }

        /// <summary>
        /// Unlike StateName, Zone has no paired Id or Mobile field.
        /// </summary>
        public string Zone { get; set; }
    }
    /// <summary>
    /// One row per rejected dealer code, carrying the text of the reason.
    /// </summary>
    public class DealerMapping_Validation
    {
        public string DealerCode { get; set; }
        public string ErrorMessage { get; set; }
    }
    public class M_Employee_Details
    {
        public string EmployeeName { get; set; }
        public string Email { get; set; }
        public string Role { get; set; }
        public string Phone { get; set; }
    }
    public class M_Employee_Detail_Request
    {
        /// <summary>
        /// Role is free text, and no set of allowed values is kept here.
        /// </summary>
        public string Role { get; set; }
        public int DealerId { get; set; }
    }
}
