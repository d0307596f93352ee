/*
 * Appointment validation request with a nullable jobcard date, appointment number and customer id,
 * and a response holding a message and an integer id.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_validate_Appointment : M_BaseData
    {
        public DateTime? JobcardDate { get; set; }
        public string Appointment_no { get; set; }
        public int CustomerId { get; set; }
    }

    public class M_validate_Appointment_Response
    {
        public string Message { get; set; }
        public int Id { get; set; }
    }
}
