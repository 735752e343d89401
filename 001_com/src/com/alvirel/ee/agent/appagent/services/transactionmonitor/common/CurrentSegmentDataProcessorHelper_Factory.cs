/*
 * Builds CurrentSegmentDataProcessorHelper from four dependencies: the transaction configuration
 * channel, the thread local manager, the analytics configuration state and the sensitive data
 * scrubber. Each Get call queries the four providers once, left to right, and passes the results
 * to the constructor. If the analytics provider is the plain AnalyticsConfigState_Factory, each
 * helper gets its own new state object, because that factory constructs one per Get.
 */
using AlviRel.Common;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.agent.util.scrub;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class CurrentSegmentDataProcessorHelper_Factory : dagger.@internal.Factory<CurrentSegmentDataProcessorHelper>, IServiceProvider<CurrentSegmentDataProcessorHelper>
    {
        private readonly IServiceProvider<TransactionConfigChannel> configChannelProvider;
        /// <summary>
        /// The thread local manager is passed second, between the configuration channel and the
        /// analytics state.
        /// </summary>
        private readonly IServiceProvider<ThreadLocalManager> tlmProvider;
        private readonly IServiceProvider<AnalyticsConfigState> analyticsConfigStateProvider;
        private readonly IServiceProvider<SensitiveDataScrubber> scrubberProvider;

        public CurrentSegmentDataProcessorHelper_Factory(IServiceProvider<TransactionConfigChannel> configChannelProvider, IServiceProvider<ThreadLocalManager> tlmProvider, IServiceProvider<AnalyticsConfigState> analyticsConfigStateProvider, IServiceProvider<SensitiveDataScrubber> scrubberProvider)
        {
            this.configChannelProvider = configChannelProvider;
            this.tlmProvider = tlmProvider;
            this.analyticsConfigStateProvider = analyticsConfigStateProvider;
            this.scrubberProvider = scrubberProvider;
        }

        public CurrentSegmentDataProcessorHelper Get()
        {
            return new CurrentSegmentDataProcessorHelper(configChannelProvider.Get(), tlmProvider.Get(), analyticsConfigStateProvider.Get(), scrubberProvider.Get());
        }

        public static dagger.@internal.Factory<CurrentSegmentDataProcessorHelper> create(IServiceProvider<TransactionConfigChannel> configChannelProvider, IServiceProvider<ThreadLocalManager> tlmProvider, IServiceProvider<AnalyticsConfigState> analyticsConfigStateProvider, IServiceProvider<SensitiveDataScrubber> scrubberProvider)
        {
            // Returns the factory typed as a dagger Factory. None of the four providers is called
            // at this point.
            return new CurrentSegmentDataProcessorHelper_Factory(configChannelProvider, tlmProvider, analyticsConfigStateProvider, scrubberProvider);
        }
    }
}
