/*
 * Tax element row with a module id and string Type, Value, TaxTerm and DepTaxTerm; Value is text,
 * not a number.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class TaxElement : BaseData
    {
        public int ModuleId { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public string TaxTerm { get; set; }
        public string DepTaxTerm { get; set; }
    }
}
