namespace Zalbevan.CDMS.BusinessModel.Admin
{
    //Please keep 1,2,3 etc as mentioned here
    public enum RoleEnum
    {
        /// <summary>
        /// Values run on from CEO = 1, so inserting a member shifts every later number.
        /// </summary>
        CEO = 1, VP, ZADM, SADM, SCCM, AOA, AMGR, CCM, TMGR, DLR, SMGR, SADV,
        WMGR, RCNM, SMN, CUST, MADM, DSE, DADM, CADM_CSM
    };
}
