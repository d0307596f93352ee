/*
 * Holds one gate pass: number, date and status, the vehicle's chassis and registration numbers,
 * who took it, remarks, an active flag, company and dealer ids, and creator and updater ids.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.GatePass
{
    public class GatePass
    {
        public int GatePassId { get; set; }
        public string GatePassNumber { get; set; }
        public DateTime GatePassDateTime { get; set; }
        public string Status { get; set; }
        public string ChassisNumber { get; set; }
        /// <summary>
        /// Nullable, so a pass can be stored without a reading.
        /// </summary>
        public int? Kilometer { get; set; }
        public string VehicleTakenBy { get; set; }
        public string RegistrationNumber { get; set; }
        public string Remarks { get; set; }
        public bool Is_Active { get; set; }
        public int Adm_Company_Id { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public int CompanyId { get; set; }
        public int DealerId { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
