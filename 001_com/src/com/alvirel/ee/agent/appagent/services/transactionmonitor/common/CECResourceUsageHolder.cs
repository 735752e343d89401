/*
 * Tracks the resources an exit call holds, keyed by the underlying resource object, and turns each
 * one's held time into a resource-time metric through the base class. The map is created on the
 * first add. cleanupResourcesAndIncrementResourceTime asks each IResource for its owned time,
 * forwards usable times to incrementResourceTime, then empties the map. ComponentResolver supplies
 * a component ID, falling back to one generated from the backend call ID.
 */
using System;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.agent.appagent.services.resources.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary> This class will carry the object reference from CurrentExitCall to
	/// another CEC (probably the one in the parent CRC)
	/// </summary>
	public class CECResourceUsageHolder : ResourceUsageHolder
	{

		/// <summary>
		/// Stays null until the first addResourceOwned, so callers of getMapOfResourcesOwned must
		/// handle null.
		/// </summary>
		private ConcurrentReferenceHashMap<object, IResource> mapOfResourcesOwned;

	    private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.CurrentExitCall");
	
		internal CECResourceUsageHolder()
		{
		}
	
		public virtual ConcurrentReferenceHashMap<object, IResource> getMapOfResourcesOwned()
		{
			return mapOfResourcesOwned;
		}

		public virtual void addResourceOwned(object realResource, IResource resource)
		{
			if (mapOfResourcesOwned == null)
			{
				mapOfResourcesOwned = new ConcurrentReferenceHashMap<object, IResource>();
			}
			// Added through putIfAbsent rather than put, so an entry already present for this
			// realResource is not replaced.
			mapOfResourcesOwned.putIfAbsent(realResource, resource);
		}

		public virtual void removeResourceOwned(object realResource)
		{
			if (mapOfResourcesOwned != null)
			{
				mapOfResourcesOwned.remove(realResource);
			}
		}
	
		public virtual void cleanupResourcesAndIncrementResourceTime()
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"cleanupResourcesAtEndOfExit() called for exitCall=\"{this.ToString()}\"");
			}
			if (mapOfResourcesOwned == null)
			{
				return;
			}
			foreach (object realResource in mapOfResourcesOwned.Keys)
			{
                IResource resource = mapOfResourcesOwned.get(realResource);
				if (realResource != null)
				{
					long time = resource.getTimeResourceOwned(realResource);
                    // Negative times are skipped: a time of 0 is still counted, while -1 is
                    // dropped.
                    if (time >= 0)
					{
						incrementResourceTime(resource, resource.getResourceOwnedMetricTypeString(), time);
					}
				}
			}
			// Emptied after the loop so a repeated cleanup forwards nothing twice; the map object
			// is kept for later adds.
			mapOfResourcesOwned.clear();
		}
	
		public override void incrementResourceTime(IResource resource, String metricName, long time)
		{
			if (logger.IsTraceEnabled)
			{
			    logger.Trace(
			        $"incrementResourceTime() called for resource=\"{(resource != null ? resource.ToString() : "null")}\" exitCall=\"{ToString()}\" type=\"{(metricName != null ? metricName : "null")}\"");
			}
			base.incrementResourceTime(resource, metricName, time);
		}
	}
	
	public class ComponentResolver
	{
		/// <summary>
		/// Sets a component ID only when the exit call has none and a backend call ID exists;
		/// otherwise the exit call is left unchanged.
		/// </summary>
		public static void resolveComponentID(CurrentExitCall exitCall)
		{
			if (exitCall != null)
			{
				if (exitCall.getComponentID() == null)
				{
					String backendCallId = exitCall.getBackendCallID();
					if (backendCallId != null)
					{
						exitCall.setComponentID(com.alvirel.ee.metrics.UnresolvedComponentUtil.generateBackendCallInfo(backendCallId));
					}
				}
			}
		}
	
		/**
		 * Get the HostInfo's componentID; or, if that's not set, get a hidden component ID from the BCID
		 * @param hostInfo
		 * @return the componentID of hostInfo, or if that's null, then an auto-generated hidden component ID based on the BCID
		 */
		public static String resolveComponentID(HostInfo hostInfo)
		{
			if (hostInfo != null)
			{
				if (hostInfo.getComponentID() != null)
				{
					return hostInfo.getComponentID();
				}
				String backendCallId = hostInfo.getBackendCallID();
				if (backendCallId != null)
				{
				    return com.alvirel.ee.metrics.UnresolvedComponentUtil.generateBackendCallInfo(backendCallId);
				}
			}
			// Reached when hostInfo is null or carries neither a component ID nor a backend call
			// ID.
			return null;
		}

        public ComponentResolver()
		{
		}
	}
}
