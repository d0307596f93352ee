namespace Zalbevan.CDMS.BusinessModel.DealerMapping
{
    /// <summary>
    /// One employee of a given role, for the dealer mapping lookups.
    /// </summary>
    public class EmployeeDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string Code { get; set; }
    }
}
