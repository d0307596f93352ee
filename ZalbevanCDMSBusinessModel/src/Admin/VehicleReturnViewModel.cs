/*
 * Models vehicle returns made against GRNs. There is a save record with status, reason id, remarks
 * and condition, a form built from a header and a detail list, and grid rows for listing. It also
 * holds a chassis generation request and the response for each generated chassis.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    // Main ViewModel for Save Return Form
    public class VehicleReturnViewModel
    {
        public int TrnInwardId { get; set; }
        public string ReturnNo { get; set; }
        public string ReturnDate { get; set; }
        public string ReturnStatus { get; set; }
        /// <summary>
        /// The int id of the chosen reason; it is 0 when unset, since the type is not nullable.
        /// </summary>
        public int ReturnReasonId { get; set; }
        public string Remarks { get; set; }
        public string Condition { get; set; }
    }

    // Return Form Model
    public class VehicleReturnFormModel
    {
        public VehicleReturnHeaderModel Header { get; set; }
        /// <summary>
        /// Details starts as an empty list while Header starts null, so code must check Header but
        /// can loop over Details directly.
        /// </summary>
        public List<VehicleReturnDetailModel> Details { get; set; } = new List<VehicleReturnDetailModel>();
    }

    public class VehicleReturnHeaderModel
    {
        public int ReturnId { get; set; }
        public string ReturnNumber { get; set; }
        public string ReturnDate { get; set; }
        public string GRNNumber { get; set; }
        public string GRNDate { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string DispatchDate { get; set; }
        public string TransportName { get; set; }
        public string ReturnStatus { get; set; }
        public string LRNumber { get; set; }
        public string LRDate { get; set; }
        /// <summary>
        /// ReturnReason is an int here but a string on VehicleReturnGridDetail, so the same name
        /// holds an id in one class and text in the other; Reason below is the text form.
        /// </summary>
        public int ReturnReason { get; set; }
        public string DealerName { get; set; }
        public string DealerCode { get; set; }
        public string DealerMobile { get; set; }
        public string Reason { get; set; }
    }

    public class GenerateChassisRequest
    {
        /// <summary>
        /// GenerateChassisRequest bundles the purchase order, plant, build year and month,
        /// transport and delivery details, and the creator, dealer, company and branch ids.
        /// </summary>
        public int PurchaseOrderId { get; set; }
        public string PlantCode { get; set; }
        public int MfgYear { get; set; }
        /// <summary>
        /// Named MfgMonth here but MfgMon on SAPTractorMSTDto and PurchaseOrderTractorDto, so
        /// mapping by name must translate it.
        /// </summary>
        public int MfgMonth { get; set; }
        public int CreatedBy { get; set; }
        public int TransportId { get; set; }
        public string VehicleNumber { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an omitted value becomes DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DeliveryDate { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int BranchId { get; set; }
    }

    public class ChassisResponse
    {
        /// <summary>
        /// ChassisResponse describes one generated chassis with its tractor master id, variant,
        /// colour, dealer, purchase-order line, year id, status and creation time.
        /// </summary>
        public int SapTractorMstId { get; set; }
        public string ChassisNo { get; set; }
        public int VariantId { get; set; }
        public string Color { get; set; }
        public int DealerId { get; set; }
        public int PurchaseOrderTractorId { get; set; }
        public int YearId { get; set; }
        public string Status { get; set; }
        public DateTime CreatedTime { get; set; }
    }

    // Grid Display Model
    public class VehicleReturnGridDetail
    {
        /// <summary>
        /// VehicleReturnGridDetail flattens return, dealer, GRN and transport text into one row for
        /// display.
        /// </summary>
        public int Id { get; set; }
        public string ReturnNo { get; set; }
        public string ReturnDate { get; set; }
        public string ReturnStatus { get; set; }
        public string ReturnReason { get; set; }
        public string Remarks { get; set; }
        public string DealerCode { get; set; }
        public string DealerName { get; set; }
        public string GRNNo { get; set; }
        public string LRNo { get; set; }
        public string Transport { get; set; }
    }
}
