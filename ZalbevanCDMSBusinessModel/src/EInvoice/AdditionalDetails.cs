namespace Zalbevan.CDMS.BusinessModel.EInvoice
{
    /// <summary>
    /// Part of an e-invoice document.
    /// </summary>
    public class AdditionalDetails
    {
    }
}
