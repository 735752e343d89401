/*
 * Upload request for TopSummaryStatsItem values, set as one collection and sent through
 * IAgentRequest.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    using System.Collections.Generic;
    using com.alvirel.ee.controller.api.dto.transactionmonitor;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;

    public interface ITopSummaryStatsRequest : IAgentRequest
    {
        void setTopSummaryStatsItems(ICollection<TopSummaryStatsItem> topSummaryStatsItems);
    }
}
