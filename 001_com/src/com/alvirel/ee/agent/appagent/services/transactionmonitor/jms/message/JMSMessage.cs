/*
 * Wraps a reflected message object as a match-point payload and caches the message type,
 * correlation ID and destination on first read. Each cached value is fetched from the
 * JMSMessageReflector only when its field is still empty. Typed property getters pass through to
 * the reflector and unwrap the boxed result. Subclasses can preset messageType so the reflector is
 * never asked for it.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
	public class JMSMessage : AMatchPointPayload
	{
		/// <summary>
		/// Every lookup goes through this field, so it must be set before any getter or property
		/// read runs.
		/// </summary>
		protected internal JMSMessageReflector messageReflector;
		protected internal Nullable<MessageType> messageType;
		protected internal string jmsCorrelationID;
		protected internal JMSDestination destination;

		public JMSMessage(JMSMessageReflector messageReflector)
		{
			this.messageReflector = messageReflector;
		}

		/// <summary>
		/// Clears the cached message type and correlation ID and drops the reflector, so any later
		/// lazy read or property read has no reflector to use until a new one is supplied.
		/// </summary>
		public override void reset()
		{
			messageType = null;
			jmsCorrelationID = null;
			messageReflector = null;
			destination?.reset();
		}

		public virtual Nullable<MessageType> getMessageType()
		{
			// Caching keys on HasValue, so the reflector is asked for the type at most once unless
			// reset clears it.
			if (!messageType.HasValue)
			{
				initMessageType();
			}

			return messageType;
		}

		public virtual JMSDestination getDestination()
		{
			if (destination == null)
			{
				initDestination();
			}

			return destination;
		}

		public virtual string getJmsCorrelationID()
		{
			// A null correlation ID is not cached, so a message with no ID asks the reflector
			// again on every call.
			if (jmsCorrelationID == null)
			{
				initCorrelationID();
			}

			return jmsCorrelationID;
		}

		public virtual bool propertyExists(string property)
		{
			return messageReflector.propertyExists(property);
		}

		public virtual bool getBooleanProperty(string name)
		{
			// The value must be boxed as exactly this type; a missing property makes .Value throw
			// InvalidOperationException, and a boxed value of another type throws
			// InvalidCastException.
			return ((bool?)messageReflector.getMessageProperty(JMSPropertyType.BOOLEAN, name)).Value;
		}

		public virtual sbyte getByteProperty(string name)
		{
			return ((sbyte?)messageReflector.getMessageProperty(JMSPropertyType.BYTE, name)).Value;
		}

		public virtual double getDoubleProperty(string name)
		{
			return ((double?)messageReflector.getMessageProperty(JMSPropertyType.DOUBLE, name)).Value;
		}

		public virtual float getFloatProperty(string name)
		{
			return ((float?)messageReflector.getMessageProperty(JMSPropertyType.FLOAT, name)).Value;
		}

		public virtual int getIntProperty(string name)
		{
			return ((int?)messageReflector.getMessageProperty(JMSPropertyType.INT, name)).Value;
		}

		public virtual long getLongProperty(string name)
		{
			return ((long?)messageReflector.getMessageProperty(JMSPropertyType.LONG, name)).Value;
		}

		public virtual object getObjectProperty(string name)
		{
			return messageReflector.getMessageProperty(JMSPropertyType.OBJECT, name);
		}

		public virtual short getShortProperty(string name)
		{
			return ((short?)messageReflector.getMessageProperty(JMSPropertyType.SHORT, name)).Value;
		}

		public virtual string getStringProperty(string name)
		{
			return (string)messageReflector.getMessageProperty(JMSPropertyType.STRING, name);
		}

		private void initMessageType()
		{
			messageType = messageReflector.getMessageType();
		}

		private void initCorrelationID()
		{
			jmsCorrelationID = messageReflector.getJMSCorrelationID();
		}

		private void initDestination()
		{
			destination = messageReflector.getDestination();
		}

		/// <summary>
		/// Calling this fills the type and destination caches as a side effect.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			builder.Append("JMSMessage [");
			builder.Append("messageType=").Append(getMessageType());
			builder.Append(", destination= [").Append(getDestination());
			builder.Append(']');

			builder.Append(']');
			return builder.ToString();
		}

		public virtual JMSMessageReflector getJMSMessageReflector()
		{
			return messageReflector;
		}
	}
}
