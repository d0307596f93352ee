/*
 * Request and response shapes for a token service. Credentials go in GenerateTokenRequest, and a
 * token comes back in GenerateTokenResponse or RefreshTokenResponse. AddToken and digi_token each
 * hold a token together with its c_time and e_time.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.DigiSense
{
    public class DigiSenseViewModel
    {
    }
    public class GenerateTokenResponse
    {
        /// <summary>
        /// Defaults to an empty string, so a newly created response never carries a null Token.
        /// </summary>
        public string Token { get; set; } = string.Empty;
    }
    public class GenerateTokenRequest
    {
        public string userName { get; set; }
        public string password { get; set; }
        public string requestedFrom { get; set; }
        public string vehicleCategory { get; set; }
    }
    public class AddToken
    {
        public int Id { get; set; }
        public string Token { get; set; }
        public DateTime? c_time { get; set; }
        public DateTime? e_time { get; set; }
    }
    public class digi_token
    {
        public int Id { get; set; }
        public string token { get; set; }
        public DateTime? c_time { get; set; }
        public DateTime? e_time { get; set; }
    }
    public class RefreshTokenResponse
    {
        public string token { get; set; }
        public string refreshToken { get; set; }
    }
    public class RefreshTokenRequest
    {
        public string token { get; set; }
    }
    /// <summary>
    /// Holds only a record count, which reads 0 when unset.
    /// </summary>
    public class MappingVPNResponce
    {
        public int totalRecords { get; set; }
    }
    public class MappingRequest
    {
        public string ChasisNum { get; set; }
    }
}
