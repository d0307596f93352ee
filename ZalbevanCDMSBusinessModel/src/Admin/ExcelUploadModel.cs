/*
 * Defines row and response shapes for three spreadsheet upload kinds, plus a response for customer
 * connect rows. Each row type carries cell values alongside IsValid, IsDuplicate and Reason. Each
 * of the three upload responses counts total, error and duplicate records and holds the rows. The
 * row lists start empty, so callers can add to them without a null check.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// Quantity is held as text here, so a non-numeric cell can still be stored and flagged instead
    /// of blocking the row.
    /// </summary>
    public class  CSUExcelUpload
    {
        public string? SupplierCode { get; set; } = default!;
        public string? PartNo { get; set; } = default!;
        public string? Qnty { get; set; } = default!;
        public string? BinNo { get; set; } = default!;
        public string? BinLoc { get; set; } = default!;
        public string? Reason { get; set; } = default!;
        /// <summary>
        /// IsValid and IsDuplicate are ints that default to 0, not bools.
        /// </summary>
        public int IsValid { get; set; } = default!;
        public int IsDuplicate { get; set; } = default!;

    }
    public class SANExcelUpload
    {
        public string? SupplierCode { get; set; } = default!;
        public string? PartNo { get; set; } = default!;
        public string? Qnty { get; set; } = default!;
        public string? Reason { get; set; } = default!;
        public int IsValid { get; set; } = default!;
        public int IsDuplicate { get; set; } = default!;

    }
    public class SURPLUSExcelUpload
    {
        public string? PartNumber { get; set; } = default!;
        /// <summary>
        /// Surplus rows hold PartQuantity as an int, so a non-numeric cell has to be handled before
        /// the row is built.
        /// </summary>
        public int PartQuantity { get; set; } = default!;
        public string? Reason { get; set; } = default!;
        public int IsValid { get; set; } = default!;
        public int IsDuplicate { get; set; } = default!;

    }
    public class CSUExcelUploadResponse
    {
        public int TotalRecords { get; set; }
        public int ErrorRecords { get; set; }
        public int DuplicateRecords { get; set; }
        /// <summary>
        /// IsError is an int flag, and ErrorMessage is nullable text.
        /// </summary>
        public int IsError { get; set; }
        public string? ErrorMessage { get; set; }
        public List<CSUExcelUpload> ExcelUploadList { get; set; } = new List<CSUExcelUpload>();
    }
    public class SANExcelUploadResponse
    {
        public int TotalRecords { get; set; }
        public int ErrorRecords { get; set; }
        public int DuplicateRecords { get; set; }
        public int IsError { get; set; }
        public string? ErrorMessage { get; set; }
        public List<SANExcelUpload> ExcelUploadList { get; set; } = new List<SANExcelUpload>();
    }
      public class SURPLUSExcelUploadResponse
    {
        public int TotalRecords { get; set; }
        public int ErrorRecords { get; set; }
        public int DuplicateRecords { get; set; }
        public int IsError { get; set; }
        public string? ErrorMessage { get; set; }
        public List<SURPLUSExcelUpload> ExcelUploadList { get; set; } = new List<SURPLUSExcelUpload>();
    }
    /// <summary>
    /// Unlike the other responses, this one has a single ReturnValue instead of counts, and its
    /// rows are M_CustomerConnect objects from the CustomerConnect namespace.
    /// </summary>
    public class CCExcelUploadResponse
    {
        public int ReturnValue { get; set; }
        public string? ErrorMessage { get; set; }
        public List<CustomerConnect.M_CustomerConnect> ExcelUploadList { get; set; } = new List<CustomerConnect.M_CustomerConnect>();
    }
}
