namespace Zalbevan.CDMS.BusinessModel.ProductDetails
{
    /// <summary>
    /// A model id and name.
    /// </summary>
    public class ModelList
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
