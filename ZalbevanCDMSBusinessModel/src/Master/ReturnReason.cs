/*
 * Return reason record that does not derive from BaseData, so it declares its own Id, creator and
 * active fields and gets no Dealer object; it also carries a nested list of its own type and a
 * TotalRecords count.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class ReturnReason
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// UserId and DealerId are nullable, so either may be left unset, while CompanyId and CBy
        /// always hold a number, zero by default.
        /// </summary>
        public int? UserId { get; set; }
        public int? DealerId { get; set; }
        public int CompanyId { get; set; }
        public int CBy { get; set; }
        /// <summary>
        /// IsActive is a string here, unlike the char IsActive on BaseData records.
        /// </summary>
        public string IsActive { get; set; }
        public IList<ReturnReason> ReturnReasonList { get; set; }
        public int TotalRecords { get; set; }
    }
}
