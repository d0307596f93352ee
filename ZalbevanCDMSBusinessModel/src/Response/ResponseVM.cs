namespace Zalbevan.CDMS.BusinessModel.Response
{
    /// <summary>
    /// Outcome of a call with its data.
    /// </summary>
    public class ResponseVM<T>
    {
        public bool Success { get; set; }
        public int StatusCode { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}
