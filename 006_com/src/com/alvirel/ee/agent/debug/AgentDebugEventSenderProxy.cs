/*
 * Forwards every debug event call to a single static delegate that getInstance resolves on first
 * use. getInstance looks up the AgentDebugEventSender type by name and calls its static
 * getInstance through reflection; if that throws, it substitutes an empty proxy of
 * IAgentDebugEventSender from ReflectionUtilityCommon, so callers still get an object. The
 * instance methods read the static field directly and do not trigger that resolution.
 */
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.debug
{
	using AgentRawMetricData = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData;
	using MetricsForTimeslice = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice;
	using AgentDebugEvent = com.alvirel.ee.agent.debug.events.AgentDebugEvent;
	using IAgentDebugEventSenderBase = com.alvirel.ee.agent.debug.spi.IAgentDebugEventSenderBase;
	using com.alvirel.ee.util.csspecific.collections;
	using ReflectionUtilityCommon = com.alvirel.ee.util.reflect.ReflectionUtilityCommon;
	
	internal class AgentDebugEventSenderProxy : IAgentDebugEventSender, IAgentDebugEventSenderBase
	{

		/// <summary>
		/// Public and static, so every proxy object shares it and code can assign it directly;
		/// getInstance keeps any non-null value already present.
		/// </summary>
		public static IAgentDebugEventSender @delegate;

		/// <summary>
		/// Requires the delegate to be set by getInstance or by direct assignment first; otherwise
		/// this and every other forwarding method fails with NullReferenceException.
		/// </summary>
		public virtual void sendMetricRegistrationFailedEvent(IList<AgentRawMetricData> unregisteredMetrics)
		{
			@delegate.sendMetricRegistrationFailedEvent(unregisteredMetrics);
		}

		public virtual void sendInvalidMetricsEvent(ADHashSet<string> invalidMetrics)
		{
			@delegate.sendInvalidMetricsEvent(invalidMetrics);
		}

		public virtual void sendMetricRegistrationEvent(IList<AgentRawMetricData> registeredMetrics)
		{
			@delegate.sendMetricRegistrationEvent(registeredMetrics);
		}

		public virtual void sendMetricDebugEventDropped(MetricsForTimeslice removed)
		{
			@delegate.sendMetricDebugEventDropped(removed);
		}

		public virtual void sendMetricSendFailureEvent(MetricsForTimeslice metrics)
		{
			@delegate.sendMetricSendFailureEvent(metrics);
		}

		public virtual void sendMetricSendEvent(MetricsForTimeslice metrics)
		{
			@delegate.sendMetricSendEvent(metrics);
		}

		public static IAgentDebugEventSender getInstance()
		{
			if (@delegate == null)
			{
				try
				{
					@delegate = (IAgentDebugEventSender)ReflectionUtilityCommon.invokeStaticMethod(Type.GetType("com.alvirel.ee.agent.debug.AgentDebugEventSender"), "getInstance");
				}
				catch (Exception)
				{
					// Any exception from the lookup or the call, not only a missing type, leads to
					// this fallback, and the fallback is cached the same way a real sender would
					// be.
					@delegate = ReflectionUtilityCommon.createEmptyProxyClass<IAgentDebugEventSender>(ReflectionUtilityCommon.getClassLoader(typeof(AgentDebugEventSenderProxy)), typeof(IAgentDebugEventSender));
				}
			}
			return @delegate;
		}

		public virtual AgentDebugEvent onEvent(AgentDebugEvent @event)
		{
			return @delegate.onEvent(@event);
		}

		public virtual void sendLogEvent(string type, object message, Exception t)
		{
			@delegate.sendLogEvent(type, message, t);
		}

		public virtual bool hasTransformationListener()
		{
			return @delegate.hasTransformationListener();
		}
	}
}
