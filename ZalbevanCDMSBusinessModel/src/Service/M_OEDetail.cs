namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One line of a service document, as read from the database.
    /// </summary>
    public class M_OEDetail
    {
        public int OETypeId { get; set; }
        public int OEMakeId { get; set; }
        public int TyreTypeId { get; set; }
        public string OEMake { get; set; }
        public string OESerialNo { get; set; }
        public string OESpecification { get; set; }
        public string OEType { get; set; }
    }
}
