/*
 * Holds one spare order line to push, with integer POId and POLId and all order, dealer, plant,
 * part and quantity data as strings.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_SpareOrder_Push_Record
    {
        /// <summary>
        /// POId and POLId are separate integers, and each defaults to 0 when unset.
        /// </summary>
        public int POId { get; set; }
        public int POLId { get; set; }
        public string BatchId { get; set; }
        public string SalesOrg { get; set; }
        public string DealerType { get; set; }
        public string ProductType { get; set; }
        public string DealerCode { get; set; }
        public string Consignee { get; set; }
        public string OrderNo { get; set; }
        public string OrderDate { get; set; }
        public string OrderType { get; set; }
        public string PlantCode { get; set; }
        public string PartNo { get; set; }
        /// <summary>
        /// Quantity is a string, so values such as 2 and 2.0 reach the consumer unchanged and are
        /// not checked as numbers.
        /// </summary>
        public string Quantity { get; set; }
        /// <summary>
        /// CreditFlag, Division and DBFlag are free strings, and no allowed values are fixed here.
        /// </summary>
        public string CreditFlag { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Division { get; set; }
        public string DBFlag { get; set; }
    }
}
