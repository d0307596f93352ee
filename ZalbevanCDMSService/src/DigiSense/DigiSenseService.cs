/*
 * Stores and reads a token and fetches a UTC time through the injected repository, passing each
 * call through unchanged.
 */
using System;
using Zalbevan.CDMS.BusinessModel.DigiSense;
using Zalbevan.CDMS.Repository.Contracts.DigiSense;
namespace Zalbevan.CDMS.Service.DigiSense
{
    public class DigiSenseService : IDigisenseService
    {
        private IDigiSenseRepository _DigiSenseRepository;
        public DigiSenseService(IDigiSenseRepository DigiSenseRepository)
        {
            _DigiSenseRepository = DigiSenseRepository;
        }
        public int AddToken(AddToken obj)
        {
            return _DigiSenseRepository.AddToken(obj);
        }
        public AddToken GetToken()
        {
            return _DigiSenseRepository.GetToken();
        }
        /// <summary>
        /// The result is nullable, so callers must handle null.
        /// </summary>
        public DateTime? GetUTCTime()
        {
            return _DigiSenseRepository.GetUTCTime();
        }
    }
}
