/*
 * Dealer record that shares DealerModel's contact, address and manager fields. It adds a pin code,
 * GST and PAN numbers, an eligibility flag, and a user name and password, and it lacks IsActive
 * and DateOfAppointment.
 */
namespace Zalbevan.CDMS.BusinessModel.EInvoiceDealer
{
    public class EInvoiceDealerAPIModel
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
        public string PinCode { get; set; }
        public string GSTNumber { get; set; }
        public string PanNumber { get; set; }
        /// <summary>
        /// Plain bool, so it reads false when unset.
        /// </summary>
        public bool IsEligible { get; set; }
        /// <summary>
        /// UserName and Password are plain strings held alongside the rest of the record.
        /// </summary>
        public string UserName { get; set; }
        public string Password { get; set; }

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
    }
}
