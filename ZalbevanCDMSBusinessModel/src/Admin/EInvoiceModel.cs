/*
 * Wraps a list of warranty claim rows that starts null. WarrantyClaim mixes fields grouped for
 * excel download and for add or update with status, rejection, file URL, paging and id fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class EInvoiceModel
    {
        public List<WarrantyClaim> lstClaim { get; set; } = default!;
    }

    /// <summary>
    /// Among the ids, user_id, branch_id and adm_dealer_id can be null, while adm_company_id and
    /// Srv_warranty_claim_hdr_id start at 0.
    /// </summary>
    public class WarrantyClaim
    {
        public long SrNo { get; set; }
        #region download excel
        public string ? DealerCode { get; set; }

        public string? Location { get; set; }


        public string? inv_img_partial { get; set; }

        #endregion

        #region ADD OR UPDATE
        public string ? TaxInvoiceDate { get; set; }
        public string ? ClaimNo { get; set; }
        public string ? TaxInvoiceNo { get; set; }
        public string? CreditNoteTOMAM { get; set; }

        public string? RejectedTaxInvoiceNo { get; set; }

        #endregion



        public string? ClaimDate { get; set; }

        public int PageNo { get; set; }
        public string? show_partial_upload_popup { get; set; }


        public string? SAPRejectionReason { get; set; }

        public string? Status { get; set; }


        public string ? ImageUrl { get; set; }
        /// <summary>
        /// These non-nullable string properties have no initializer, so they start null despite
        /// their declared type.
        /// </summary>
        public string Tax_invoice_no_pdf_file_url { get; set; }

        public string Rejected_claim_credit_note_no_pdf_file_url { get; set; }
        public string Partial_rejected_tax_invoice_no_pdf_file_url { get; set; }
        public string Partial_rejected_tax_invoice_no { get; set; }
        public string Partial_rejected_tax_invoice_date { get; set; }
        public string inv_img { get; set; }




        public string Rejected_claim_credit_note_no { get; set; }
        public long Srv_warranty_claim_hdr_id { get; set; }
        public int? user_id { get; set; }
        public int? branch_id { get; set; }
        public int? adm_dealer_id { get; set; }
        public int adm_company_id { get; set; }
        /// <summary>
        /// Both pending counters are plain ints starting at 0.
        /// </summary>
        public int pendinginvupload { get; set; }
        public int pendinginvuploadpartial { get; set; }
    }
}
