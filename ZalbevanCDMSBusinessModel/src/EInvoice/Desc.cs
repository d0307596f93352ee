using System;

namespace Zalbevan.CDMS.BusinessModel.EInvoice
{
    /// <summary>
    /// IRN, acknowledgement number and date of an invoice already registered, as an IRP error
    /// reports them.
    /// </summary>
    public class Desc
    {
        public string AckNo { get; set; }
        public DateTime AckDt { get; set; }
        public string Irn { get; set; }
    }
}
