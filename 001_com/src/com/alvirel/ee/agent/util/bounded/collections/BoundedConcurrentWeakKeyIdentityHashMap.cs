using com.alvirel.ee.agent.configuration.spi;
using AlviRel.Log;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.util.bounded.collections
{
	/// <summary>
	/// A Hashed map with WEAK key values and strong references for the value types.  A copy implementation  of the
	/// com.alvirel.ee.util.collections.ConcurrentReferenceHashMap with ReferenceType
	/// as WEAK for keys and STRONG for values along with identity comparison for keys.
	/// 
	/// Also, has support for BoundsEnforcer to increase the memory safety and fail safety of the map.
	/// </summary>
	/// @param <K> - The type of key being used.
	/// @param <V> - The type of the value being stored, must be a class.
	/// @since 4.0.0
	public class BoundedConcurrentWeakKeyIdentityHashMap<K, V> : BoundedConcurrentReferenceHashMap<K, V> where V : class where K : class
	{
		/// <summary>
		/// Purge interval in seconds, used as both the initial delay and the repeat period.
		/// </summary>
		private const long DEFAULT_PERIOD = 60L;

		/// <summary>
		/// This map warns by default instead of using the shared default policy.
		/// </summary>
		private static readonly BoundsPolicy? DEFAULT_BOUNDS_POLICY = BoundsPolicy.WARN_IF_BOUND_EXCEEDED;

		/// <summary>
		/// Constructs a new <seealso cref="BoundedConcurrentWeakKeyIdentityHashMap{K, V}"/>
		/// The policy WARN_IF_BOUND_EXCEEDED is used. </summary>
		/// <param name="schedulerManager"> - The scheduler manger used to schedule a job. </param>
		/// <param name="upperLimit"> - The upper bound of the collection. </param>
		/// <param name="serviceName"> - The service name to be used for bounds limit override property. </param>
		/// <param name="propertyName"> - The property name for bounds limit override. </param>
		/// <param name="changeListener"> - The listener that needs to be notified of map changes. </param>
		/// <param name="logger"> - The logger to log messages. </param>
		/// <since> 4.0.0 </since>
		public BoundedConcurrentWeakKeyIdentityHashMap(IAgentSchedulerManager schedulerManager, int upperLimit, string serviceName, string propertyName, com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.StaleEntryListener<V> changeListener, ILogger logger) : this(schedulerManager, DEFAULT_PERIOD, upperLimit, DEFAULT_BOUNDS_POLICY, serviceName, propertyName, changeListener, logger)
		{
		}
		/// <summary>
		/// Constructs a new <seealso cref="BoundedConcurrentWeakKeyIdentityHashMap{K, V}"/>.
		/// </summary>
		/// <param name="schedulerManager"> - The scheduler manger used to schedule a job. </param>
		/// <param name="period"> - The number of seconds after which a stale entry purge needs to happen. </param>
		/// <param name="upperLimit"> - The upper bound of the collection. </param>
		/// <param name="policy"> - The policy to apply when the collection is full </param>
		/// <param name="serviceName"> - The service name to be used for bounds limit override property. </param>
		/// <param name="propertyName"> - The property name for bounds limit override. </param>
		/// <param name="changeListener"> - The listener that needs to be notified of map changes. </param>
		/// <param name="logger"> - The logger to log messages. </param>
		/// <since> 4.0.0 </since>
		public BoundedConcurrentWeakKeyIdentityHashMap(IAgentSchedulerManager schedulerManager, long period, int upperLimit, BoundsPolicy? policy, string serviceName, string propertyName, com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.StaleEntryListener<V> changeListener, ILogger logger) : base(16, 0.75f, 16, com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.ReferenceType.WEAK, com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.ReferenceType.STRONG, changeListener, EnumSet.of(com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS), upperLimit, policy, serviceName, propertyName, false)
		{

			//Schedule a job in the global agent scheduler to remove the stale entries (i.e. entries whose weak
			//key has been garbage collected).
			schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(new WeakReferenceValueReaper<K, V>(this, logger), period, period, AgentTimeUnit.SECONDS);
		}
	}
}
