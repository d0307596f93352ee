/*
 * One row of a stock-transfer report. It records the source and destination dealer with city and
 * state, the unit's serial, material and engine numbers, the transfer date, and invoice figures.
 * StateList lets the same object carry a state dropdown.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Service.Report
{
    public class StockTransfer
    {
        public IList<BaseData> StateList { get; set; }
        public string SourceDealerCode { get; set; }
        public string SourceCityName { get; set; }
        public string SourceStateName { get; set; }
        public string TractorSerialNumber { get; set; }
        public string MaterialCode { get; set; }
        public string EngineNumber { get; set; }
        public string TransferDate { get; set; }
        public string DestinationDealerCode { get; set; }
        public string DestinationCityName { get; set; }
        public string DestinationStateName { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        /// <summary>
        /// Invoice, tax and total amounts are strings, so they must be parsed before any sum or
        /// check.
        /// </summary>
        public string InvoiceAmt { get; set; }
        public string TaxAmt { get; set; }
        public string TotalAmt { get; set; }
    }
}
