/*
 * Pulls tractor aging records from a remote API and stores them through the repository. It also
 * reads stored responses, posts a response payload to a second endpoint and updates status flags.
 * TractroAgingUpload drives the pull: it asks GetTractroAgingFromAPI for a one-record page to
 * learn the total, then requests everything in a single page and passes the result to the
 * repository. Each request filters on dates from the stored last movement date up to today. The
 * constructor creates the repository, and the endpoint settings are copied from Common.Common when
 * the instance is built.
 */
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Implementations.TractorAging;
using System;
using System.Data;

namespace Zalbevan.CDMS.Service.TractorAging
{
    public class TractorAgingService : ITractorAgingService
    {
        private readonly TractorAggingRepository _tractroAgingRepository;

        string TractorAgingAPI = Common.Common.TractorAgingAPI;
        string TractorAgingAPIRespo = Common.Common.TractorAgingAPIRespo;
        int WebApiTractorAgingBatchSize = Common.Common.WebApiTractorAgingBatchSize;
        /// <summary>
        /// Creates the repository itself rather than receiving it, so no other repository can be
        /// supplied to this class.
        /// </summary>
        public TractorAgingService()
        {
            _tractroAgingRepository = new TractorAggingRepository();
        }

        public int TractroAgingUpload()
        {
            int successCount = 0;
            string plant = string.Empty, material = string.Empty;
            // This first call uses page 1 with page size 1 only to read data.TotalCount. It sits
            // before the try block.
            MT_PRIVINOR_Tractor_Aging_Rcv1 mt_PRIVINOR_Tractor_Aging_Rcv = GetTractroAgingFromAPI(plant, material, 1, 1);
            try
            {
                // The total becomes the page size, so one request returns every record; for a
                // TotalCount of 250 this asks for page 1 of size 250. The last movement date is
                // read again for this second request.
                mt_PRIVINOR_Tractor_Aging_Rcv = GetTractroAgingFromAPI(plant, material, 1, mt_PRIVINOR_Tractor_Aging_Rcv.data.TotalCount);
                _tractroAgingRepository.InsertTractorAging(mt_PRIVINOR_Tractor_Aging_Rcv);
                return successCount;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private MT_PRIVINOR_Tractor_Aging_Rcv1 GetTractroAgingFromAPI(string plant, string material, int pageno, int pagesize)
        {
            DataSet dsLastMvtDate = _tractroAgingRepository.GetTractroLastMvtDate();
            string curdate = DateTime.Now.ToString("yyyy-MM-dd");
            // Reads the first row's mvt_date from the first table as text and formats today as
            // yyyy-MM-dd. This gives Date >='<mvt_date>' and Date <='<today>'. An empty first
            // table makes Rows[0] throw.
            var SAPBatch = new { page = pageno, pagesize = pagesize, filter = "Date >='" + dsLastMvtDate.Tables[0].Rows[0]["mvt_date"].ToString() + "' and "+ "Date <='" + curdate + "'" };
            // The as cast gives null when the result is not an MT_PRIVINOR_Tractor_Aging_Rcv1.
            return RestUtility.CallService<MT_PRIVINOR_Tractor_Aging_Rcv1>(TractorAgingAPI, string.Empty, SAPBatch, "POST", string.Empty, string.Empty, false) as MT_PRIVINOR_Tractor_Aging_Rcv1;
        }

        /// <summary>
        /// Posts the caller's object unchanged to the response endpoint. The as cast yields null
        /// for a result of any other type.
        /// </summary>
        public MT_PRIVINOR_Tractor_Aging_Res GetTractroAgingToAPI(object json)
        {
            return RestUtility.CallService<MT_PRIVINOR_Tractor_Aging_Res>(TractorAgingAPIRespo, string.Empty, json, "POST", string.Empty, string.Empty, false) as MT_PRIVINOR_Tractor_Aging_Res;
        }

        public DataSet SendAgingResponce()
        {
            try
            {
                return _tractroAgingRepository.GetTractroAgingResponse();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int UpdateStatusFlag(int id, string status)
        {
            return _tractroAgingRepository.UpdateStatusFlag(id, status);
        }

        public DataSet InsertTractorAging(MT_PRIVINOR_Tractor_Aging_Rcv1 mT_PRIVINOR_Tractor_Aging_Rcv)
        {
            return _tractroAgingRepository.InsertTractorAging(mT_PRIVINOR_Tractor_Aging_Rcv);
        }
    }
}
