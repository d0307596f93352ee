/*
 * Holds both the option lists for a complaint form's dropdowns and the values the user submits,
 * each field carrying the validation rules that ASP.NET MVC checks on binding. The option lists
 * are built from ManageDropdown items (Name, Id, Code), except Depotmodeldec, which uses
 * ManageDescrDropdown. Selected choices come back through the int Id properties, and free text
 * comes back through the string properties. Some fields also name a Complaint controller action
 * that the browser calls to validate them remotely.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Zalbevan.CDMS.BusinessModel.CCR
{
    public class CCRcs
    {
        /// <summary>
        /// Every option list starts as an empty list rather than null, so a view can loop over a
        /// list the controller never filled.
        /// </summary>
        public List<ManageDropdown> Depotdropdown { get; set; } = new List<ManageDropdown>();
        /// <summary>
        /// Each item here carries a DescId and a ModelName instead of the Name, Id and Code used by
        /// the other lists.
        /// </summary>
        public List<ManageDescrDropdown> Depotmodeldec { get; set; } = new List<ManageDescrDropdown>();
        public List<ManageDropdown> lstmster { get; set; } = new List<ManageDropdown>();

        public List<ManageDropdown> lstDealerLocation { get; set; } = new List<ManageDropdown>();

        public List<ManageDropdown> lstApplicationRelevant { get; set; } = new List<ManageDropdown>();

        public List<ManageDropdown> lstSeverity { get; set; } = new List<ManageDropdown>();

        public List<ManageDropdown> lstObjective { get; set; } = new List<ManageDropdown>();

        public List<DealerDetails> Dealers { get; set; } = new List<DealerDetails>();

        public List<TractorDetails> Tractors { get; set; } = new List<TractorDetails>();

        public List<SuggestionDetils> Suggestions { get; set; } = new List<SuggestionDetils>();

        public List<ManageDropdown> lstState { get; set; } = new List<ManageDropdown>();
        public List<ManageDropdown> lstModel { get; set; } = new List<ManageDropdown>();
        public List<ManageDropdown> lstHoStatus { get; set; } = new List<ManageDropdown>();

        public List<ManageDropdown> lstCCM { get; set; } = new List<ManageDropdown>();

        public List<ManageDropdown> lstDealerCode { get; set; } = new List<ManageDropdown>();

        public List<ManageDropdown> lstFeedback { get; set; } = new List<ManageDropdown>();

        public int Id { get; set; }
        
        /// <summary>
        /// These Required int fields receive the Id of the option chosen in the matching dropdown,
        /// and the error text is shown when that value is missing.
        /// </summary>
        [Required(ErrorMessage = "Please select aggregate")]
        public int AggregateId { get; set; }

        
        [Required(ErrorMessage = "Please select Complaint description")]
        public int ComplaintDescriptionId { get; set; }

        [Required(ErrorMessage = "Please select actual problem")]
        public int ActualProblemId { get; set; }

        [Required(ErrorMessage = "Please select state")]
        public int StateId { get; set; }

        [Required(ErrorMessage = "Please select model")]
        public int ModelId { get; set; }

        [Required(ErrorMessage = "Please select CCM")]
        public int CCMId { get; set; }

        [Required(ErrorMessage = "Please select DealerCode")]
        public int DealerId { get; set; }

        /// <summary>
        /// ChassisNo may contain only letters and digits, and an empty value passes the pattern.
        /// The Remote rule runs in the browser and POSTs ChassisNo together with Id to
        /// ValidateChassisNo on the Complaint controller, which shows the message when that action
        /// reports a clash.
        /// </summary>
        [RegularExpression(@"^[a-zA-Z0-9]*$", ErrorMessage = "Special characters are not allowed")]
        [Remote("ValidateChassisNo", "Complaint", AdditionalFields = "Id", ErrorMessage = "The complaint of this series of chassis has been raised earlier", HttpMethod = "POST")]
        public string ChassisNo { get; set; }

        [RegularExpression(@"^[a-zA-Z0-9]*$", ErrorMessage = "Special characters are not allowed")]
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        /// <summary>
        /// This pattern allows letters, digits, spaces, line breaks and a few punctuation marks, so
        /// multi-line text passes but a character such as ; or &lt; fails. The same pattern is
        /// repeated on the later free-text fields.
        /// </summary>
        [Required(ErrorMessage = "Please enter reason")]
        [RegularExpression(@"^[a-zA-Z0-9-,'.\r\n ]*$", ErrorMessage = "Special characters are not allowed")]
        public string OtherReason { get; set; }

        

        [Required(ErrorMessage = "Please select Severity")]
        public string Severity { get; set; }

        [Required(ErrorMessage = "Please select PTR date")]
        public string CrDate { get; set; }

        /// <summary>
        /// The pattern is tested against the int's text form. A count of 12 passes, while -3 fails
        /// because of its minus sign.
        /// </summary>
        [Required(ErrorMessage = "Please enter total no of cases")]
        [RegularExpression(@"^[0-9]*$", ErrorMessage = "Only numbers are allowed")]
        public int TotalNoOfcases { get; set; }

        [Required(ErrorMessage = "Please enter complaint reported by customer")]
        [RegularExpression(@"^[a-zA-Z0-9-,'.\r\n ]*$", ErrorMessage = "Special characters are not allowed")]
        public string ComplaintReportedByCustomer { get; set; }

        [Required(ErrorMessage = "Please enter dealer observation and action")]
        [RegularExpression(@"^[a-zA-Z0-9-,'.\r\n ]*$", ErrorMessage = "Special characters are not allowed")]
        public string DealerObservationAndAction { get; set; }

        [Required(ErrorMessage = "Please select applications relevant to failure")]
        public string ApplicationsRelevantToFailure { get; set; }

        
        public DealerDetails dealerDetails { get; set; }
        public string Dealer { get; set; }
        public TractorDetails TractorDetails { get; set; }
        public string Tractor { get; set; }
        

        public SuggestionDetils SuggestionDetils { get; set; }
        public string Suggestion { get; set; }

        public string RecordType { get; set; }

        public string File1 { get; set; }
        public string File2 { get; set; }
        public string File3 { get; set; }
        public string File4 { get; set; }
        public string File5 { get; set; }
        public string QAFile { get; set; }


        /// <summary>
        /// A new instance starts with Isdraft set to 1 unless the binder or caller sets another
        /// value.
        /// </summary>
        public int Isdraft { get; set; } = 1;
       
        public bool IssimilarCCR { get; set; }
       
        /// <summary>
        /// This Remote rule POSTs only this field's own value to the similarCCRReason action and
        /// sends no additional fields, unlike the ChassisNo check.
        /// </summary>
        [Required(ErrorMessage = "Please enter PTR reference no")]
        [Remote("similarCCRReason", "Complaint", ErrorMessage = "PTR reference no. does not exist", HttpMethod = "POST")]
        public string similarCCRReason { get; set; }
        public int Cby { get; set; }
        [Required(ErrorMessage = "Please select Objective")]
        public string Objective { get; set; }

        [Required(ErrorMessage = "Please enter Remark")]
        [RegularExpression(@"^[a-zA-Z0-9-,'.\r\n ]*$", ErrorMessage = "Special characters are not allowed")]
        public string Remark { get; set; }

        [Required(ErrorMessage = "Please select Status")]
        public int StatusId { get; set; }

        [Required(ErrorMessage = "Please select Rating")]
        public int FeedbackId { get; set; }

      

        /// <summary>
        /// Unlike the selections above, these ints carry no validation attributes of their own.
        /// </summary>
        public int HOStatusId { get; set; }
        public int EditFlagId { get; set; }
        public int ComplaintDescriptionIdedit { get; set; }
        public int ActualProblemIdedit { get; set; }


        public string DisplayFile1 { get; set; }
        public string DisplayFile2 { get; set; }
        public string DisplayFile3 { get; set; }
        public string DisplayFile4 { get; set; }
        public string DisplayFile5 { get; set; }
        public string CcmObservationAndAction { get; set; }

        public string role { get; set; }
    }

    /// <summary>
    /// A single dropdown option with a display Name, a numeric Id and a text Code.
    /// </summary>
    public class ManageDropdown
    {
        public string Name { get; set; }

        public int Id { get; set; }

        public string Code { get; set; }
    }
    public class ManageDescrDropdown 
    {
        public string ModelName { get; set; }

        public int DescId { get; set; }

       
    }

}
