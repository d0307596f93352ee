/*
 * Holds the same reply fields as M_NewProspectResponse minus PushMessage and SMS_TemplateId, so it
 * carries no push payload or SMS template id.
 */
namespace Zalbevan.CDMS.BusinessModel.Presales
{
    public class M_NewProspectResponse_FM
    {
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
        public int IsNew { get; set; }
        public int IsModified { get; set; }
        /// <summary>
        /// A long, matching SyncId on M_Prospect.
        /// </summary>
        public long SyncId { get; set; }
        public string Dealer { get; set; }
        public string SMGRPhNum { get; set; }
    }
}
