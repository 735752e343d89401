/*
 * Reads and writes a message object purely by reflection, calling its members by name:
 * GetObjectProperty, SetObjectProperty, PropertyExists, ItemExists, GetObject, Text, JMSType,
 * JMSDestinationAsString and JMSCorrelationID. Every member catches exceptions, logs them and
 * returns a neutral value (null, false or OBJECT), so a failed lookup never reaches the caller.
 * Subclasses such as the ActiveMQ reflector override the members whose names differ for their
 * message library. JMSMessage and its subclasses hold one instance and pass their lookups to it.
 */
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using AlviRel.Log;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
	public class JMSMessageReflector
	{
		/// <summary>
		/// One shared empty array is handed to every caller, so its length is always zero.
		/// </summary>
		protected static readonly byte[] NullContentArray = new byte[0];

		public static string REWRITING_LOGGER_CONTEXT = "com.alvirel.tm.jms.ReadonlyRewriting_JMSMessageReflector";
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.JMSMessageReflector");

		private const string JMSSetObjectProperty = "SetObjectProperty";
		private const string JMSGetObjectProperty = "GetObjectProperty";
		private const string JMSGetObject = "GetObject";
		private const string JMSItemExists = "ItemExists";
		private const string JMSPropertyExists = "PropertyExists";
		private const string JMSType = "JMSType";
		private const string JMSText = "Text";
		private const string JMSDestination = "JMSDestinationAsString";
		public const string JMSCorrelationID = "JMSCorrelationID";

		protected object message;

		public JMSMessageReflector(object message)
		{
			this.message = message;
		}

		public virtual bool holdsUntypedMessage()
		{
			return false;
		}

		public virtual byte[] getMessageBytes()
		{
			// The base class has no way to read a body, so this returns the empty array and logs
			// it as an error.
			Log.Error("Attempting to get message body from the base JMSMessageReflector");
			return NullContentArray;
		}

		public virtual string getTextMessageText()
		{
			try
			{
				return ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, JMSText, false) as string;
			}
			catch (Exception t)
			{
				Log.Error($"Problem getting message text:{t}");
				return null;
			}
		}

		/// <summary>
		/// Both property name and value are passed as strings to the object's SetObjectProperty; a
		/// null message is skipped without any log.
		/// </summary>
		public virtual void setProperty(string property, string value)
		{
			try
			{
				if (message != null)
				{
					System.Type[] cparams = { typeof(string), typeof(string) };
					object[] cvalues = { property, value };
					ReflectionUtility.invokeSimpleMethodGetter(message, JMSSetObjectProperty, cparams, cvalues);
				}
			}
			catch (Exception t)
			{
				Log.Error($"Problem setting property: {property}. Value:{value}, Exception: {t}");
			}
		}

		public virtual bool propertyExists(string property)
		{
			try
			{
				if (message != null)
				{
					System.Type[] cparams = { typeof(string) };
					object[] cvalues = { property };
					return (bool)ReflectionUtility.invokeSimpleMethodGetter(message, JMSPropertyExists, cparams, cvalues);
				}
			}
			catch (Exception t)
			{
				Log.Error($"Problem with property:{property}, Exception: {t}");
			}
			return false;
		}

		/// <summary>
		/// The propertyType argument only appears in the error log; every type is read through the
		/// same GetObjectProperty call and returned boxed, leaving the cast to the caller.
		/// </summary>
		public virtual object getMessageProperty(JMSPropertyType propertyType, string name)
		{
			try
			{
				if (message != null)
				{
					System.Type[] cparams = { typeof(string) };
					object[] cvalues = { name };
					return ReflectionUtility.invokeSimpleMethodGetter(message, JMSGetObjectProperty, cparams, cvalues);
				}
			}
			catch (Exception t)
			{
				Log.Error($"Problem getting Message Property:{name} of type: {propertyType}, Exception{t}");
			}
			return null;
		}

		/// <summary>
		/// This method has no null check on the message; any exception the reflective call raises
		/// is caught and gives false.
		/// </summary>
		public virtual bool itemExistsInMapMessage(string name)
		{
			try
			{
				System.Type[] cparams = { typeof(string) };
				object[] cvalues = { name };
				return (bool)ReflectionUtility.invokeSimpleMethodGetter(message, JMSItemExists, cparams, cvalues);
			}
			catch (Exception t)
			{
				Log.Error($"Problem with item:{name}, Exception{t}");
			}
			return false;
		}

		public virtual object getMapMessageValue(JMSPropertyType jMSPropertyType, string name)
		{
			try
			{
				if (message != null)
				{
					System.Type[] cparams = { typeof(string) };
					object[] cvalues = { name };
					return ReflectionUtility.invokeSimpleMethodGetter(message, JMSGetObject, cparams, cvalues);
				}
			}
			catch (Exception t)
			{
				Log.Error($"Problem getting value:{name} of type: {jMSPropertyType}, Exception: {t}");
			}
			return null;

		}

		/// <summary>
		/// The destination name fills both name arguments and the type is always QUEUE. A null
		/// message returns null, while a message whose destination string is missing still returns
		/// a JMSDestination with null names.
		/// </summary>
		public virtual JMSDestination getDestination()
		{
			try
			{
				if (message != null)
				{
					string destination = ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, JMSDestination, false) as string;
					return new JMSDestination(MessageDestinationType.QUEUE, destination, destination);
				}
			}
			catch (Exception t)
			{
				Log.Error($"Problem getting message Destination:{t}");
			}
			return null;
		}

		public virtual string getJMSCorrelationID()
		{
			try
			{
				if (message != null)
				{
					return ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, JMSCorrelationID, false) as string;
				}
			}
			catch (Exception t)
			{
				Log.Error($"Problem getting JMSCorrelationID:{t}");
			}
			return null;
		}

		/// <summary>
		/// The JMSType string maps as "Text" to TEXT, "Bytes" to BYTES, "Object" to OBJECT and
		/// "Map" to MAP. Any other value, null, or a thrown exception falls through to OBJECT; for
		/// example, a type of "Stream" gives OBJECT.
		/// </summary>
		public virtual MessageType getMessageType()
		{
			try
			{
				string type = ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, JMSType, false) as string;
				if (type == JMSText)
				{
					return MessageType.TEXT;
				}
				else if (type == "Bytes")
				{
					return MessageType.BYTES;
				}
				else if (type == "Object")
				{
					return MessageType.OBJECT;
				}
				else if (type == "Map")
				{
					return MessageType.MAP;
				}
			}
			catch (Exception t)
			{
				Log.Error($"Problem getting message type:{t}");
			}
			return MessageType.OBJECT;
		}

		/// <summary>
		/// The new wrapper uses a base-class reflector over the same message object, so any
		/// subclass overrides do not apply to it.
		/// </summary>
		public virtual JMSMessage getMessage()
		{
			return new JMSMessage(new JMSMessageReflector(message));
		}
	}
}
