/*
 * Firm type adding the string fields Date1, Date2 and Combo1 to BaseData.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class FirmType : BaseData  
    {
        public string Date1 { get; set; } 
        public string Date2 { get; set; } 
        public string Combo1 { get; set; }
    }
}
