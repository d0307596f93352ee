/*
 * Storing and reading an AddToken record, plus a UTC time lookup whose nullable return can be
 * null.
 */
using Zalbevan.CDMS.BusinessModel.DigiSense;
using System;

namespace Zalbevan.CDMS.Service.DigiSense
{
    public interface IDigisenseService
    {
        int AddToken(AddToken obj);

        AddToken GetToken();

        DateTime? GetUTCTime();
    }
}
