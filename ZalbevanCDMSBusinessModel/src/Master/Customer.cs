/*
 * Customer record holding name, contact, birth, language and verification details on top of
 * BaseData, and building a display name from its name parts.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Customer : BaseData
    {
        public int CustomerTypeId { get; set; }        
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FatherName { get; set; }
        public string MobNumber { get; set; }
        public string AltNumber { get; set; }
        /// <summary>
        /// Age is stored separately from BirthDate, and nothing in this class derives one from the
        /// other.
        /// </summary>
        public DateTime BirthDate { get; set; }
        public int Age { get; set; }
        public string PrefLanguage { get; set; }
        public char IsVerified { get; set; }
        public string WhatsappNumber { get; set; }
        public int LanguageId { get; set; }

        public int UserId { get; set; }
        /// <summary>
        /// CustomerName is computed on each read, not stored; with FirstName set and LastName null
        /// it returns FirstName followed by a trailing space, because string concatenation treats
        /// null as empty.
        /// </summary>
        public string CustomerName
        {
            get
            {
                return FirstName + " " + LastName;
            }
        }
    }
}
