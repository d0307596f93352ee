/*
 * Holds one gate pass: its number and type, the requester and optional approver, the purpose,
 * items and vehicle, the issue date and validity window, QR code data, status, and who created and
 * modified it.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel
{
    /// <summary>
    /// A gate pass issued to a requester for a purpose, valid over a period.
    /// </summary>
    public class GatePassModel
    {
        /// <summary>
        /// Nullable, so a pass can exist here without an id.
        /// </summary>
        public int? GatePassID { get; set; }
        public string PassNumber { get; set; }
        public string PassType { get; set; }
        public int RequesterID { get; set; }
        /// <summary>
        /// Nullable, so a pass can carry no approver.
        /// </summary>
        public int? ApproverID { get; set; }
        public string Purpose { get; set; }
        public string ItemDescription { get; set; }
        public string VehicleNumber { get; set; }
        public DateTime IssueDate { get; set; }
        /// <summary>
        /// ValidFrom and ValidTo are non-nullable and default to DateTime.MinValue if unset.
        /// Nothing here checks that ValidFrom comes before ValidTo.
        /// </summary>
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public string QRCodeData { get; set; }
        public string Status { get; set; }
        public string CreatedBy { get; set; }
        public string ModifiedBy { get; set; }
    }
}
