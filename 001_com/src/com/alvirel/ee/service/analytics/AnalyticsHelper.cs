/*
 * Supplies a single static factory for the analytics collector, passing the tag, logger,
 * workspace, every spy object and the scheduled sink-writer tasks straight to a DotNetSpyMaster
 * constructor.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.service.analytics.collector;
using com.alvirel.ee.service.analytics.workspace;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.service.analytics
{
    public class AnalyticsHelper
    {
        public static IAnalyticsCollector createSpyMaster(Object tag, AlviRel.Log.ILogger logger, Workspace workspace, HeaderFooterSpy headerFooterSpy, TransactionSpy txnSpy, UserDataSpy userDataSpy, ServletSpy servletSpy, IList<IAgentScheduledFuture> sinkWriterTask)
        {
            return new DotNetSpyMaster(tag, logger, workspace, headerFooterSpy, txnSpy, userDataSpy, servletSpy, sinkWriterTask);
        }
    }
}
