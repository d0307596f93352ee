/*
 * E-invoice building blocks: service and access flags, plus document period, export, reference and
 * transaction details. RefDtls nests DocPerdDtls, and the other types are flat.
 */
namespace Zalbevan.CDMS.BusinessModel.EInvoice
{
    public class Service 
    {
        public string serviceCode { get; set; }
        public string serviceName { get; set; }
    }
    public class UserAccessInfo
    {
        public bool primary { get; set; }
        public bool admin { get; set; }
    }

    public class DocPerdDtls
    {
        /// <summary>
        /// These dates are long integers, not DateTime, so callers must convert them before use.
        /// </summary>
        public long InvStDt { get; set; }
        public long InvEndDt { get; set; }
    }

    public class ExpDtls
    {
        public string ShipBNo { get; set; }
        public long ShipBDt { get; set; }
        public string Port { get; set; }
        public bool RefClm { get; set; }
        public string ForCur { get; set; }
        public string CntCode { get; set; }
        public int ExpDuty { get; set; }
    }

    public class RefDtls
    {
        /// <summary>
        /// Created along with its owner, so RefDtls.DocPerdDtls is not null on a new instance
        /// unless it is reassigned.
        /// </summary>
        public DocPerdDtls DocPerdDtls { get; set; } = new DocPerdDtls();
        public string InvRm { get; set; }
        /// <summary>
        /// Typed as object so any JSON shape fits; callers must cast or inspect the value.
        /// </summary>
        public object PrecDocDtls { get; set; }
        public object ContrDtls { get; set; }
    }

    public class TranDtls
    {
        public string TaxSch { get; set; }
        public string SupTyp { get; set; }
        public bool RegRev { get; set; }
        public object EcmGstin { get; set; }
        public bool IgstOnIntra { get; set; }
    }
}
