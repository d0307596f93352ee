/*
 * Defines response envelopes: two carry a type label with an untyped object payload, and
 * ApiResponse<T> carries a typed payload with a status, a message and an optional total count.
 */
using System.Runtime.Serialization;

namespace Zalbevan.CDMS.BusinessModel.Account
{
    [DataContract]
    public class Response
    {
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public object Data { get; set; }
    }
    public class ResponseWithData
    {
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public object Data { get; set; }
    }

    public class ApiResponse<T>
    {
        public bool Status { get; set; }       
        public T Data { get; set; }            
        public string Message { get; set; }   
        /// <summary>
        /// Nullable, so a missing count stays distinct from a count of zero.
        /// </summary>
        public int? TotalCount { get; set; }   
    }
}
