/*
 * Holds the user profile and session data of a sign-in reply. Data carries a token with a numeric
 * expiry, contact and status fields, and a list of AssociatedOrg entries, each pairing an
 * Organisation with its UserAccessInfo. EInvoice itself has no members.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.EInvoice
{
    public class EInvoice
    {

    }
    public class AssociatedOrg
    {
        public Organisation organisation { get; set; }
        public UserAccessInfo userAccessInfo { get; set; }
    }

    public class Data
    {
        public string token { get; set; }
        public string userId { get; set; }
        public long expiry { get; set; }
        public string email { get; set; }
        public string mobile { get; set; }
        public string givenName { get; set; }
        public string lastName { get; set; }
        public string state { get; set; }
        public string verificationStatus { get; set; }
        /// <summary>
        /// passwordLastModified and lastUpdated are typed object, so they accept any value shape.
        /// </summary>
        public object passwordLastModified { get; set; }
        public List<AssociatedOrg> associatedOrgs { get; set; }
        public string timezone { get; set; }
        public string locale { get; set; }
        public long createdOn { get; set; }
        public object lastUpdated { get; set; }
    }



    
}
