/*
 * Holds one LR receipt row with the integer PROCESSLRHDRID, BATCHID and the string fields ZDEACODE
 * through VKORG.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_LR_RECEIPT_DWN_Push
    {

        public int PROCESSLRHDRID { get; set; }

        public string BATCHID { get; set; }

        public string ZDEACODE { get; set; }

        public string ZCLAIMNO { get; set; }

        public string ZSERNUM { get; set; }

        public string ZLRNUM { get; set; }

        public string ZLRDATE { get; set; }

        public string ZTRANNAME { get; set; }

        /// <summary>
        /// ZNOOFCASE is a string, so a case count arrives unparsed and may be empty or null.
        /// </summary>
        public string ZNOOFCASE { get; set; }

        public string VKORG { get; set; }
    }
}
