/*
 * Finance document record referring to its group through FinanceDocumentGroupId.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class FinanceDocument : BaseData  
    {
        public int FinanceDocumentGroupId { get; set; }
    }
}
