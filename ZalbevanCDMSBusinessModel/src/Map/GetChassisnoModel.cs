/*
 * Wraps one chassis number in a single string property.
 */
namespace Zalbevan.CDMS.BusinessModel.Map
{
    public class GetChassisnoModel
    {
        public string Chassisno { get; set; }
    }
}
