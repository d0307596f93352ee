/*
 * One spare customer record with contact, type, loyalty, location and GSTIN details. Each location
 * level is a pair of an id and its name, and nothing here keeps the pair consistent; SaleAmount is
 * a string, so sums need a parse first.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Get_Spare_Customer
    {
        public string FatherName { get; set; }
        public string Phone { get; set; }
        public int CustomerTypeId { get; set; }
        public string CustomerType { get; set; }
        public int CustomerLoyaltyId { get; set; }
        public string CustomerLoyalty { get; set; }
        public int StateId { get; set; }
        public string State { get; set; }
        public int DistrictId { get; set; }
        public string District { get; set; }
        public int TehsilId { get; set; }
        public string Tehsil { get; set; }
        public int VillageId { get; set; }
        public string Village { get; set; }
        public string SaleText { get; set; }
        public string GSTINNumber { get; set; }
        public string SaleAmount { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
    }
}
