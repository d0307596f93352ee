/*
 * Plain data shapes for recording which customers were contacted and which tractors they own.
 * Request classes carry what a user submits, along with that user's role, name and mobile. The
 * read-side classes, CustomerConnectCompetitor and GetCustomerConnect, repeat the customer fields
 * and add a CustomerConnectId key, but have no user fields. Competitor records hold brand choices
 * as lists of brand ids, while connect records hold ModelManufacture rows. Every list starts
 * empty, and every string except BrandsOwn starts as "", so callers can append or compare without
 * null checks.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Zalbevan.CDMS.BusinessModel.CustomerConnect
{
    /// <summary>
    /// retval holds the numeric outcome and is 0 until set; ErrorMessage reads "" rather than null
    /// when nothing was written.
    /// </summary>
    public class CCResponseResult
    {
        public int retval { get; set; }
        public string ErrorMessage { get; set; } = "";
    }
    /// <summary>
    /// The dates are plain strings, so nothing here parses or checks their format, and an unset
    /// field is "".
    /// </summary>
    public class CCRequestResult
    {
        public string from_date { get; set; } = "";
        public string to_date { get; set; } = "";
        public string search { get; set; } = "";
    }
    /// <summary>
    /// Input for saving a competitor-ownership entry; the User fields say who submits it, and they
    /// do not reappear in CustomerConnectCompetitor.
    /// </summary>
    public class CustomerConnectCompetitorRequest
    {
        public string CustomerMobileNumber { get; set; } = "";
        public string AlternateMobileNumber { get; set; } = "";
        public string CustomerName { get; set; } = "";
        public int UserRoleid { get; set; }
        public string UserRole { get; set; } = "";
        public string UserName { get; set; } = "";
        public string UserMobile { get; set; } = "";

        /// <summary>
        /// Kept beside the brand list, so ownership of Zalbevan tractors is recorded on its own.
        /// </summary>
        public bool HaveZalbevan { get; set; }
        public int NumberOfTractor { get; set; }
        public string Remarks { get; set; } = "";
        /// <summary>
        /// Each entry carries only a BrandId, and nothing here stops the same id from appearing
        /// twice.
        /// </summary>
        public List<CustomerConnectCompetitorBrand> SelectedBrands { get; set; } = new List<CustomerConnectCompetitorBrand>();
    }
    /// <summary>
    /// Wraps one brand id, so the list is a list of objects with a BrandId rather than of bare
    /// numbers.
    /// </summary>
    public class CustomerConnectCompetitorBrand { public int  BrandId { get; set; } }
    public class CustomerConnectCompetitor
    {
        public int CustomerConnectId { get; set; } 
        public string CustomerMobileNumber { get; set; } ="";
        public string AlternateMobileNumber { get; set; }="";
        public string CustomerName { get; set; } ="";
        public bool HaveZalbevan { get; set; }
        public int NumberOfTractor { get; set; }
        public string Remarks { get; set; } = "";
        public List<CustomerConnectCompetitorBrand> SelectedBrands { get; set; } = new List<CustomerConnectCompetitorBrand>();
        /// <summary>
        /// Sits beside SelectedBrands, and nothing in this class keeps the two lists in step.
        /// </summary>
        public List<Sync.M_Customer_Connect_Competitor_Brand> Brands { get; set; } = new List<Sync.M_Customer_Connect_Competitor_Brand>();
    }
     
    /// <summary>
    /// Inherits every competitor field and adds one string, BrandsOwn, which starts as null, unlike
    /// the inherited strings.
    /// </summary>
    public class CustomerConnectCompetitorList : CustomerConnectCompetitor
    {
        public string BrandsOwn { get; set; }
    }
    public class CustomerConnectCompetitorHistory
    {
        public List<CustomerConnectCompetitorList> HistoryList { get; set; } = new List<CustomerConnectCompetitorList>();
    }
    /// <summary>
    /// Location is given as four ids from state down to village, and the dealer as both code and
    /// id; an unset id is 0.
    /// </summary>
    public class CustomerConnectRequest
    {
        public string CustomerMobileNumber { get; set; } = "";
        public string AlternateMobileNumber { get; set; } = "";
        public string CustomerName { get; set; }= "";
        public int Stateid { get; set; }
        public int DistrictId { get; set; }
        public int Tehsilid { get; set; }
        public int VillageId { get; set; }
        public string DealerCode { get; set; } ="";
        public int DealerId { get; set; }
        public int UserRoleid { get; set; }
        public string UserRole { get; set; } = "";
        public string UserName { get; set; } = "";
        public string UserMobile { get; set; } = "";
        public int NumberOfTractor { get; set; }
        public string Remarks { get; set; } = "";
        /// <summary>
        /// One entry per tractor; NumberOfTractor is set separately and is not checked against this
        /// list's count.
        /// </summary>
        public List<ModelManufacture> ModelManufacture { get; set; } = new List<ModelManufacture>();
    }
    public class ModelManufacture
    {
        /// <summary>
        /// Id identifies the row itself and Modelid identifies the model, so the two are not
        /// interchangeable.
        /// </summary>
        public int Id { get; set; }
        public int Modelid  { get; set; }
        public string ChassisNumber { get; set; } = "";
        public string ModelName { get; set; } = "";
        public int ManufactureYear { get; set; }
        public int ModelBrandId { get; set; }
        public string ModelBrandName { get; set; } = "";
    }
    /// <summary>
    /// Read-back form of CustomerConnectRequest: it has the same customer, location and tractor
    /// fields, plus the key, but no dealer or user fields.
    /// </summary>
    public class GetCustomerConnect
    {
        public int CustomerConnectId { get; set; }
        public string CustomerMobileNumber { get; set; } = "";
        public string AlternateMobileNumber { get; set; } = "";
        public string CustomerName { get; set; } = "";
        public int Stateid { get; set; }
        public int DistrictId { get; set; }
        public int Tehsilid { get; set; }
        public int VillageId { get; set; }
        public int NumberOfTractor { get; set; }
        public string Remarks { get; set; } = "";
        public List<ModelManufacture> ModelManufacture { get; set; } = new List<ModelManufacture>();
    }
}
