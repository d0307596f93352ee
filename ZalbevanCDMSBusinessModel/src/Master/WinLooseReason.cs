/*
 * Extends BaseData with a GroupId and five generic fields; even Number1 and Number2 are strings.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class WinLooseReason : BaseData
    {
        public int GroupId { get; set; }
        public string Check1 { get; set; }
        public string String1 { get; set; }
        public string String2 { get; set; }
        public string Number1 { get; set; }
        public string Number2 { get; set; }
    }
}
