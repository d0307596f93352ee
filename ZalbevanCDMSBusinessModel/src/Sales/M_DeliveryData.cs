/*
 * Holds one delivery record: ids linking it to the enquiry, allotment, sales order, invoice and
 * delivery challan, plus customer and tractor details, payment, finance and tax choices, totals,
 * invoice lines and insurance options.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_DeliveryData : M_BaseData
    {
        public int DeliveryChallanId { get; set; }
        public int EnquiryId { get; set; }
        public int AllotmentId { get; set; }
        public int SalesOrderId { get; set; }
        public int InvoiceId { get; set; }
        /// <summary>
        /// DeliveryDate and InvoiceDate are strings, so this model checks no date format.
        /// </summary>
        public string DeliveryDate { get; set; }
        public string InvoiceDate { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal GrandTotal { get; set; }
        public decimal MRP { get; set; }
        public string FinanceInstitution { get; set; }
        /// <summary>
        /// IsPerforma is a string, not a bool, so this model limits it to no set of values.
        /// </summary>
        public string IsPerforma { get; set; }
        public string InvoiceCategory { get; set; }
        public int ModeofPaymentId { get; set; }
        public int FinanaceSchemeId { get; set; }
        public int FinanceInstitutionId { get; set; }
        public string FinanaceLocation { get; set; }
        public int TaxId { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string Address { get; set; }
        public string CustomerMobile { get; set; }
        public string TractorModel { get; set; }
        public string TractorColor { get; set; }
        public string TractorChassis { get; set; }
        public string TractorEngine { get; set; }
        /// <summary>
        /// These location ids are nullable, so an unset district, tehsil or village stays null
        /// instead of 0.
        /// </summary>
        public int? DistrictId { get; set; }
        public int? TehsilId { get; set; }
        public int? VillageId { get; set; }
        public string Pincode { get; set; }
        public string DeliveryNo { get; set; }

        /// <summary>
        /// Items is initialized to an empty list, so it can be added to right after construction.
        /// InsuranceList and SelectedInsurance have no initializer and start as null.
        /// </summary>
        public List<M_SaleInvoice_Item> Items { get; set; } = new List<M_SaleInvoice_Item>();
        public IList<Insurance> InsuranceList { get; set; }
        public IList<Insurance> SelectedInsurance { get; set; }
        public string ExternalInsuranceCode { get; set; }
    }
}
