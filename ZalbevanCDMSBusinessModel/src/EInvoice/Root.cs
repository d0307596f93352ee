/*
 * Top-level wrapper that holds one Data object under the lowercase name data.
 */
namespace Zalbevan.CDMS.BusinessModel.EInvoice
{
    public class Root
    {
        public Data data { get; set; }
    }
}
