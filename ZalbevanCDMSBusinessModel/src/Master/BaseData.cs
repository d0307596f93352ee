/*
 * Common base for the master records that derive from it, holding identity, code and name text,
 * status ids, creation and update stamps, and an owning Dealer.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using System;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class BaseData  
    {
        public BaseData()
        {
            // Dealer is created here, so on a new instance it is not null and its members can be
            // read without a check until someone assigns null.
            Dealer=new Dealer();
        }
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string RefCode { get; set; }
        public int DocStatusId { get; set; }  
        public Dealer Dealer { get; set; }
        public char IsActive { get; set; }               
        public int CBy { get; set; }
        public DateTime CTime { get; set; } 
        /// <summary>
        /// UBy and UTime are nullable, unlike CBy and CTime, so an update stamp that was never set
        /// stays null rather than reading as zero or DateTime.MinValue.
        /// </summary>
        public int? UBy { get; set; }
        public DateTime? UTime { get; set; }
        public int RefListId { get; set; }
        public string RoleName { get;  set; }
    }
}
