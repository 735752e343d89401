/*
 * Presents a map-type message whose body is read by key through the reflector's getMapMessageValue
 * and itemExistsInMapMessage. The constructor fixes the message type to MAP, so the inherited lazy
 * type lookup never calls the reflector. Each typed getter unboxes the returned object, so the
 * stored value must be boxed as exactly the requested type.
 */
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using Nullable = System.Nullable;

using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
	public class MapMessage : JMSMessage
	{
		///
		/// <summary>
		/// * Constructor
		/// </summary>
		/// <param name="reflector"> </param>
		/// 
		public MapMessage(JMSMessageReflector reflector) : base(reflector)
		{
			// Presetting the type means getMessageType sees HasValue and skips initMessageType.
			this.messageType = MessageType.MAP;
		}

		public bool getBoolean(string name)
		{
			// A missing key or failed lookup gives null, and .Value then throws
			// InvalidOperationException instead of returning a default.
			return ((bool?)messageReflector.getMapMessageValue(JMSPropertyType.BOOLEAN, name)).Value;
		}

		public byte getByte(string name)
		{
			// Unlike the inherited getByteProperty, which reads sbyte, this reads an unsigned
			// byte; a value boxed as sbyte or int throws InvalidCastException here.
			return ((byte?)messageReflector.getMapMessageValue(JMSPropertyType.BYTE, name)).Value;
		}

		public char getChar(string name)
		{
			return ((char?)messageReflector.getMapMessageValue(JMSPropertyType.CHARACTER, name)).Value;
		}

		public double getDouble(string name)
		{
			return ((double?)messageReflector.getMapMessageValue(JMSPropertyType.DOUBLE, name)).Value;
		}

		public float getFloat(string name)
		{
			return ((float?)messageReflector.getMapMessageValue(JMSPropertyType.FLOAT, name)).Value;
		}

		public int getInt(string name)
		{
			return ((int?)messageReflector.getMapMessageValue(JMSPropertyType.INT, name)).Value;
		}

		public long getLong(string name)
		{
			return ((long?)messageReflector.getMapMessageValue(JMSPropertyType.LONG, name)).Value;
		}

		public short getShort(string name)
		{
			return ((short?)messageReflector.getMapMessageValue(JMSPropertyType.SHORT, name)).Value;
		}

		public string getString(string name)
		{
			// Strings are cast without unwrapping, so a missing key returns null rather than
			// throwing.
			return (string)messageReflector.getMapMessageValue(JMSPropertyType.STRING, name);
		}

		/// <summary>
		/// This only tests whether the key exists; it does not read the value, so it can be called
		/// before any typed getter.
		/// </summary>
		public bool itemExists(string name)
		{
			return messageReflector.itemExistsInMapMessage(name);
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("MapMessage [");
			builder.Append(base.ToString());
			builder.Append(']');
			return builder.ToString();
		}
	}
}
