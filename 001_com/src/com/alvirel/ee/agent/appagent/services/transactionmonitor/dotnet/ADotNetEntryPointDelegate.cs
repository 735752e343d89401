/*
 * Base class for .NET entry point delegates that captures the shared transaction monitor when
 * constructed. On start it only logs whether monitoring is enabled for the entry point. init and
 * stop do nothing, so subclasses get no setup or teardown from this class beyond that log line.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet
{
    public abstract class ADotNetEntryPointDelegate : AEntryPointDelegate
    {
        protected internal readonly ITransactionMonitor transactionMonitor;

        public ADotNetEntryPointDelegate()
        {
            // Read once per instance in the constructor, so this readonly field keeps whatever the
            // service returned at that moment.
            transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
        }

        public override void init(IServiceConfig serviceConfig, IConfigManager configManager)
        {
        }

        /// <summary>
        /// Picks the enabled or DISABLED message from transactionMatchPointConfig.isEnabled() and
        /// prefixes it with getEntryPointTagName().
        /// </summary>
        protected internal override void _start(DynamicRulesManager dynamicRulesManager, IBCIEngineService bciEngine, ITransactionSnapshotServiceBase snapshotService, TransactionMatchPointConfig transactionMatchPointConfig, ServiceEndPointConfiguration serviceEndPointConfiguration)
        {
            if (transactionMatchPointConfig.isEnabled())
            {
                logger.Info($"{getEntryPointTagName()} Monitoring is enabled");
            }
            else
            {
                logger.Info($"{getEntryPointTagName()} Monitoring is DISABLED");
            }
        }

        public override void stop()
        {
        }

        /// <summary>
        /// Static, so every subclass logs under the same name,
        /// com.alvirel.ADotNetEntryPointDelegate, because nameof resolves to this base class and
        /// not to the subclass.
        /// </summary>
        private static readonly ILogger logger = new LazyLogger($"com.alvirel.{(nameof(ADotNetEntryPointDelegate))}");
    }
}
