/*
 * A flat record of dealer claim, tax invoice, material, vehicle and sales-area data, with GST rate
 * and amount fields in pairs. It holds no logic, and every value, dates and money included, is a
 * string except the claim number and the nullable control code.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class WTY
    {
        public string DealerCode { get; set; }
        public int DealerClaimNo { get; set; }
        public string TaxInvoiceNo { get; set; }
        public string TaxInvoiceDate { get; set; }
        public string MaterialCode { get; set; }
        public string VehicleSerialNo { get; set; }
        public string SalesOrg { get; set; }
        public string DistChanel { get; set; }
        public string Division { get; set; }

        public string NetValue { get; set; }

        public string CGSTRate { get; set; }

        public string CGSTAmount { get; set; }

        public string SGSTRate { get; set; }

        public string SGSTAmount { get; set; }

        public string UGSTRate { get; set; }

        public string UGSTAmount { get; set; }

        public string IGSTRate { get; set; }

        public string IGSTAmount { get; set; }

        public string MPGCHAR { get; set; }

        public string CommissionGroup { get; set; }
         /// <summary>
         /// Nullable, so an unset control code stays null instead of reading as 0.
         /// </summary>
         public int? ControlCode { get; set; }
        public string MESSAGEID { get; set; }
        public string CreatedDate { get; set; }
        public string LastUpdatedDate { get; set; }
        public string res_read_dt { get; set; }
    }
}
