namespace Zalbevan.CDMS.BusinessModel.Sales
{
    /// <summary>
    /// Part of a sales document, request or search result.
    /// </summary>
    public class M_DeliveryChallan_Material
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string Color { get; set; }
        public int Qty { get; set; }
    }
}
