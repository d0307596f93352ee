/*
 * Wraps a single Vin string, which stays null until a caller sets it.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class CustomerVinDetails
    {
        public string Vin { get; set; }
    }
}
