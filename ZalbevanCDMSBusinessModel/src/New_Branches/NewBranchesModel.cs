/*
 * Describes a dealer's branch, with the dealer's contact details, the branch's own contact and tax
 * details, and paging data. The class holds a list of its own type plus TotalRecords, so one
 * instance can serve both as a single branch row and as the container for a page of rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Zalbevan.CDMS.BusinessModel.Master;
namespace Zalbevan.CDMS.BusinessModel.New_Branches
{
    public class NewBranchesModel : BaseData
    {        
        public string DealerCode { get; set; }
        public string DealerName { get; set; }
        public string DealerEmail { get; set; }
        public string DealerMobile { get; set; }
        public string DealerCity { get; set; }
        public int BranchId { get; set; }
        public string BranchCode { get; set; }
        public string BranchName { get; set; }
        public string BranchMobile { get; set; }
        public string BranchEmail { get; set; }
        public string BranchPerson { get; set; }
        public string Designation { get; set; }
        public string BranchGstNo { get; set; }
        public string BranchCity { get; set; }
        public string BranchPinCode { get; set; }
        /// <summary>
        /// Self-referencing list. Rows inside it carry their own, usually unused, NewBranchesList,
        /// and it stays null until assigned.
        /// </summary>
        public IList<NewBranchesModel> NewBranchesList { get; set; }
        /// <summary>
        /// TotalRecords is stored apart from the list, so it can report the full match count while
        /// the list holds one page.
        /// </summary>
        public int TotalRecords { get; set; }
        public int Status { get; set; }
    }
}
