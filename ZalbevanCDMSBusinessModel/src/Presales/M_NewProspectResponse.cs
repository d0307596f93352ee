/*
 * Reply and lookup shapes for creating a prospect: contact numbers, prospect id and code, status,
 * message and SMS texts, sync flags, and a push message with a device key, a type and an untyped
 * payload.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    public class M_NewProspectResponse
    {
        /// <summary>
        /// Creates PushMessage up front so a fresh response has one ready to fill.
        /// </summary>
        public M_NewProspectResponse()
        {
            this.PushMessage = new M_PushMessage();
        }
        public string PhNum { get; set; }
        public string WhatsappPhNum { get; set; }
        public int PropId { get; set; }
        public string PropCode { get; set; }
        public int status { get; set; }
        public string Message { get; set; }
        public string Image { get; set; }
        public string SMS { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public M_PushMessage PushMessage { get; set; }
        public int IsNew { get; set; }
        public int IsModified { get; set; }
        public long SyncId { get; set; }
        public string Dealer { get; set; }
        public string SMGRPhNum { get; set; }

        public string SMS_TemplateId { get; set; }
    }

    public class M_PushMessage
    {
        public string devicekey { get; set; }
        public int Type { get; set; }

        /// <summary>
        /// Typed as object, so any payload can be placed here, and a serializer writes it by its
        /// runtime shape.
        /// </summary>
        public object Details { get; set; }
    }

    public class M_LeadSource
    {
        public int Id { get; set; }
        public int code { get; set; }
        public string name { get; set; }
    }

    public class M_Lead
    {
        /// <summary>
        /// No initializer, so LeadTypes is null until assigned.
        /// </summary>
        public List<M_LeadSource> LeadTypes { get; set; }
    }
}
