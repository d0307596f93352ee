/*
 * Two flat input shapes for enquiries. TractorQueriesInput holds one query: its text and dates,
 * machine and request, location names with their integer master ids, the sender, and audit ids.
 * SampleFlatFileDealer holds one enquiry row routed to a dealer, with dealer and customer details
 * and the same master ids and audit ids. Neither class validates anything, and IsCorrect is a
 * plain flag that callers set.
 */
using System;
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public  class TractorQueriesInput
    {
        public string SerialNumber { get; set; }
        public string Time { get; set; }
        /// <summary>
        /// Date and CreatedTime are nullable, so a missing value is null, while EnquiryDate on this
        /// class is a plain DateTime that reads DateTime.MinValue when never set.
        /// </summary>
        public DateTime? Date { get; set; }
        /// <summary>
        /// DateExcel is a string kept beside the typed Date, so a cell that does not parse can
        /// still be held as text.
        /// </summary>
        public string DateExcel { get; set; }
        public string SparePart { get; set; }
        public string Model { get; set; }
        public string Request { get; set; }
        public string Producttype { get; set; }
        public string Tehsil { get; set; }
        public string District { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string MobileNumber { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string UserType { get; set; }
        public bool IsCorrect { get; set; }
        public string Created { get; set; }
        public DateTime? CreatedTime { get; set; }
        /// <summary>
        /// The mst_ ids are ints that default to 0, so an id never set reads the same as a real 0.
        /// </summary>
        public int mst_tehsil_Id { get; set; }
        public int mst_District_Id { get; set; }
        public int mst_Model_Id { get; set; }
        public int mst_State_Id { get; set; }
        public int RequestType_id { get; set; }

        public string Title { get; set; }
        public string MessageType { get; set; }
        public string Type { get; set; }
        public string IsFarmMachinery { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// u_by and c_by are longs that default to 0 when not set.
        /// </summary>
        public long u_by { get; set; }

        public long c_by { get; set; }

        public DateTime EnquiryDate { get; set; }
    }


    public   class SampleFlatFileDealer
    {
      
        public int RequestID { get; set; }

        public string DealerCode { get; set; }

        public string DealerName { get; set; }

        public string DealerCity { get; set; }

        public string DealerEmailID { get; set; }

        public string CustomerName { get; set; }

        public string CustomerNumber { get; set; }

        public string CustomerState { get; set; }

        public string CustomerDistrict { get; set; }

        public string CustomerTehsil { get; set; }

        public string CustomerMessage { get; set; }

        public string DateExcel { get; set; }

        /// <summary>
        /// EnquiryDate is nullable here but not on TractorQueriesInput, so code that moves a value
        /// between the two must handle null.
        /// </summary>
        public DateTime? EnquiryDate { get; set; }
        public bool IsCorrect { get; set; }
        public int mst_tehsil_Id { get; set; }
        public int mst_District_Id { get; set; }
        public int mst_Model_Id { get; set; }
        public int mst_State_Id { get; set; }

        public long u_by { get; set; }

        public long c_by { get; set; }
    }
}
