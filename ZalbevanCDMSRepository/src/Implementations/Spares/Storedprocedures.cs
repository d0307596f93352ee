namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    /// <summary>
    /// Names of the stored procedures SparesSurplusRepository calls, as the neighbouring
    /// QuatationRepository names them.
    /// </summary>
    internal static class Storedprocedures
    {
        /// <summary>
        /// Each value is sent as a procedure name, so editing a string changes which procedure
        /// runs.
        /// </summary>
        public const string USP_SPR_SPARE_SALE_LIST_PAGING = "usp_spr_spare_sale_list_paging";
        public const string USP_SPR_SPARE_SALE_CUSTOMER_LIST_PAGING = "usp_spr_spare_sale_customer_list_paging";
        public const string USP_SPR_SPARE_SALE_LABOUR_LIST_PAGING = "usp_spr_spare_sale_labour_list_paging";
        public const string USP_SPR_LABOUR_SERVICE_TAX_LIST_PAGING = "usp_spr_labour_service_tax_list_paging";
        public const string USP_SPR_SALE_ORDER_INS_UPD = "usp_spr_sale_order_ins_upd";
        public const string USP_SPR_SPARE_SALE_ORDER_GET = "usp_spr_spare_sale_order_get";
        public const string USP_DLR_SURPLUS_QTY_GET = "usp_dlr_surplus_qty_get";
        /// <summary>
        /// The constant names here differ from the procedure names they hold. Callers go by the
        /// constant and the database by the string, so rename either side only together with its
        /// users.
        /// </summary>
        public const string USP_DLR_SURPLUS_GET_PARTNUMBER = "usp_dlr_GetPartNumberForAutoComplete";
        public const string USP_DLR_SURPLUS_VALIDATE_PARTNUMBER = "usp_dlr_ValidatePartNumberForAutoComplete";
        public const string USP_DLR_SAVE_SPARES_SURPLUS = "usp_dlr_save_spares_surplus";
        public const string USP_DLR_UPDATE_SPARES_SURPLUS = "usp_dlr_update_spares_surplus";
        public const string USP_DLR_DELETE_SPARES_SURPLUS = "usp_dlr_delete_Spares_Surplus";
        public const string USP_DLR_GET_SURPLUS_ALLDEALER = "usp_dlr_get_surplus_alldealer";
    }
}
