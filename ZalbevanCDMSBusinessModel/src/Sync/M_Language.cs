/*
 * Holds a language's id, name and active flag, the flag kept as a string.
 */
namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Language
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string IsActive { get; set; }
    }
}
