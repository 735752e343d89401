/*
 * Reads message data from an ActiveMQ message object by reflection rather than through the base
 * class's member names. The destination comes from NMSDestination and then its PhysicalName, and
 * an empty result maps to the shared unknown destination. The correlation ID and the message type
 * are fixed values here, so callers always see null and OBJECT.
 */
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using AlviRel.Common.Utilities.Injection;
using System.Reflection;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
	public class ActiveMQMessageReflector : JMSMessageReflector
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.ActiveMQMessageReflector");

		public ActiveMQMessageReflector(object message) : base(message)
		{
		}

		/// <summary>
		/// Existence is judged by whether the object-typed property read returns non-null, so a
		/// property whose value is null counts as absent.
		/// </summary>
		public override bool propertyExists(string property)
		{
			return getMessageProperty(JMSPropertyType.OBJECT, property) != null;
		}

		/// <summary>
		/// Both delegate fields are static, so whatever InitOnceGetterDelegate stores in them is
		/// shared by every instance and every message this class reads.
		/// </summary>
		private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getDestination;
		private static DynamicMethodUtils.SafeGetterDelegate<string, object> _getName;
		public override JMSDestination getDestination()
		{
			String name = null;

			DynamicMethodUtils.InitOnceGetterDelegate(ref _getDestination, this.message, "NMSDestination", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			object destination = _getDestination.Call(this.message);

			if (destination != null)
			{
				DynamicMethodUtils.InitOnceGetterDelegate(ref _getName, destination, "PhysicalName", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				name = _getName.Call(destination);
			}

			// For example, a destination whose PhysicalName is "" and a message with no
			// NMSDestination both give UNKNOWN_DESTINATION.
			if (name == null || name.Length == 0)
			{
				return JMSDestination.UNKNOWN_DESTINATION;
			}

			// The physical name fills both name arguments, and the destination type is always
			// QUEUE.
			return new JMSDestination(MessageDestinationType.QUEUE, name, name);
		}

		public override String getJMSCorrelationID()
		{
			//properties are not mapped supported in this class
			//setting it to the default value;
			return null;
		}

		public override MessageType getMessageType()
		{
			//we don't have anything here for ActiveMQ lib
			//therefore by default having type as OBJECT
			return MessageType.OBJECT;
		}
	}
}
