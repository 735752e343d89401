/*
 * Resolves NServiceBus send, reply and publish exits from the second call argument. The
 * constructor keeps that argument as the target address and unwraps its Destination value for
 * SendOptions and ReplyOptions. The getters read Machine, Queue or EventType through delegates
 * held in static fields, which are passed by ref to InitOnceGetterDelegate and shared by all
 * instances. Each failure is logged at Warn the first time and at Debug afterwards, tracked by
 * static flags, and the getter falls back to a fixed string. AddCorrelationHeader hands the
 * computed destination to NServiceBusReflector.
 */
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;
using System.Reflection;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
	using ExitPointType = TransactionExitPointType;

	internal class NServiceBusResolver : JMSBackendResolver
	{
		private readonly object _invokedObject;
		private readonly object _targetAddress;
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.NServiceBusResolver");
		
		private static bool _reportedQueueNameException;
		private static bool _reportedGetHostException;
		private static bool _reportedDestinationException;

		private static DynamicMethodUtils.SafeGetterDelegate<object, object> _destinationGetterDelegate;
		private static DynamicMethodUtils.SafeGetterDelegate<string, object> _machineGetterDelegate;
		private static DynamicMethodUtils.SafeGetterDelegate<string, object> _queueGetterDelegate;
		private static DynamicMethodUtils.SafeGetterDelegate<object, object> _eventTypeGetterDelegate;

		public NServiceBusResolver(object invokedObject, object[] paramValues)
		{
		    _invokedObject = invokedObject;
		    try
		    {
		        // A null or too-short argument array, or a null second argument, throws here. The
		        // exception is caught below, leaving _targetAddress null so the getters return
		        // their fallbacks.
		        _targetAddress = paramValues[1];
		        var fullName = _targetAddress.GetType().FullName;
		        if (fullName == "NServiceBus.Unicast.SendOptions" || fullName == "NServiceBus.Unicast.ReplyOptions")
		        {
		            DynamicMethodUtils.InitOnceGetterDelegate(ref _destinationGetterDelegate, _targetAddress, "Destination", bindingAttr: BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		            _targetAddress = _destinationGetterDelegate.Call(_targetAddress);
		        }
            }
		    catch (Exception e)
			{
				// The flag is static, so only the first failure across all instances is logged at
				// Warn.
				Log.Log(_reportedQueueNameException ? LogLevel.Debug : LogLevel.Warn, e, "Getting NServiceBus queue name is throwing exception.");
				_reportedQueueNameException = true;
			}
		}

		private bool IsPublishOptions(object targetAddress)
		{
			// The type is recognised by its full name only.
			return targetAddress.GetType().FullName == "NServiceBus.Unicast.PublishOptions";
		}

		public override string GetHost(object invokedObject)
		{
			if (_targetAddress != null)
			{
				try
				{
					if (IsPublishOptions(_targetAddress))
					{
						// Publish options carry no machine, so the host is fixed.
						return "localhost";
					}

					DynamicMethodUtils.InitOnceGetterDelegate(ref _machineGetterDelegate, _targetAddress, "Machine", bindingAttr: BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
					return _machineGetterDelegate.Call(_targetAddress);
				}
				catch (Exception e)
				{
					Log.Log(_reportedGetHostException ? LogLevel.Debug : LogLevel.Warn, e, "GetHost() fault.");
					_reportedGetHostException = true;
				}
			}

			// Returned when there is no target address or reading Machine threw.
			return "Unknown";
		}

		public override string GetDestination(object invokedObject)
		{
			if (_targetAddress != null)
			{
				try
				{
					if (IsPublishOptions(_targetAddress))
					{
						DynamicMethodUtils.InitOnceGetterDelegate(ref _eventTypeGetterDelegate, _targetAddress, "EventType", bindingAttr: BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
						// For publishes, the event type's ToString() serves as the destination.
						return _eventTypeGetterDelegate.Call(_targetAddress).ToString();
					}

					DynamicMethodUtils.InitOnceGetterDelegate(ref _queueGetterDelegate, _targetAddress, "Queue", bindingAttr: BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
					return _queueGetterDelegate.Call(_targetAddress);
				}
				catch (Exception e)
				{
					Log.Log(_reportedDestinationException ? LogLevel.Debug : LogLevel.Warn, e, "GetDestination() fault.");
					_reportedDestinationException = true;
				}
			}

			// Returned when there is no target address or the lookup threw.
			return "Destination";
		}

		public override string GetDestinationType(object invokedObject)
		{
			return "Queue";
		}

		public override string GetVendor(object invokedObject)
		{
			return "NServiceBus";
		}

		protected internal override ExitPointType? getExitPointType()
		{
			// Reports MSMQ in place of the base class's JMS.
			return ExitPointType.MSMQ;
		}

		public void AddCorrelationHeader(object transportMessage, string transactionHeader)
		{
			// The header is given the destination computed from the stored invoked object, not a
			// caller-supplied one.
			NServiceBusReflector.AddCorrelationHeader(transportMessage, transactionHeader, GetDestination(_invokedObject));
		}

		public static bool HasUpstreamCorrelation(ICurrentTransactionContext ctc = null)
		{
			// Without an argument, the current transaction is used. The result is true only when a
			// transaction exists and has an exit call set.
			if (ctc == null) ctc = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
			return ctc != null && ctc.getCurrentExitCall() != null;

		}
	}
}
