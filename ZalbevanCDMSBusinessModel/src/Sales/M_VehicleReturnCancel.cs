/*
 * Types for vehicle returns: a cancel request naming the document and the chosen vehicle,
 * accessory and colour ids; result objects for cancel and return; a paged search result; and a
 * customer view that gathers invoice, customer and address data with vehicle and accessory line
 * items. Vehicle and accessory lines share one shape, and every quantity and amount in it is
 * nullable, so a missing figure stays null.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
	public class M_VehicleReturnCancelRequest
	{
        public int UserId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int BranchId { get; set; }
        public string DocNo { get; set; }
        /// <summary>
        /// These three id lists have no initializer and are null until set, so code reading a
        /// request must handle null as well as empty.
        /// </summary>
        public List<int> SelectedVehicleIds { get; set; }
        public List<int> SelectedAccessoryIds { get; set; }
        public List<int> SelectedColorIds { get; set; }
    }

    public class M_VehicleReturnCancelResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Same success flag and message as the cancel result, plus the document number and return id.
    /// When unset, these read as null and 0.
    /// </summary>
    public class M_VehicleReturnResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public string DocNo { get; set; }
        public int ReturnId { get; set; }
    }

    public class ReturnSearchResult
    {
        /// <summary>
        /// ReturnList has no initializer, so it is null unless assigned. TotalRecords is set
        /// separately from the list's count.
        /// </summary>
        public List<ReturnSearchItem> ReturnList { get; set; }
        public int TotalRecords { get; set; }
        public string Message { get; set; }
    }

    public class ReturnSearchItem
    {
        public string DocNo { get; set; }
        public string CustomerName { get; set; }
        public string Mobile { get; set; }
        public string Date { get; set; }
    }

    public class M_VehicleReturnCustomerView
    {
        public string Message { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string VehicleDeliveryFrom { get; set; }
        public string SalesPerson { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerType { get; set; }
        public string FirstName { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string AdharCardNo { get; set; }
        public string PanCardNo { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string Tehsil { get; set; }
        public string Locality { get; set; }
        public string PinCode { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Unlike the request lists, these start empty, so a view can be enumerated even when no
        /// vehicle or accessory lines were added.
        /// </summary>
        public List<VehicleDetail> VehicleDetails { get; set; } = new List<VehicleDetail>();
        public List<AccessoriesDetail> AccessoriesDetails { get; set; } = new List<AccessoriesDetail>();
    }

    public class VehicleDetail
    {
        public string Name { get; set; }
        public int? Qty { get; set; }
        public decimal? MRP { get; set; }
        public decimal? Discount { get; set; }
        public decimal? TotalAmount { get; set; }
        public string TaxDescription { get; set; }
        public decimal? TaxAmount { get; set; }
        public decimal? GrandTotal { get; set; }
    }

    public class AccessoriesDetail
    {
        public string Name { get; set; }
        public int? Qty { get; set; }
        public decimal? MRP { get; set; }
        public decimal? Discount { get; set; }
        public decimal? TotalAmount { get; set; }
        public string TaxDescription { get; set; }
        public decimal? TaxAmount { get; set; }
        public decimal? GrandTotal { get; set; }
    }
}
