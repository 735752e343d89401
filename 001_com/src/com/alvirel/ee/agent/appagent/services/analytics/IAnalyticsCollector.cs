using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.analytics
{
	/// <summary>
	/// The analytics collector interface. Each instance is expected to be thread-specific.
	/// </summary>
	public abstract class IAnalyticsCollector
	{
		/// <returns> true , if analytics collection is enabled </returns>
		public abstract bool isEnabled();

		/// <summary>
		/// Set once at construction; the factory compares it by reference with its current
		/// generation when a collector is released.
		/// </summary>
		public readonly object factoryTag;

		/// <summary>
		/// The base constructor - used by the base factory only.
		/// </summary>
		/// <param name="tag"> the factory tag - used for clearing data from older generations </param>
		protected internal IAnalyticsCollector( object tag)
		{

			// The tag is fixed at construction, so a collector cannot move to a new generation; it
			// is dropped instead.
			this.factoryTag = tag;
		}

		/// <summary>
		/// A notification methods for the collector to begin tracking transactions. May need to be used later.
		/// </summary>
		/// <param name="transactionContext"> the transaction context for the transaction that has been initiated </param>
		public virtual void notifyTransactionStart(ICurrentTransactionContext transactionContext)
        {

		}


		/// <summary>
		/// Add a piece of user generated data along with the transaction event. May be tagged with type information later.
		/// </summary>
		/// <param name="key"> the data type of the received user data </param>
		/// <param name="value"> the user data </param>
		public virtual void addUserData(string key, object value)
        {

		}

		/// <summary>
		/// Add a piece of captured info about an SQL query (SQL:...) invoked. Tagged with the SQL parameter type.
		/// </summary>
		/// <param name="name"> the name (ordinal with respect to the prepared SQL statement) of the parameter </param>
		/// <param name="value"> the parameter value passed originally in the SQL query </param>
		/// <param name="type"> the type of the SQL parameter </param>
		public virtual void addSQLParameterInfo(string name, string value, SQLParameterType? type)
        {
		}

		/// <summary>
		/// Process a subset of captured data from the inbound http request for a specific servlet controlled by a transaction definition.
		/// </summary>
		/// <param name="gathererConfigs"> transaction definition contained matches </param>
		/// <param name="request"> the decorated servlet request </param>
		public virtual void processServletRequest(List<HTTPRequestDataGathererConfig> gathererConfigs, ServletRequest request)
        {
		}

		/// <summary>
		/// Add the EUM correlation context. Tagged with the mobile session/device context and EUM report correlation guidance traits.
		/// </summary>
		/// <param name="eumContext"> the EUM context in the associated BTs Context </param>
		public virtual void addEumContext(IEndUserDataContext eumContext)
        {
		}

		/// <summary>
		/// <para>
		///  Add a method invocation exit call. Tagged with a subset of information guided by transaction definition data gathering rules.
		/// </para>
		/// </summary>
		/// <param name="exitCall"> the decorated method invocation exit call </param>
		public virtual void addExitCall(IExitCall exitCall)
        {
		}

		/// <summary>
		/// Finalize the analytics data collection instance and build the analytics data event to be sent to the controller via the transient channel.
		/// </summary>
		/// <param name="timeTaken"> the time-taken in milliseconds of the associated transaction </param>
		/// <param name="isError"> was an error encountered during the transaction </param>
		public virtual void notifyTransactionEnd(bool isTransactionRT, int timeTaken, bool isError, ICollection<IErrorObject> errors)
        {
		}

		/// <summary>
		/// Called by the factory before pooling, so implementations must reset all per-transaction
		/// state here.
		/// </summary>
		public abstract void clear();

	}

}
