/*
 * Describes grids for the views: how a grid is set up, what a server-side page request contains,
 * and what comes back. CommanGridVM and ServerSideGridVM hold the target action and controller
 * plus boolean flags that switch row actions on or off. ServerGridRequestModel carries the paging,
 * filters, per-column filters and sort order, and ServerGridResponseModel returns a page of rows
 * with a record count. GridResponseVM pairs a data list with Attributes entries that describe its
 * columns.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.CommanGrid
{
    /// <summary>
    /// Of the action flags, only CanEdit and CanDelete start as true. A grid built without setting
    /// any flags therefore offers edit and delete and nothing else.
    /// </summary>
    public class CommanGridVM
    {
        public string ActionName { get; set; }
        public string ControllerName { get; set; }
        public bool IsNeedAction { get; set; } = false;
        /// <summary>
        /// Here Parms is typed as object, whereas ServerSideGridVM holds it as a string.
        /// </summary>
        public object Parms { get; set; } = null;
        public bool CanView { get; set; } = false;
        public bool CanNotify { get; set; } = false;
        public bool Ok { get; set; } = false;
        public bool CanReschedule { get; set; } = false;
        public bool CanCancel { get; set; } = false;
        public bool CanEdit { get; set; } = true;
        public bool CanDelete { get; set; } = true;
        public int ViewId { get; set; }
        public bool CanActive { get; set; } = false;
        public bool CanAccept { get; set; } = false;
        public bool CanReject { get; set; } = false;
        public bool IsPending { get; set; } = false;
        public bool IsSupplierBranch { get; set; } = false;
        public bool ApprovedAction { get; set; } = false;
        public string RoleCode { get; set; } = string.Empty;
        public bool IsPeriodCode { get; set; } = false;
        public bool CanGenerateDeliveryChallan { get; set; } = false;
        public bool CanGenerateInvoice { get; set; } = false;
        public int DealerId { get; set; }

    }
    /// <summary>
    /// Describes one column by its property name, heading text, display position and menu.
    /// </summary>
    public class Attributes
    {
        public string AttributeName { get; set; }
        public int DisplayOrder { get; set; }
        public string DisplayName { get; set; }
        public string MenuName { get; set; }
    }

    public class GridResponseVM<T>
    {
        public List<T> Data { get; set; }
        public List<Attributes> Attributes { get; set; }
    }

    public class ServerSideGridVM
    {
        public int ViewId { get; set; }
        public string ActionName { get; set; }
        public string ControllerName { get; set; }
        public string Area { get; set; }
        public string Parms { get; set; }
        public bool IsNeedAction { get; set; }
        public bool CanView { get; set; }
        public bool CanGenerateInvoice { get; set; }
        public bool CanGenerateDeliveryChallan { get; set; }

        public bool CanEdit { get; set; } = true;
        public bool CanDelete { get; set; } = true;
        public bool CanNotify { get; set; }
        public bool Ok { get; set; }
        public bool CanReschedule { get; set; }
        public bool CanCancel { get; set; }
        public bool CanActive { get; set; }
        public bool CanAccept { get; set; }
        public bool CanReject { get; set; }
        public bool ApprovedAction { get; set; }
        public bool IsPending { get; set; }
        public bool IsSupplierBranch { get; set; }
        public bool ShowStartDate { get; set; }
        public bool ShowEndDate { get; set; }
        public bool ShowMaterialTypeDropdown { get; set; }
        public bool ShowReportTypeDropdown { get; set; }
        /// <summary>
        /// ShowSearchBox is the only Show flag that defaults to true, so the search box appears
        /// unless it is turned off.
        /// </summary>
        public bool ShowSearchBox { get; set; } = true;
        public bool IsApprovedByAM { get; set; }
    }

    public class ServerGridFilters
    {
        public string SearchText { get; set; }
        /// <summary>
        /// These filters are nullable, so an omitted date or material type stays null instead of
        /// becoming DateTime.MinValue or 0.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? MaterialTypeId { get; set; }
        public string ReportType { get; set; }
    }

    public class ColumnAttributeModel
    {
        public string DisplayName { get; set; }
        public string AttributeName { get; set; }
    }

    public class ServerGridRequestModel
    {
        public int ViewId { get; set; }

        /// <summary>
        /// Page starts at 1 and PageSize at 10 when a request does not supply them.
        /// </summary>
        public int Page { get; set; } = 1;
        public int PageSize { get; set; } = 10;
        public ServerGridFilters Filters { get; set; }
        public List<ColumnAttributeModel> Columns { get; set; }
        public Dictionary<string, string> ColumnFilters { get; set; }
        public string SortColumn { get; set; }
        public string SortDirection { get; set; }
        public bool IsExport { get; set; }
    }


    public class ServerGridResponseModel<T>
    {
        /// <summary>
        /// TotalRecords is kept separate from Data, so it can differ from Data.Count. For example,
        /// 95 records with a PageSize of 10 could come back as a Data list of only 10 rows.
        /// </summary>
        public int TotalRecords { get; set; }
        public int Page { get; set; }
        public int PageSize { get; set; }
        public List<T> Data { get; set; }
    }
}
