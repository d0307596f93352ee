namespace Zalbevan.CDMS.BusinessModel.Sales
{
    /// <summary>
    /// One PDI type choice.
    /// </summary>
    public class PDITypeModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
