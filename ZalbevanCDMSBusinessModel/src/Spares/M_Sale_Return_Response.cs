/*
 * Pairs a sale return id with its return number.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Sale_Return_Response
    {
        public int ReturnId { get; set; }
        public string ReturnNo { get; set; }
    }
}
