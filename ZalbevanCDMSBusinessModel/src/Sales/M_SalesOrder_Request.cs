/*
 * Shapes the payload for saving sales orders. M_SalesOrder_Request wraps a list of M_SalesOrder
 * entries with an is_web string. Each order carries its model, variant and colour, payment and
 * finance choices, exchange tractor and machinery details, a nested customer address, accessory
 * lines and an attachment. M_SalesOrderAccessory describes one accessory or machinery line with
 * its own discount and tax, and M_SalesOrderResponse returns a single integer result.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SalesOrderResponse
    {
        public int Result { get; set; }
    }
    
    /// <summary>
    /// Amount, discount, tax percent, tax amount and net amount sit side by side. Nothing here
    /// computes one from another, so NetAmount is exactly what the sender puts in.
    /// </summary>
    public class M_SalesOrderAccessory
    {
        public int MaterialId { get; set; }
        public string MaterialName { get; set; }
        public string Description { get; set; }
        public int Qty { get; set; }
        public decimal Amount { get; set; }
        public decimal DiscountValue { get; set; }
        public string DiscountType { get; set; }
        public decimal NetAmount { get; set; }
        public int TaxId { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// MachineryMaterialId and MachineryMaterialName sit beside MaterialId, and IsMachinery is
        /// a string rather than a bool.
        /// </summary>
        public int MachineryMaterialId { get; set; }
        public string MachineryMaterialName { get; set; }
        public string IsMachinery { get; set; }
    }
    public class M_SalesOrder_Request : M_BaseData
    {
        /// <summary>
        /// Null until assigned. Being a list, one request can carry several orders.
        /// </summary>
        public List<M_SalesOrder> SalesOrders { get; set; }
        public string is_web { get; set; }
    }

    public class M_SalesOrder
    {
        public int SaleOrderId { get; set; }
        public string SaleOrderDate { get; set; }
        public int EnquiryId { get; set; }
        public int ModelId { get; set; }
        public int VariantId { get; set; }
        /// <summary>
        /// VariantColorId exists on this type; M_SalesOrder_List uses VehicleColorId for the
        /// colour.
        /// </summary>
        public int VariantColorId { get; set; }
        public int? PaymentModeId { get; set; }
        public string FinanceInstitutionVillageId { get; set; }
        public int? FinanceSchemeId { get; set; }
        public int? FinanceInstitutionId { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// DateTime values, while ExpPaymentDate and ExpDeliveryDate below carry dates as strings.
        /// </summary>
        public DateTime DelveryDate { get; set; }
        public DateTime ExpectedPaymentDate { get; set; }
        public decimal MarginAmount { get; set; }
        public int? ExchangeModelId { get; set; }
        public decimal? ExchangeAmount { get; set; }
        public int? ExchangeModelYear { get; set; }
        public List<M_SalesOrderAccessory> SalesOrderAccessories { get; set; }
        /// <summary>
        /// The address is nested here, whereas M_SalesOrder_List spreads address fields across flat
        /// properties.
        /// </summary>
        public M_CustomerAddress CustomerAddress { get; set; }
        public long SyncId { get; set; }
        public string exchangedTractorModelID { get; set; }
        public string exchangedTractorModelName { get; set; }
        public string exchangedTractorModelOther { get; set; }

        public string machineryexchangedTractorModelID { get; set; }
        public string machineryexchangedTractorModelName { get; set; }
        public string machineryexchangedTractorModelOther { get; set; }

        public int MachineryModelID { get; set; }
        public decimal MachineryAmount { get; set; }
        public int? ExchangeMachineryBrandId { get; set; }
        public decimal? ExchangeMachineryAmount { get; set; }
        public int? ExchangeMachineryModelYear { get; set; }

        public string Mobile { get; set; }

        public int ExchangeBrandId { get; set; }
        public int PurchaseYear { get; set; }

        public string Paymentmodename { get; set; }
        public string FinanceSchemename { get; set; }
        public string ExpPaymentDate { get; set; }
        public string ExpDeliveryDate { get; set; }
        /// <summary>
        /// Null unless the sender supplies an attachment.
        /// </summary>
        public M_SalesOrderAttachment m_SalesOrderAttachment { get; set; }
    }
}
