/*
 * Supply line holding decimal-free double Target, Achieved and MarginPercentage, tax codes, a
 * spares group, its suppliers, and two id arrays.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class SupplyLine : BaseData
    {
        public double Target { get; set; }
        public double Achieved { get; set; }
        public double MarginPercentage { get; set; }
        public string TaxCode { get; set; }
        public string RetTaxCode { get; set; }
        /// <summary>
        /// Group and SupplierList are created with the object, so they are not null on a new
        /// instance; DelId and CrdId have no default and stay null until assigned.
        /// </summary>
        public SparesGroup Group { get; set; }=new SparesGroup();
        public List<SparesGroupSupplier> SupplierList { get; set; } = new List<SparesGroupSupplier>() { };
        public string[] DelId { get; set; }
        public string[] CrdId { get; set; }
    }
}
