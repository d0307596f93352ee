/*
 * Holds a company's numeric id and its display name.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class Company
    {
        public int CompanyId { get; set; }
        public string CompanyName { get; set; }
    }
}
