namespace Zalbevan.CDMS.BusinessModel.StandAlone.Enums
{
    /// <summary>
    /// Stock state of a chassis.
    /// </summary>
    public enum ChassisStatus
    {
        AVAILABLE
    }
}
