/*
 * Request and response shapes for cancelling, attaching, deleting and printing sale documents,
 * plus view models for delivery challans, receipts, search grids, stock transfers and accessory
 * returns. Some requests derive from M_BaseData and add only their own id. Others list branch,
 * dealer, user and company ids themselves. None holds logic: totals, balances and list contents
 * are whatever the producer sets, and whether a list starts empty or null differs from class to
 * class.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    /// <summary>
    /// Adds only the sale order id to what M_BaseData already provides.
    /// </summary>
    public class M_CancelAllotmentRequest : BusinessModel.Base.M_BaseData
        {
        public int SalesOrderID { get; set; } 
        }
    /// <summary>
    /// Unlike the M_BaseData-based requests, this class and M_CancelInvoiceRequest declare branch,
    /// dealer, user and company ids directly, each defaulting to 0.
    /// </summary>
    public class M_CancelDeliveryRequest
    {
        public int DeliveryChallanId { get; set; }
        public int SalesOrderId { get; set; }
        public int BranchId { get; set; }
        public int DealerId { get; set; }
        public int UserId { get; set; }
        public int CompanyId { get; set; }
    }

    public class M_CancelInvoiceRequest
    {
        public int InvoiceId { get; set; }
        public int SalesOrderId { get; set; }
        public int BranchId { get; set; }
        public int DealerId { get; set; }
        public int UserId { get; set; }
        public int CompanyId { get; set; }
    }
    /// <summary>
    /// Pairs a Context string and a ContextId with a file list. The list starts empty, so a request
    /// built without files carries none rather than null.
    /// </summary>
    public class M_DeleteFileRequest : BusinessModel.Base.M_BaseData
    {
        public string Context { get; set; }
        public int ContextId { get; set; }
        public List<M_ContextFile> Files { get; set; } = new List<M_ContextFile>();
    }
    /// <summary>
    /// Each entry gives both an id and a path for one file.
    /// </summary>
    public class M_ContextFile
    {
        public int FileId { get; set; }
        public string FilePath { get; set; }
    }
    /// <summary>
    /// FileNo is an int beside the file name and defaults to 0 when unset. The allotment attachment
    /// below has the same shape.
    /// </summary>
    public class M_DeliveryChallanAttachment : BusinessModel.Base.M_BaseData
    {
        public int DeliveryChallanId { get; set; }
        public string FileName { get; set; }

        public int FileNo { get; set; }
    }
    public class M_AllotmentAttachment : BusinessModel.Base.M_BaseData
    {
        public int AllotmentId { get; set; }
        public string FileName { get; set; }

        public int FileNo { get; set; }
    }
    /// <summary>
    /// Gathers the data for one delivery challan document named by PDFName: dealer and branch
    /// header, customer, sale mode, terms text, and the insurance, material and OE lists, each
    /// started empty.
    /// </summary>
    public class M_DeliveryChallan_Details
    {
        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerLocation { get; set; }
        public string BranchLocation{ get; set; }


        public string DealerAddress { get; set; }
        public string DealerGST { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }
        public string DeliveryNo { get; set; }
        public string DeliveryDate { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string CustomerPhoneNo { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerVillage { get; set; }
        public string SaleMode { get; set; }
        public string CreatedBy { get; set; }
        public string HypothecatedTo { get; set; }
        public string Location { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string TNC { get; set; }
        /// <summary>
        /// Stored on its own, since nothing here sums InsuranceList. It matches the list only if
        /// the producer keeps the two in step.
        /// </summary>
        public decimal InsuranceGrandTotal { get; set; }

        /// <summary>
        /// Typed as IList while the other two are List, but all three are created empty.
        /// </summary>
        public IList<Master.Insurance> InsuranceList { get; set; } = new List<Master.Insurance>();
        public List<M_DeliveryChallan_Material> Materials { get; set; } = new List<M_DeliveryChallan_Material>();
        public List<M_DeliveryChallan_OE> OEItems { get; set; } = new List<M_DeliveryChallan_OE>();
    }
    public class M_DeliveryChallan_OE
    {
        public string Item { get; set; }
        public string Make { get; set; }
        public string TyreType { get; set; }
        public string Size { get; set; }
        public string SerialNo { get; set; }
        
    }
    /// <summary>
    /// Sale order receipt data: dealer, customer, salesman, vehicle and payment figures.
    /// </summary>
    public class SalesOrderReceiptViewModel
    {
        public string DealerCode { get; set; }    
        public string DealerName { get; set; }    
        public string DealerLocation { get; set; }   
        public string SerialNo { get; set; }
        public string Material { get; set; }
        public string ModelCode { get; set; }
        public string Agency { get; set; }
        /// <summary>
        /// The three figures are independent, because YettoPay is not derived from InvPrice minus
        /// AmtPaid here. An invoice price of 500000 with 200000 paid shows 300000 only if that
        /// value is set explicitly.
        /// </summary>
        public decimal InvPrice { get; set; }
        public decimal AmtPaid { get; set; }
        public decimal YettoPay { get; set; }
        public string CustomerName { get; set; }   
        public string MobileNo { get; set; }   
        public string State { get; set; }   
        public string Branch { get; set; }   
        public string Salesman { get; set; }   
        public string Salesman_Mobile { get; set; }   
        public int Trn_Sale_Order_Id { get; set; }   
        public string Enquiry_No { get; set; }   
        public string SaleOrderNo { get; set; }   
        /// <summary>
        /// Non-nullable DateTime, so an unset date reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime SaleOrderDate { get; set; }      
        public DateTime Enquiry_Date { get; set; }     
        public string EngineNo { get; set; }   
        public string Colour { get; set; }     
        
        /// <summary>
        /// Unlike the decimal figures above, the last received amount is a string.
        /// </summary>
        public string LastReceivedAmount { get; set; }
        public string LastPaymentMode { get; set; }
        public string ReceiptNo { get; set; }           
        public string DealerEmail { get; set; }
    }
    /// <summary>
    /// Flat view of one delivery: challan, enquiry, model and chassis, customer address, payment,
    /// finance and exchange details, plus a checklist and a message string.
    /// </summary>
    public class M_DeliveryDetailsView
    {
        public string DeliveryChallanCode { get; set; }
        public string DeliveredDate { get; set; }
        public string Status { get; set; }
        public string ProspectCode { get; set; }
        public string ProspectDate { get; set; }
        public string EnquiryType { get; set; }
        public string SourceOfEnquiry { get; set; }
        public string SalesPerson { get; set; }
        public string Remarks { get; set; }
        public string ModelCode { get; set; }
        public string ModelName { get; set; }
        public string AllotmentTractorColour { get; set; }
        public string AllotmentTractorChasisNo { get; set; }
        public string AllotmentTractorEngineNo { get; set; }
        public string VehicleDeliveryFrom { get; set; }
        public string CustomerCode { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string Tehsil { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PinCode { get; set; }
        public string Village { get; set; }
        public string Country { get; set; }
        public string Email { get; set; }
        public string ModeOfPayment { get; set; }
        /// <summary>
        /// The finance and exchange booleans default to false, and setting them false does not
        /// clear the related name and amount fields.
        /// </summary>
        public bool IsFinanceRequired { get; set; }
        public string FinanceSchemeName { get; set; }
        public string FinanceInstitution { get; set; }
        public bool IsExchangeRequired { get; set; }
        public string ExchangeVehicleBrand { get; set; }
        public string ExchangeVehicleModel { get; set; }
        /// <summary>
        /// Not initialized, so this list is null unless assigned.
        /// </summary>
        public List<M_DeliveryChallanCheckList> DeliveryChallanCheckList { get; set; }
        public string Message { get; set; }
        public string FinanceLocation { get; set; }
        public decimal MarginAmount { get; set; }
        public string ExpectedPaymentDate { get; set; }
        public string ExchangeVehicleModelOther { get; set; }
        public string ExchangeModelYear { get; set; }
        public decimal ExchangeAmount { get; set; }

    }

    /// <summary>
    /// One checklist line: its id, name and whether it was delivered.
    /// </summary>
    public class M_DeliveryChallanCheckList
    {
        public int CheckListId { get; set; }
        public string Name { get; set; }
        public bool IsDelivered { get; set; }

    }

    /// <summary>
    /// The grid models leave their lists null until set, whereas the search results below create
    /// theirs empty in the constructor.
    /// </summary>
    public class DeliveryChallanGridViewModel
    {
        public List<DeliveryChallanItem> DeliveryChallanList { get; set; }
        public int TotalRecords { get; set; }
    }

    public class EnquiryGridViewModel
    {
        public List<EnquiryItem> EnquiryList { get; set; }
        public int TotalRecords { get; set; }
    }

    /// <summary>
    /// Id is a string here, unlike the int ids elsewhere.
    /// </summary>
    public class DeliveryChallanItem
    {
        public string Id { get; set; }
        public string CustomerName { get; set; }
        public string Mobile { get; set; }
    }
    public class EnquiryItem
    {
        public string Id { get; set; }
        public string CustomerName { get; set; }
        public string Mobile { get; set; }
    }

    /// <summary>
    /// The constructor fills DeliveryList with an empty list, so a result with no rows still has a
    /// non-null list beside TotalRecords and Message.
    /// </summary>
    public class DeliverySearchResult
    {
        public List<DeliverySearchItem> DeliveryList { get; set; }
        public int TotalRecords { get; set; }
        public string Message { get; set; }
        public DeliverySearchResult()
        {
            DeliveryList = new List<DeliverySearchItem>();
        }
    }
    /// <summary>
    /// Same pattern as DeliverySearchResult, applied to enquiry rows.
    /// </summary>
    public class EnquirySearchResult
    {
        public List<EnquirySearchItem> EnquiryList { get; set; }
        public int TotalRecords { get; set; }
        public string Message { get; set; }
        public EnquirySearchResult()
        {
            EnquiryList = new List<EnquirySearchItem>();
        }

    }

    /// <summary>
    /// Carries a customer id and chassis number with user, dealer and company ids and a dealer
    /// email, all set by the caller.
    /// </summary>
    public class M_FinalPaymentReceipt
    {
        public int CustomerId { get; set; }
        public string ChasisNo { get; set; }
        public int UserId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public string DealerEmail { get; set; }
    }

    /// <summary>
    /// Each of the three PDF requests adds one document id to M_BaseData: a delivery challan, a
    /// sales invoice or a sale order.
    /// </summary>
    public class M_GetDeliveryChallanPDF : BusinessModel.Base.M_BaseData
    {
        public int DeliveryChallanId { get; set; }
    }
    public class M_GetSalesInvoicePDF : BusinessModel.Base.M_BaseData
    {
        public int SaleInvoiceId { get; set; }
    }

    public class M_GetSaleOrderPDF : BusinessModel.Base.M_BaseData
    {
        public int SaleOrderId { get; set; }
    }
   /// <summary>
   /// One stock transfer row: receiving dealer, delivery, tractor identifiers and invoice figures.
   /// InvoiceIsPerforma and InvoiceIsFixed are strings, and the money fields are decimals.
   /// </summary>
   public class M_GetStockTransfersResponse
    {
        public int StockTransferId { get; set; }
        public string ToDealerName { get; set; }
        public string ToDealerLocation { get; set; }
        public string ToDealerCode { get; set; }
        public string ToDealerContactNo { get; set; }
        public string DeliveryNo { get; set; }
        public string ToDeliveryDate { get; set; }
        public string DeliveryStatus { get; set; }
        public string TractorModel { get; set; }
        public string TractorColor { get; set; }
        public string TractorChasisNo { get; set; }
        public string TractorEngineNo { get; set; }
        public string TINNo { get; set; }
        public string GSTNo { get; set; }
        public string ModelImage { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string InvoiceIsPerforma { get; set; }
        public int InvoiceTaxId { get; set; }
        public decimal InvoiceTaxAmount { get; set; }
        public decimal InvoiceDiscountValue { get; set; }
        public decimal InvoiceDiscount { get; set; }
        public string InvoiceIsFixed { get; set; }
        public decimal InvoiceNetAmount { get; set; }
        public string InvoiceAadharNumber { get; set; }
        public int InvoiceId { get; set; }

    }
    /// <summary>
    /// One accessory line. TotalAmount, TaxAmount and GrandTotal are separate values and are not
    /// computed here from Qty, MRP and Discount.
    /// </summary>
    public class M_AccessoryDetailForReturn
    {
        public int Srl { get; set; }
        public string Name { get; set; }
        public int Qty { get; set; }
        public decimal MRP { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalAmount { get; set; }
        public string TaxDescription { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal GrandTotal { get; set; }
        public int MaterialId { get; set; }
        public int MaterialTypeId { get; set; }
        
    }
}
