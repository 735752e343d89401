using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.rest.controller.request.spi
{

    /// <summary>
    ///The TopSummaryStatsRequest represents an HTTP POST request to the Controller for BT Top Summary
    /// </summary>

    public interface ITopSummaryStatsRequest : IAgentRequest, IAppAgentRequest
    {
        /// <summary>
        /// Replaces the items sent in this Top Summary request.
        /// </summary>
        void setTopSummaryStatsItems(ICollection<TopSummaryStatsItem> topSummaryStatsItems);

    }
}
