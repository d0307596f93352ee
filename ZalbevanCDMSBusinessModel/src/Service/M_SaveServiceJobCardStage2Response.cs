/*
 * Result of saving stage two of a job card: the job card id, an integer status, and a message.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_SaveServiceJobCardStage2Response
    {
        public int JobCardId { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }

    }
}
