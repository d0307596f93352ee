/*
 * Holds the data for saving one dealer's chain of six managers. Each role keeps an optional id
 * with a code and a mobile, and all the names are grouped at the end. A value and text pair type
 * for option lists is also defined here.
 */
namespace Zalbevan.CDMS.BusinessModel
{
    public class DealerMappingSaveViewModel
    {
        public string DealerCode { get; set; }
        public string Dealer { get; set; }
        public string StateName { get; set; }
        public string Zone { get; set; }
 

        /// <summary>
        /// The ids are nullable, so a role with no one assigned stays null instead of 0. The same
        /// Id, Code and Mobile pattern repeats for each role below, with that role's Name in the
        /// last block.
        /// </summary>
        public int? COOId { get; set; }
        public string COOCode { get; set; }
        public string COOMobile { get; set; }


        public int? VPId { get; set; }
        public string VPCode { get; set; }
        public string VPMobile { get; set; }
    

        public int? ZonalHeadId { get; set; }
        public string ZonalHeadCode { get; set; }
        public string ZonalHeadMobile { get; set; }
      

        public int? StateHeadId { get; set; }
        public string StateHeadCode { get; set; }
        public string StateHeadMobile { get; set; }
       

        public int? AreaManagerId { get; set; }
        public string AreaManagerCode { get; set; }
        public string AreaManagerMobile { get; set; }
     

        public int? TerritoryManagerId { get; set; }
        public string TerritoryManagerCode { get; set; }
        public string TerritoryManagerMobile { get; set; }
     
        public string COOName { get; set; }
        public string VPName { get; set; }
        public string ZonalHeadName { get; set; }
        public string StateHeadName { get; set; }
        public string AreaManagerName { get; set; }
        public string TerritoryManagerName { get; set; }
    }
	/// <summary>
	/// Code in this namespace resolves the name SelectListItem to this two-string type before any
	/// same-named type that a using directive brings in.
	/// </summary>
	public class SelectListItem
	{
		public string Value { get; set; }

		public string Text { get; set; }
	}

}
