/*
 * Carries an app version check: the request, built on M_BaseData, sends the client's version
 * number, OS type and mobile number, and the response returns version details, mandatory and
 * one-time flags, display text and ordering settings.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Account
{
    public class M_App_Version_Request : M_BaseData
    {
        public string VersionId { get; set; }


        public decimal VersionNo { get; set; }

        public int OSType { get; set; }

        public string MobileNumber { get; set; }


    }

    public class M_App_Version_Response
    {
        public int VersionId { get; set; }
        public decimal VersionNo { get; set; }
        public int IsMandatory { get; set; }
        public int IsOneTime { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string IsPlaceOrder { get; set; }
        public string PlaceOrderMsg { get; set; }
        public string ClosureDate { get; set; }
        public bool isFMEnable { get; set; }
    }
}
