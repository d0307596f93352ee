/*
 * Carries one event's form data. Validation attributes sit on the name, description, location,
 * dates and mobile. The other fields, such as SearchText, ColumnName, SDate and EDate, carry no
 * validation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Zalbevan.CDMS.UI.Areas.Admin.Models
{
    public class EventModel
    {
        public int ID { get; set; }
       
        /// <summary>
        /// The pattern allows letters, digits, spaces, line breaks and the listed punctuation.
        /// Description defaults to empty and is not Required, so a blank value passes.
        /// </summary>
        [RegularExpression(@"^[a-zA-Z0-9-,'.\r\n ]*$", ErrorMessage = "Special characters are not allowed")]
        public string Description { get; set; } = "";
        /// <summary>
        /// Required rejects null, empty and whitespace-only names. The pattern allows only letters,
        /// digits and spaces, so "Mela 1" passes and "Mela#1" fails.
        /// </summary>
        [Required(ErrorMessage = "Event Name is required")]
        [RegularExpression(@"^[a-zA-Z0-9 ]*$", ErrorMessage = "Special characters are not allowed")]
        public string EventName { get; set; }
        
        /// <summary>
        /// The dates are nullable, so a missing value binds as null and Required reports it.
        /// </summary>
        [Required(ErrorMessage = "Start Date is required")]
        public DateTime? StartDate { get; set; }
        [Required(ErrorMessage = "End Date is required")]
        public DateTime? EndDate { get; set; }
        [Required(ErrorMessage = "Location is required")]
        [RegularExpression(@"^[a-zA-Z0-9-,'.\r\n ]*$", ErrorMessage = "Special characters are not allowed")]
        public string Location { get; set; }
        /// <summary>
        /// The length rule needs exactly 10 characters: "9876543210" passes and "98765" fails.
        /// </summary>
        [Required(ErrorMessage = "Mobile Number is required")]
        [StringLength(10, MinimumLength = 10, ErrorMessage = "Mobile Number should be 10 digits long.")]
        public string Mobile { get; set; }
        public string EventType { get; set; }
        public string CreatedBy { get; set; }
        public string ModifiedBy { get; set; }
        public bool RestrictArea { get; set; }
        public string SearchText { get; set; }
        public double eventLocationLat { get; set; }
        public double eventLocationLng { get; set; }
        public DateTime? SDate { get; set; }
        public DateTime? EDate { get; set; }
        public int Session_DealerId { get; set; }
        public string ColumnName { get; set; }
        public bool IsActive { get; set; } = true;
    }
}
