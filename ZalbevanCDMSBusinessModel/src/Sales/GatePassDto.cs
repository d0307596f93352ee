/*
 * Carries one gate pass: its number, date and time, chassis and registration numbers, kilometres,
 * who took the vehicle, and the ids of the creating user and the dealer.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class GatePassDto
    {
        public int GatePassId { get; set; }
        public string GatePassNumber { get; set; }
        /// <summary>
        /// When unset, GatePassDateTime holds DateTime.MinValue.
        /// </summary>
        public DateTime GatePassDateTime { get; set; }
        public string ChassisNumber { get; set; }
        public int Kilometer { get; set; }
        public string VehicleTakenBy { get; set; }
        public string RegistrationNumber { get; set; }
        public string Remarks { get; set; }
        public int CreatedBy { get; set; }
        public int DealerId { get; set; }
        public string DealershipName { get; set; }
    }
}
