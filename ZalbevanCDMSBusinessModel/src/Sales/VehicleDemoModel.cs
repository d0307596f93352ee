/*
 * Records a vehicle demo given against an enquiry. It holds the enquiry and customer, model and
 * variant, demo number and date, odometer readings, temporary registration and times, follow-up
 * details, dealer context, and a list of per-attribute feedback. Feedback comes in two shapes: an
 * attribute row keyed by attribute and feedback ids, and a fuller row that also carries the demo
 * number, date and giver.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class VehicleDemoModel
    {
        /// <summary>
        /// Creating Feedbacks here gives every new demo an empty, non-null list, though the setter
        /// can still replace it with null.
        /// </summary>
        public VehicleDemoModel()
        {
            Feedbacks = new List<VehicleFeedbackModel>();
        }

        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        /// <summary>
        /// EnquiryDate, ProspectDate, DemoDate and NextFollowupDate are non-nullable, so any left
        /// unset read as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime EnquiryDate { get; set; }
        public DateTime ProspectDate { get; set; }
        public string CustomerName { get; set; }
        public string MobileNo { get; set; }
        public string CustomerEmail { get; set; }
        public int VehicleId { get; set; }
        public string ModelFamily { get; set; }
        public string ModelVariant { get; set; }
        public int ModelVariantId { get; set; }
        public string ModelCode { get; set; }
        public string ModelName { get; set; }
        public int ModelId { get; set; }
        public string ModelDescription { get; set; }
        public string DemoNo { get; set; }
        public int VehicleDemoId { get; set; }
        public DateTime DemoDate { get; set; }
        public string AssignedSalesman { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// Kilometre readings are plain ints, and nothing checks that EndKm is at least StartKm.
        /// StartTime and EndTime are text.
        /// </summary>
        public int StartKm { get; set; }
        public int EndKm { get; set; }
        public string TempRegNo { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public DateTime NextFollowupDate { get; set; }
        public string Discussion { get; set; }
        public string FollowupFeedback { get; set; }
        public string OverallRating { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int BranchId { get; set; }
        public int UserId { get; set; }
        public int GivenBy { get; set; }
        public string GivenByName { get; set; }
        public string DealerName { get; set; }
        public List<VehicleFeedbackModel> Feedbacks { get; set; }
    }

    public class VehicleFeedbackAttribute
    {
        public int AttributeId { get; set; } 
        public int FeedbackId { get; set; }
        public string AttributeName { get; set; }
        public string AttributeDesc { get; set; }
        public int Rating { get; set; }
        public string Remarks { get; set; }
    }

    public class VehicleFeedbackModel
    {        
        public int FeedbackId { get; set; }
        public string DemoNo { get; set; }
        public int AttributeId { get; set; }
        public string AttributeName { get; set; }
        public string AttributeDesc { get; set; }
        public int Rating { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Here DemoDate and GivenBy are strings, while the demo model holds them as a DateTime and
        /// an int.
        /// </summary>
        public string DemoDate { get; set; }
        public string GivenBy { get; set; }
        public string GivenByName { get; set; }
    }
}
