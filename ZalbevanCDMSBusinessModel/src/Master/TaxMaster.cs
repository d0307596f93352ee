/*
 * Tax master with module name, EFrom, invoice and active text fields, holding its TaxElement rows
 * in a list.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class TaxMaster : BaseData
    {
        public string Module { get; set; }
        /// <summary>
        /// The list starts empty, so a new TaxMaster can take elements without a null check.
        /// </summary>
        public List<TaxElement> TaxElementList { get; set; } = new List<TaxElement>();
        public string EFrom { get; set; }
        public string RetInvoice { get; set; }
        public string taxInvoice { get; set; }
        public string TaxActive { get; set; } 

    }
}
