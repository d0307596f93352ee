/*
 * Pairs an integer model id with its name.
 */
namespace Zalbevan.CDMS.BusinessModel.Map
{
    public class DigiModels
    {
        public int ModelId { get; set; }
        public string Name { get; set; }
    }
}
