/*
 * Result of saving stage one of a job card: its id and number, an integer status, a message, and a
 * long SyncId.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    public  class M_SaveServiceJobCardStage1Response
    {
        public int JobCardId { get; set; }
        public int Status { get; set; }
        public long SyncId { get; set; }
        public string JobCardNumber { get; set; }
        public string Message { get; set; }
    }
}
