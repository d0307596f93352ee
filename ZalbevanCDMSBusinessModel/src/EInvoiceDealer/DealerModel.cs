/*
 * Dealer profile with contact details, address and an active flag, plus the names and codes of the
 * area, state, zonal and territory managers and the sale district.
 */
namespace Zalbevan.CDMS.BusinessModel.EInvoiceDealer
{
    public class DealerModel
    {
        public int DealerId { get; set; }
        public string DealerName { get; set; }
        public string DealerCode { get; set; }

        public string DealerMobile { get; set; }
        public string DealerEMail { get; set; }

        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string CityName { get; set; }
        public string State { get; set; }

        /// <summary>
        /// Plain bool, so a dealer with no value set reads as inactive.
        /// </summary>
        public bool IsActive { get; set; }

        public string AreaManager { get; set; }
        public string AreaManagerCode { get; set; }
        public string StateHead { get; set; }
        public string StateHeadCode { get; set; }
        public string ZonalHead { get; set; }
        public string ZonalHeadCode { get; set; }
        public string TerritoryManager { get; set; }
        public string TerritoryManagerCode { get; set; }

        public string SaleDistrict { get; set; }
        public string SaleDistrictDescription { get; set; }
        /// <summary>
        /// Kept as a string, so no date checking happens here.
        /// </summary>
        public string DateOfAppointment { get; set; }
    }
}
