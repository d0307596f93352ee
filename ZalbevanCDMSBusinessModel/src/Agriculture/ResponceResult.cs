/*
 * Holds two integers, Result and Id, passed back together as one outcome.
 */
namespace Zalbevan.CDMS.BusinessModel.Agriculture
{
    public class ResponceResult
    {
        public int Result { get; set; }
        public int Id { get; set; }
    }
}
