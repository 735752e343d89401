/*
 * Collects request data from a WCF endpoint when it is constructed and copies that data into a
 * RequestSegmentData when processed. The constructor records the request URL, falling back to the
 * transport URL when the request URL is null or empty. It records the endpoint parameters only
 * when the log-request-payload toggle is enabled at that moment. Because gatherData does nothing
 * and isAsync returns false, all capture happens at construction and process simply forwards to
 * fillRsd.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Agent.Interceptors.Entry_Points.WCF;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    using WCFEndPointPOJO = WCFEndPointReflector;

    internal class WCFDataGatherer : IRequestDataGatherer
    {

        private readonly String _url;
        private readonly NameValuePair[] _httpParams;


        public WCFDataGatherer(WCFEndPointPOJO endpoint) : base()
        {
            this._url = endpoint.getRequestURL();
            if (String.IsNullOrEmpty(_url))
            {
                _url = endpoint.getTransportURL();
            }
            if ((TransactionMonitoringService
                    .getTransactionMonitor().getTogglePropertyHandler()
                    .isPropertyEnabled("log-request-payload")))
            {
                _httpParams = endpoint.getParameters();
            }
        }

        public bool isAsync()
        {
            return false;
        }

        public void gatherData()
        {
        }

        public void process(CurrentSegmentData csd, RequestSegmentData rsd)
        {
            fillRsd(csd, rsd);
        }


        public void fillRsd(CurrentSegmentData csd, RequestSegmentData rsd)
        {
            // Both fields are optional, and an empty or null URL leaves the URL on rsd untouched.
            if (!String.IsNullOrEmpty(this._url))
            {
                rsd.setURL(_url);
            }
            // This is null when payload logging was off at construction, so no parameters are set
            // on rsd in that case.
            if (this._httpParams != null)
            {
                rsd.setHttpParameters(_httpParams);
            }
        }
    }
}
