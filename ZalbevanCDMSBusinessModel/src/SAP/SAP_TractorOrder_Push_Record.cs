namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One tractor order line to push to the ERP; every field except the two ids is a string.
    /// </summary>
    public class SAP_TractorOrder_Push_Record
    {
        public int POId { get; set; }
        public int POLId { get; set; }
        public string SalesOrg { get; set; }
        public string DealerType { get; set; }
        public string ProductType { get; set; }
        public string DealerCode { get; set; }
        public string OrderNo { get; set; }
        public string OrderDate { get; set; }
        public string OrderType { get; set; }
        public string PlantCode { get; set; }
        public string PartNo { get; set; }
        public string Quantity { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string distriburtion_ch { get; set; }
        public string division { get; set; }
    }
}
