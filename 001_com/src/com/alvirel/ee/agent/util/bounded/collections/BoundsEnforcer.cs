using System;
using System.Text;

using AlviRel.Log;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;

namespace com.alvirel.ee.agent.util.bounded.collections
{
	/// <summary>
	/// Purpose is to warn and monitor when collections grow beyond a certain point.
	/// </summary>
	/// <seealso cref="BoundedCollectionOverflowError"/>
	/// <since> 3.5.0 </since>
	public class BoundsEnforcer : SharedBoundsEnforcer
	{
		//Singleton pattern for BoundsEnforcer notification.
		private readonly IBoundsOverFlowHandler boundsOverFlowHandler;
		
		/// <summary>
		/// Static, so every enforcer shares one logger.
		/// </summary>
		protected internal static ILogger logger = new LazyLogger("com.alvirel.util.boundedcollections.BoundsEnforcer");

		protected internal const string DEFAULT_POLICY_PROP_NAME = "bounded-collections-policy-override";

		private readonly string serviceName;
		private readonly string overridePropertyName;
		
		/// <summary>
		/// Update nodeProperties to ADMap object with property name as key & property value as value,
		/// Property values are converted to Integer here, 
		/// All invalid property values (other than  Integer Parsable value) are discarded here itself.
		/// If updatedNodeProperties is null or no valid property found then NODE_PROPERTIES 
		/// set to null which signifies, no property changes for any component 
		/// </summary>
		/// <param name="updatedNodeProperties"> updated node properties </param>
		public static void updateNodeProperties(com.alvirel.ee.util.csspecific.collections.ADMap<string, string> updatedNodeProperties) {
			// Rebuilt from scratch on each call; earlier values are not merged in.
			com.alvirel.ee.util.csspecific.collections.ADMap<string, int?> updatedProperties = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, int?>();

			foreach (string key in updatedNodeProperties.Keys) {
				string value = updatedNodeProperties.get(key);
				//Property pattern "Tx-*"
				try {
					// Keys without the "Tx-" prefix are ignored.
					if (key.StartsWith("Tx-")) {
						// Values that fail to parse are dropped by the catch below, leaving other
						// keys unaffected.
						int intValue = Convert.ToInt32(value);
						updatedProperties.put(key, Convert.ToInt32(intValue));
					}
				} catch (System.FormatException) {
				}
			}
			// An empty result is stored as null so getNodeProperty can skip the lookup.
			if (updatedProperties.Count > 0) {
				// The map is fully built before it is published through the volatile field, so
				// readers never see it half filled.
				NODE_PROPERTIES = updatedProperties;
			} else {
				NODE_PROPERTIES = null;
			}
		}

		//Node property change notifier - Start
		private static volatile com.alvirel.ee.util.csspecific.collections.ADMap<string, int?> NODE_PROPERTIES = null;
		
		/// <summary>
		/// Returns, the specific node property value if present 
		/// if not returns the passing upperLimit value
		/// </summary>
		/// <param name="overridePropertyName"> </param>
		/// <param name="upperLimit"> </param>
		private static int getNodeProperty(string overridePropertyName, int upperLimit) {
			if (NODE_PROPERTIES != null) {
				// Copied to a local because the volatile field can be swapped to null between the
				// check and the read.
				com.alvirel.ee.util.csspecific.collections.ADMap<string, int?> updatedProperties = NODE_PROPERTIES; 
				if (updatedProperties != null) {
					int? propertyValue = updatedProperties.@get(overridePropertyName);
					if (propertyValue.HasValue)
						return propertyValue.Value;
				}
				// No entry for this name keeps the caller's limit.
				return upperLimit;
			} else
				return upperLimit;
		}
		//Node property change notifier - END

		private static readonly BoundsEnforcerPropertyListener propertyListener = BoundsEnforcerPropertyListener.getInstance();

		//threadlocal which specifies if this bounds enforcer is in use while in the thread and
		//an error/warning is being handled on a recursive threads.
		private readonly ClearableThreadLocal<bool?> recursionGuard = new ClearableThreadLocal<bool?>();

		private BoundsEnforcer(IBoundedCollection collection, int upperLimit, BoundsPolicy? policy, ICustomAction action, string serviceName, string overridePropertyName, IBoundsOverFlowHandler boundsOverFlowHandler) : base(collection, upperLimit, policy, action)
		{

			// Set before any override handling below, which can hit the limit and notify the
			// handler.
			this.boundsOverFlowHandler = boundsOverFlowHandler;
			setLogger(logger);
			this.serviceName = serviceName;
			this.overridePropertyName = overridePropertyName;

			// With either name missing, no override is read and no listener is registered.
			if (serviceName != null && overridePropertyName != null)
			{
				//Node property can be specified with pattern "Tx-*",
				//if so use these values and skip  serviceName and overridePropertyName specified,
				//otherwise serviceName and overridePropertyName will be used as before.
				if (overridePropertyName.StartsWith("Tx-"))
				{
					// Node properties are only read at construction; later updates do not reach
					// this enforcer.
					int nodePropertyValue = getNodeProperty(overridePropertyName, upperLimit);
					if (nodePropertyValue != upperLimit)
					{
						// The limit is changed only when the node value differs from the one
						// passed in.
						this.setNewLimit(nodePropertyValue);
					}
				}
				else
				{
					//Check the system property first.
					string bclimit = com.alvirel.ee.util.system.SystemUtils.getProperty(overridePropertyName);
					// A system property wins first; the config listener may apply a later value
					// over it.
					if (bclimit != null)
					{
						servicePropertyChanged(bclimit);
					}
					//Setup a listener to watch for config changes to update the bclimit.
					propertyListener.registerPropertyListener(serviceName, overridePropertyName, this);
				}
			}
		}

		/// <summary>
		/// Internal class used to identify a boundedcollections override property.
		/// </summary>
		internal class ServiceProperty
		{
			/// <summary>
			/// These fields are mutable, but the hash is fixed in the constructor, so changing them
			/// breaks Equals and hashing.
			/// </summary>
			internal string serviceName;
			internal string propName;
			private readonly int hashValue;

			internal ServiceProperty(string serviceName, string propName)
			{
				this.serviceName = serviceName;
				this.propName = propName;
				// Throws NullReferenceException if either name is null.
				hashValue = serviceName.GetHashCode() ^ propName.GetHashCode();
			}

			public override int GetHashCode()
			{
				return hashValue;
			}

			public override bool Equals(object o)
			{
				bool isEqual = this == o;
				if (!isEqual && o is ServiceProperty)
				{
					ServiceProperty other = (ServiceProperty) o;
					// Comparing the hash first rejects most mismatches before the string
					// comparisons.
					isEqual = hashValue == other.hashValue && serviceName.Equals(other.serviceName) && propName.Equals(other.propName);
				}
				return isEqual;
			}
		}

		internal virtual void servicePropertyChanged(string newPropertyValue)
		{
			// Format is "limit,policy"; either part may be empty, e.g. ",WARN" changes only the
			// policy.
			string[] policyInfo = com.alvirel.ee.util.stringop.StringRegexOperations.Split(newPropertyValue, ",");
			if (policyInfo.Length >= 1)
			{
				if (policyInfo[0].Length > 0)
				{
					// An unparsable limit falls back to the current upper limit, so it leaves the
					// limit unchanged.
					int newLimit = com.alvirel.ee.util.stringop.StringOperations.safeParseInteger(policyInfo[0], upperLimit);
					this.setNewLimit(newLimit);
				}
				if (policyInfo.Length >= 2 && policyInfo[1].Length > 0)
				{
					BoundsPolicy? newPolicy = com.alvirel.ee.util.collections.bounded.SharedBoundsEnforcer.parseBoundsPolicyString(policyInfo[1]);
					// Applied as parsed, even if the result is null.
					this.setNewPolicy(newPolicy);
				}
			}
		}

		public override string getBoundsPropertyName()
		{
			return overridePropertyName;
		}

		public override string getBoundsServiceName()
		{
			return serviceName;
		}
	

		/// <param name="overidePropertyString"> the override policy to set </param>
		internal static void setOverrideProperty(string overidePropertyString)
		{
			// Null or empty clears the shared override policy.
			if (overidePropertyString == null || overidePropertyString.Length == 0)
			{
				com.alvirel.ee.util.collections.bounded.SharedBoundsEnforcer.setOverridePolicy(null);
			}
			else
			{
				BoundsPolicy? newPolicy = com.alvirel.ee.util.collections.bounded.SharedBoundsEnforcer.parseBoundsPolicyString(overidePropertyString);
				// An unparsable policy string leaves the current override unchanged instead of
				// clearing it.
				if (newPolicy != null)
				{
					com.alvirel.ee.util.collections.bounded.SharedBoundsEnforcer.setOverridePolicy(newPolicy);
				}
			}
		}

		/// <summary>
		/// Notifies the registered <seealso cref="IBoundsOverFlowHandler"/> when the upper limit is exceeded,
		/// guarding against a recursive notification on the same thread.
		/// </summary>
		/// <since> 3.5.0 </since>
		protected internal override bool warnUpperLimitExceeded(BoundsPolicy? policy)
		{
			bool limitHit = base.warnUpperLimitExceeded(policy);
			if (limitHit)
			{
				bool? recursiveCall = recursionGuard.get();
				// Only the first entry on a thread notifies; an overflow raised while handling one
				// is not reported again.
				if (recursiveCall == null || !(bool) recursiveCall)
				{
					recursionGuard.set(Convert.ToBoolean(true));
					try
					{
						boundsOverFlowHandler.onCollectionOverFlow(this);
					}
					finally
					{
						// Reset in finally so an exception in the handler does not block later
						// notifications on this thread.
						recursionGuard.set(Convert.ToBoolean(false));
					}
				}
			}
			return limitHit;
		}

		public override string ToString()
		{
			// This text is also used by the overflow error to match names, so changing it changes
			// matching.
			StringBuilder stringBuilder = new StringBuilder(base.ToString());
			if (serviceName != null && overridePropertyName != null)
			{
				stringBuilder.Append(" with service name ").Append(serviceName).Append(" and property name ").Append(overridePropertyName);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// An instantiator of class <seealso cref="BoundsEnforcer"/>
		/// 
		/// @since 3.6.2.1
		/// </summary>
		public class Builder
		{

			private com.alvirel.ee.util.collections.bounded.IBoundedCollection collection;

			private int upperLimit;

			private BoundsPolicy? policy;

			private string serviceName;

			private string overridePropertyName;

			private IBoundsOverFlowHandler boundsOverFlowHandler;
			
			private ICustomAction action;

			public Builder()
			{
				// Defaults are set here so that a policy passed later replaces them, even with
				// null.
				policy = BoundedCollectionLimits.DEFAULT_BOUNDS_POLICY;
				// The shared delegate is used unless another handler is supplied.
				boundsOverFlowHandler = BoundsOverFlowHandlerDelegate.getInstance();
			}

			/// <param name="collection"> the collection to set </param>
			public virtual BoundsEnforcer.Builder withCollection(IBoundedCollection collection)
			{
				this.collection = collection;
				return this;
			}

			/// <param name="upperLimit"> the upperLimit to set </param>
			public virtual BoundsEnforcer.Builder withUpperLimit(int upperLimit)
			{
				this.upperLimit = upperLimit;
				return this;
			}

			/// <param name="policy"> the policy to set </param>
			public virtual BoundsEnforcer.Builder withPolicy(BoundsPolicy? policy)
			{
				this.policy = policy;
				return this;
			}

			/// <param name="serviceName"> the serviceName to set </param>
			public virtual BoundsEnforcer.Builder withServiceName(string serviceName)
			{
				this.serviceName = serviceName;
				return this;
			}

			/// <param name="overridePropertyName"> the overridePropertyName to set </param>
			public virtual BoundsEnforcer.Builder withOverridePropertyName(string overridePropertyName)
			{
				this.overridePropertyName = overridePropertyName;
				return this;
			}

			/// <param name="boundsOverFlowHandler"> the boundsOverFlowHandler to set </param>
			public virtual BoundsEnforcer.Builder withBoundsOverFlowHandler(IBoundsOverFlowHandler boundsOverFlowHandler)
					{
				this.boundsOverFlowHandler = boundsOverFlowHandler;
				return this;
			}

			/// <param name="action"> the custom action to set </param>
			public virtual BoundsEnforcer.Builder withAction(ICustomAction action)
			{
				this.action = action;
				return this;
			}

			/// <summary>
			/// Builds with either default values or user specified values
			/// for the object that needs to be created.
			/// </summary>
			/// <returns> BoundsEnforcer created BoundsEnforcer.
			/// @since 3.6.2.1 </returns>
			public virtual BoundsEnforcer build()
			{
				// Upper limit defaults to 0 when never set.
				return new BoundsEnforcer(this.collection, upperLimit, policy, action, serviceName, overridePropertyName, boundsOverFlowHandler);
			}
		}
	}
}
