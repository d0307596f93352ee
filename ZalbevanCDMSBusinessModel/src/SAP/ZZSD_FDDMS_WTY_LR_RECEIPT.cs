/*
 * Two classes with identical members and no attributes for a warranty receipt row. They share no
 * base type, so data moves between them only member by member, and a member added to one must also
 * be added to the other.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class MT_ZZSD_FDDMS_WTY_LR_RECEIPT_DWN
    {
        /// <summary>
        /// PROCESSLRHDRID is an int and defaults to 0 when unset, unlike the string members, which
        /// default to null.
        /// </summary>
        public int PROCESSLRHDRID { get; set; }
        public string BATCHID { get; set; }
        public string ZDEACODE { get; set; }
        public string ZCLAIMNO { get; set; }
        public string ZSERNUM { get; set; }
        public string ZLRNUM { get; set; }
        public string ZLRDATE { get; set; }
        public string ZTRANNAME { get; set; }
        public string ZNOOFCASE { get; set; }
        public string VKORG { get; set; }
    }
    public class MT_ZZSD_FDDMS_WTY_LR_RECEIPT_U
    {
        /// <summary>
        /// This PROCESSLRHDRID likewise starts at 0, so a newly built instance cannot be told apart
        /// from one given the id 0.
        /// </summary>
        public int PROCESSLRHDRID { get; set; }
        public string BATCHID { get; set; }
        public string ZDEACODE { get; set; }
        public string ZCLAIMNO { get; set; }
        public string ZSERNUM { get; set; }
        public string ZLRNUM { get; set; }
        public string ZLRDATE { get; set; }
        public string ZTRANNAME { get; set; }
        public string ZNOOFCASE { get; set; }
        public string VKORG { get; set; }
    }
}
