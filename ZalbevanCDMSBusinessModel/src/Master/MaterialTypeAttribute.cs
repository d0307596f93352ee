namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// Links an attribute to a material type through MaterialTypeId.
    /// </summary>
    public class MaterialTypeAttribute : BaseData
    {
        /// <summary>
        /// A reference to MaterialType  
        /// </summary>
        public int MaterialTypeId { get; set; }
    }
}
