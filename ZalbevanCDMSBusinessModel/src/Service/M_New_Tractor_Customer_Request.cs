/*
 * Holds the input for a new tractor customer request on top of M_BaseData. It carries the
 * customer's and father's names and phone number, a location given as four integer ids plus a
 * free-text address and pincode, and the tractor's material id, chassis, engine and registration
 * numbers.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_New_Tractor_Customer_Request : M_BaseData
    {
        public string CustomerName { get; set; }

        public string FatherName { get; set; }

        public string PhoneNumber { get; set; }

        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int VillageId { get; set; }
        public string Address { get; set; }
        public string Pincode { get; set; }
        public int MaterialId { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        /// <summary>
        /// The purchase date is held as text, so its format is not checked here and depends on
        /// whatever reads it.
        /// </summary>
        public string PurchaseDate { get; set; }

        public string RegNo { get; set; }
        public string Proceed { get; set; }
    }
}
