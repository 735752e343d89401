using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations
{
	/// <summary>
	/// <p> 
	/// Wraps a <tt>TransactionMatchPointConfig</tt> provided by the controller. 
	/// Used by transient operations, where otherwise no IConfig exists;
	/// the IConfig has been present when the actual TransactionConfig had been established.
	/// </p>
	/// <p>
	/// While setting the tiername and corresponding generic business transaction vaues could
	/// be set and would be considered for naming, this is not the place to do so since the
	/// IConfig instances built by the IConfigHolder instantiated by the agent at startup, are
	/// likely to be considered by ALL controller assigned config objects, which must not be the
	/// case.
	/// </p>
	/// </summary>
	public class TransientConfigHolder : IConfigHolder
	{
		/// <summary>
		/// Fixed at construction; this holder never replaces or rebuilds the config.
		/// </summary>
		private readonly TransactionMatchPointConfig _transactionMatchPointConfig;

		/// <param name="transactionMatchPointConfig">base TransactionConfig, as provided by the controller </param>
		public TransientConfigHolder(TransactionMatchPointConfig transactionMatchPointConfig)
		{
			// The reference is kept as given with no null check, so a null config passes through
			// to getTransactionConfig callers.
			_transactionMatchPointConfig = transactionMatchPointConfig;
		}

		/// <returns> null, service endpoints not supported in this context. </returns>
		public virtual ServiceEndPointConfiguration getServiceEndPointConfig()
		{
			// Callers get null rather than an empty configuration, so any code reaching service
			// endpoints through this holder has to handle null.
			return null;
		}

		/// <returns> the TransactionMatchPointConfig provided at instanciate time. </returns>
		public virtual TransactionMatchPointConfig getTransactionConfig()
		{
			// The same instance is returned on every call; changes made to it by a caller are seen
			// by every later caller.
			return _transactionMatchPointConfig;
		}
	}
}
