/*
 * Stores a token, reads one back, and returns a nullable UTC time, so callers must handle the case
 * where no value is present.
 */
using Zalbevan.CDMS.BusinessModel.DigiSense;
using System;

namespace Zalbevan.CDMS.Repository.Contracts.DigiSense
{
    public interface IDigiSenseRepository
    {
        int AddToken(AddToken obj);
        AddToken GetToken();
        DateTime? GetUTCTime();
    }
}
