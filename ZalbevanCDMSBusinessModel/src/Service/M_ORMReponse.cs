/*
 * Minimal response type that carries nothing but a single integer Result value.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_ORMReponse
    {
        public int Result { get; set; }
    }
}
