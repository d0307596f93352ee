/*
 * Records an owned tractor against an enquiry as plain properties on top of BaseData, with no
 * logic of its own.
 */
using System;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    /// <summary>
    /// A tractor the prospect already owns, recorded on an enquiry.
    /// </summary>
    public class EnquiryTractor : BaseData
    {
        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        public DateTime EnquiryDate { get; set; }
        public int ModelId { get; set; }
        public int PurchaseYear { get; set; }
        public int AnnualHoursUsed { get; set; }
        public string SerialNo { get; set; }
        /// <summary>
        /// Each satisfaction flag is a single char that reads as '\0' until set; nothing here
        /// limits which letters are allowed.
        /// </summary>
        public char TractorSatisify { get; set; }
        public char ServiceSatisify { get; set; }
        public char SparesSatisify { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Nullable, so a tractor with no known registration or purchase date keeps null instead of
        /// DateTime.MinValue, unlike the non-nullable EnquiryDate.
        /// </summary>
        public DateTime? RegDate { get; set; }
        public string RegNumber { get; set; }
        public DateTime? PurchaseDate { get; set; }
        public int ManufacturerId { get; set; }
        public int BranchId { get; set; }
    }
}
