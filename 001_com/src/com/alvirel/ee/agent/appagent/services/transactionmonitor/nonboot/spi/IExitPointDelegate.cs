/*
 * Declares an exit-point handler with init, configure (which takes an initialized flag), start
 * with a constructor-mode flag, stop, and an enabled switch.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using system = System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IExitPointDelegate
	{
		void init(IServiceConfig serviceConfig, IConfigManager configManager);
		void configure(IExitPointConfiguration configuration, bool initialized);
		void start(IBCIEngineService bciEngine, ITransactionSnapshotServiceBase snapshotService, bool isConstructorMode);
		void stop();
		void setEnabled(bool b);
		bool isEnabled();
	}
}
