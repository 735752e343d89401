/*
 * Exit-call performance counter whose metric path ends in a caller-supplied custom metric name
 * rather than the counter type alone. generateMetricIdentifier starts from the BT metric root,
 * adds "Exit Call" and "To" links, then uses the custom name as the leaf, optionally followed by
 * the counter type id. Instances are pooled: the static get overloads reuse the instance held in
 * cache through setValues, or construct a new one when the slot is empty, and release puts a
 * recyclable instance back after recycle has cleared it. Equals and GetHashCode extend the base
 * comparison with the custom metric name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics

{

	/// <summary>
	/// Represents a Exit Call Performance Counter for a Transaction Component.
	/// 
	/// Carries forward the following pieces of information.
	/// - Source: The source from which this exit call originated.
	/// - Destination: The destination service to which this call is being made.
	/// - Service: The actual service (bt.name) that is being called.
	/// - Performance Counter (Response Time, # of occurances).
	/// - Caller Chain : Series of BTs that were traversed to get here
	/// </summary>
	public sealed class BTExitCallCustomMetricCounter : BTExitCallPerformanceCounter
	{
		private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.BTExitCallCustomMetricCounter");
		/// <summary>
		/// Single-slot store for a reusable counter: release fills it and setValues empties it, so
		/// one instance is never held in the slot and handed out at the same time.
		/// </summary>
		private static ClearableThreadLocal<BTExitCallCustomMetricCounter> cache = new ClearableThreadLocal<BTExitCallCustomMetricCounter>();

		private string customMetricName;
		/// <summary>
		/// When true, the leaf becomes the custom name, a space, then the counter type id; when
		/// false, the custom name is used alone.
		/// </summary>
		private bool addTypeToMetricIdentifier;

		/// <summary>
		/// The four constructors differ only in whether the destination is a toComponent string or
		/// an ExitCallInfo, and whether a custom exit point name is passed; when it is left as
		/// default(string), generateMetricIdentifier falls back to the exit type's enum name.
		/// </summary>
		public BTExitCallCustomMetricCounter(long reportingComponentID, Nullable<BTPerformanceCounterType> counterType, IList<ComponentLink> callerChain, Nullable<TransactionExitPointType> exitPointType, string toComponent, AExitComponent exitComponent, string customMetricName, bool addTypeToMetricIdentifier) : base(reportingComponentID, counterType, callerChain, exitPointType, default(string), toComponent, exitComponent)
		{
			this.customMetricName = customMetricName;
			this.addTypeToMetricIdentifier = addTypeToMetricIdentifier;
		}

		public BTExitCallCustomMetricCounter(long reportingComponentID, Nullable<BTPerformanceCounterType> counterType, IList<ComponentLink> callerChain, Nullable<TransactionExitPointType> exitPointType, string toComponent, string customMetricName, bool addTypeToMetricIdentifier, string customExitPointName, AExitComponent exitComponent) : base(reportingComponentID, counterType, callerChain, exitPointType, customExitPointName, toComponent, exitComponent)
		{
			this.customMetricName = customMetricName;
			this.addTypeToMetricIdentifier = addTypeToMetricIdentifier;
		}

		public BTExitCallCustomMetricCounter(long reportingComponentID, Nullable<BTPerformanceCounterType> counterType, IList<ComponentLink> callerChain, Nullable<TransactionExitPointType> exitPointType, ExitCallInfo exitCallInfo, string customMetricName, bool addTypeToMetricIdentifier, string customExitPointName, AExitComponent exitComponent) : base(reportingComponentID, counterType, callerChain, exitPointType, customExitPointName, exitCallInfo, exitComponent)
		{
			this.customMetricName = customMetricName;
			this.addTypeToMetricIdentifier = addTypeToMetricIdentifier;
		}

		public BTExitCallCustomMetricCounter(long reportingComponentID, Nullable<BTPerformanceCounterType> counterType, IList<ComponentLink> callerChain, Nullable<TransactionExitPointType> exitPointType, ExitCallInfo exitCallInfo, string customMetricName, bool addTypeToMetricIdentifier, AExitComponent exitComponent) : base(reportingComponentID, counterType, callerChain, exitPointType, default(string), exitCallInfo, exitComponent)
		{
			this.customMetricName = customMetricName;
			this.addTypeToMetricIdentifier = addTypeToMetricIdentifier;
		}

		public override AgentRawMetricIdentifier generateMetricIdentifier(long btID)
		{
			// Formatted from both exitComponent and toComponent before any path elements are
			// added.
			string exitComponentIdentifier = ExitComponentHelper.constructFormattedExitComponentIdentifier(exitComponent, this.toComponent);

			CategoryNav metricRootsCatNav = generateBTMetricRoot(btID);

			// Add the Specific Exit Point type
			string exitPointTypeIdentifier = exitPointName == null ? EnumHelper.getName<TransactionExitPointType>((int)exitType, exitType) : exitPointName;
			// With a null exitPointName the link carries the enum name of exitType; otherwise it
			// carries the custom exit point name as given.
			metricRootsCatNav.addMetricLink("Exit Call", exitPointTypeIdentifier);

			metricRootsCatNav.addMetricLink("To", exitComponentIdentifier);

			// The check runs only after the category path is built, so a null name always ends in
			// ArgumentException and no identifier is returned.
			if (customMetricName == null)
			{
				throw new System.ArgumentException("customMetricName should never be null. In case of cep, ui ensures its not a null. ");
			}

			// Example: name "Orders" with addTypeToMetricIdentifier true yields "Orders " followed
			// by the id from BTPerformanceCounterTypeHelper for this.type; with false, just
			// "Orders".
			StringBuilder identifier = new StringBuilder(customMetricName);

			if (addTypeToMetricIdentifier)
			{
				identifier.Append(" ");
				identifier.Append(BTPerformanceCounterTypeHelper.getID(this.type));
			}

			PerformanceCounter perfCounter = new PerformanceCounter(metricRootsCatNav, identifier.ToString());
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"BT Exit Call Metric Generated [{perfCounter}]");
			}

			// The full path string is turned into a raw identifier tagged with the counter type,
			// so the same path with different types gives different identifiers.
			return MetricCounterUtil.generateMetricIdentifier(perfCounter.getStringRepresentation(), type);
		}

		public override int GetHashCode()
		{
			int result = base.GetHashCode();
			// Folds the name into the base hash with the usual 31 multiplier; a null name
			// contributes 0, matching Equals, which treats two null names as a match.
			result = 31 * result + (customMetricName != null ? customMetricName.GetHashCode() : 0);
			return result;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// Requires the exact same runtime type, so a plain base-class counter never equals
			// this subtype even with identical base fields.
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			if (!base.Equals(o))
			{
				return false;
			}

			BTExitCallCustomMetricCounter that = (BTExitCallCustomMetricCounter) o;

			return com.alvirel.ee.util.stringop.StringOperations.eqOrNull(customMetricName, that.customMetricName);
		}

		/// <summary>
		/// Overwrites every field, inherited ones included, so no value from the previous use
		/// survives; the isMethod argument becomes addTypeToMetricIdentifier.
		/// </summary>
		public static BTExitCallCustomMetricCounter setValues(BTExitCallCustomMetricCounter cachedCounter, long reportingComponentID, Nullable<BTPerformanceCounterType> counterType, IList<ComponentLink> callerChain, Nullable<TransactionExitPointType> exitPointType, string toComponent, string customMetricName, bool isMethod, ExitCallInfo exitCallInfo, string exitPointName, AExitComponent exitComponent)
		{

			if (cachedCounter == null)
			{
				throw new System.ArgumentException("cachedCounter should never be null");
			}
			//Clear the cache.
			cache.set(null);

			cachedCounter.reportingComponentID = reportingComponentID;
			cachedCounter.type = counterType;
			cachedCounter.callerChain = callerChain;
			cachedCounter.exitType = exitPointType;
			cachedCounter.toComponent = toComponent;
			cachedCounter.exitCallInfo = exitCallInfo;
			cachedCounter.exitPointName = exitPointName;
			cachedCounter.customMetricName = customMetricName;
			cachedCounter.addTypeToMetricIdentifier = isMethod;
			cachedCounter.exitComponent = exitComponent;
			return cachedCounter;
		}

		public static BTExitCallCustomMetricCounter @get(long reportingComponentID, Nullable<BTPerformanceCounterType> counterType, IList<ComponentLink> callerChain, Nullable<TransactionExitPointType> exitPointType, string toComponent, string customMetricName, bool isMethod, string exitPointName,AExitComponent exitComponent)
		{
			// Takes the cached instance if present. This overload sets toComponent and passes a
			// null ExitCallInfo.
			BTExitCallCustomMetricCounter cachedCounter = cache.get();

			if (cachedCounter == null)
			{
				return new BTExitCallCustomMetricCounter(reportingComponentID, counterType, callerChain, exitPointType, toComponent, customMetricName, isMethod, exitPointName,exitComponent);
			}

			return setValues(cachedCounter, reportingComponentID, counterType, callerChain, exitPointType, toComponent, customMetricName, isMethod, null, exitPointName,exitComponent);
		}

		public static BTExitCallCustomMetricCounter @get(long reportingComponentID, Nullable<BTPerformanceCounterType> counterType, IList<ComponentLink> callerChain, Nullable<TransactionExitPointType> exitPointType, ExitCallInfo exitCallInfo, string customMetricName, bool isMethod, string exitPointName, AExitComponent exitComponent)
		{
			BTExitCallCustomMetricCounter cachedCounter = cache.get();

			if (cachedCounter == null)
			{
				return new BTExitCallCustomMetricCounter(reportingComponentID, counterType, callerChain, exitPointType, exitCallInfo, customMetricName, isMethod, exitPointName, exitComponent);
			}
			// Mirror of the other overload: ExitCallInfo is set and toComponent is passed as null.
			return setValues(cachedCounter, reportingComponentID, counterType, callerChain, exitPointType, null, customMetricName, isMethod, exitCallInfo, exitPointName, exitComponent);
		}

		public string getCustomMetricName()
		{
			return customMetricName;
		}

		public bool isAddTypeToMetricIdentifier()
		{
			return addTypeToMetricIdentifier;
		}

		public override void release()
		{

			// Only instances marked recyclable are pooled, and only when the slot is empty;
			// otherwise the instance is simply dropped. recycle runs before caching so the stored
			// instance carries no custom name or flag.
			if ((this.canRecycleField) && (cache.get() == null))
			{
				recycle();
				cache.set(this);
			}
		}

		protected internal override void recycle()
		{
			// Runs the base class clearing first, then resets the two fields this class adds.
			base.recycle();
			this.customMetricName = null;
			this.addTypeToMetricIdentifier = false;
		}
	}

}
