/*
 * Spares invoice header with customer, location, dealer and jobcard details, its part and charge
 * lists, and the fields of a return invoice. Both lists have no initializer, so they stay null
 * until assigned.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SpareInvoice:BaseData
    {
        public int InvoiceId { get; set; }
        public string InvoiceNo { get; set; }

        public string InvoiceDate { get; set; }

        public decimal InvoiceValue { get; set; }

        public int InvoiceQnty { get; set; }
        public int InvoiceItems { get; set; }
        public string InvoiceType { get; set; }
        /// <summary>
        /// IsPerforma is a string flag, not a bool, and invoice_pay_type is a bare integer.
        /// </summary>
        public string IsPerforma { get; set; }
        public int invoice_pay_type { get; set; }

        public string CustType { get; set; }
        public string CustName { get; set; }
        public string FatherName { get; set; }
        public string Address { get; set; }
        public string State { get; set; }

        public string District { get; set; }

        public string Tehsil { get; set; }

        public string Village { get; set; }

        /// <summary>
        /// StateId through VillageId are strings beside their name fields, so numeric ids must be
        /// formatted and parsed by whoever fills and reads them.
        /// </summary>
        public string StateId { get; set; }

        public string DistrictId { get; set; }

        public string TehsilId { get; set; }

        public string VillageId { get; set; }

        public string PinNo { get; set; }

        public string MobNo { get; set; }

        public string LoyaltyId { get; set; }
        /// <summary>
        /// CustomerId and ToDealerId are strings too, unlike the integer InvoiceId.
        /// </summary>
        public string CustomerId { get; set; }

        public string ToDealerId { get; set; }
        public string ToDealerName { get; set; }

        public string GstNo { get; set; }

        public string DlrAddress { get; set; }

        public string DlrCity { get; set; }
        public string Status { get; set; }
        public decimal NetPartAmount { get; set; }

        public string JobCardNo { get; set; }

        public string ChasisNo { get; set; }
        public string JobCardDate { get; set; }

        public string DealerMobNo { get; set; }
        /// <summary>
        /// PartsList and PartChargesList are null on a new instance, so check for null before
        /// iterating.
        /// </summary>
        public IList<PartList> PartsList { get; set; }

        public IList<PartCharges> PartChargesList { get; set; }
        /// <summary>
        /// The Ret fields describe a return invoice beside the main one; RetInvoiceValue is a
        /// decimal like InvoiceValue.
        /// </summary>
        public string RetInvoiceNo { get; set; }
        public string RetInvoiceDate { get; set; }
        public int RetInvoiceId { get; set; }
        public decimal RetInvoiceValue { get; set; }
		public int BranchId { get; set; }
		public int CBy { get; set; }

	}
}
