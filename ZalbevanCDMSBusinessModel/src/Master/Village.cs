/*
 * Village record placed in state, district, tehsil, block and post by id, with classification
 * text, a territory flag and the matching tehsil, district and state names.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Village : BaseData
    {
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int BlockId { get; set; }
        public int PostId { get; set; }
        /// <summary>
        /// IsTerritory is a char while IsTerritory2 is a string; nothing in this class keeps the
        /// two in step.
        /// </summary>
        public char IsTerritory { get; set; }

        public string Classification1 { get; set; }
        public string Classification2 { get; set; }

        /// <summary>
        /// The name fields sit beside the ids but are not derived from them, so whoever fills the
        /// ids must fill the names too.
        /// </summary>
        public string TehsilName { get; set; }
        public string IsTerritory2 { get; set; }
        public string DistrictName { get; set; }
        public string StateName { get; set; }
    }

  
}
