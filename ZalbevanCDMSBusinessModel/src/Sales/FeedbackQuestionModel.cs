/*
 * One shape serves both a feedback question, scoped by type, model, variant and vehicle group, and
 * a dealer's answer to it, with rating, remarks, chassis and invoice numbers and a submitted flag.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class FeedbackQuestionModel
    {
        public int QuestionId { get; set; }
        public int FeedbackTypeId { get; set; }
        public string FeedbackTypeName { get; set; }
        public string QuestionText { get; set; }
        public int ModelId { get; set; }
        public int VariantId { get; set; }
        public int VehicleGroup { get; set; }
        public bool IsActive { get; set; }
        public int Rating { get; set; }
        public string Remarks { get; set; }
        public string ChassisNo { get; set; }
        public string InvoiceNo { get; set; }
        public int CompanyId { get; set; }
        public int DealerId { get; set; }
        public bool IsSubmitted { get; set; }
    }
}
