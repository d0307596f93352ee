/*
 * Carries an eligibility flag together with an accompanying text message.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class DealerEivoiceEligiblity
    {
        public bool IsEligible { get; set; }
        public string Message { get; set; }
    }
}
