/*
 * Maps each JMSPropertyType to a capitalized type name and back; the map is filled once in the
 * static constructor.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
	using System;
	using com.alvirel.ee.util.csspecific.collections;

    internal class JMSPropertyTypeHelper
	{
		internal class Fields
		{
			internal string id;
			internal Fields(string id)
			{
				this.id = id;
			}
		}
		private static readonly ADMap<JMSPropertyType, Fields> fields;

        /// <summary>
        /// Ten types are registered, including OBJECT, and CHARACTER uses the id "Character".
        /// </summary>
        static JMSPropertyTypeHelper()
        {
            fields = new ADHashMap<JMSPropertyType, Fields>();
            fields.put(JMSPropertyType.BOOLEAN, new Fields("Boolean"));
            fields.put(JMSPropertyType.BYTE, new Fields("Byte"));
            fields.put(JMSPropertyType.DOUBLE, new Fields("Double"));
            fields.put(JMSPropertyType.FLOAT, new Fields("Float"));
            fields.put(JMSPropertyType.INT, new Fields("Int"));
            fields.put(JMSPropertyType.LONG, new Fields("Long"));
            fields.put(JMSPropertyType.OBJECT, new Fields("Object"));
            fields.put(JMSPropertyType.SHORT, new Fields("Short"));
            fields.put(JMSPropertyType.STRING, new Fields("String"));
            fields.put(JMSPropertyType.CHARACTER, new Fields("Character"));
        }

		/// <summary>
		/// A null argument makes .Value throw InvalidOperationException.
		/// </summary>
		public static string getID(Nullable<JMSPropertyType> jmsPropertyType)
		{
			return fields.get(jmsPropertyType.Value).id;
		}

		/// <summary>
		/// Compares ids case-sensitively and never throws: an unknown or null input falls back to
		/// STRING, so "boolean" yields STRING rather than BOOLEAN, the same result as "String".
		/// </summary>
		public static Nullable<JMSPropertyType> getEnumValue(string input)
		{
			foreach (JMSPropertyType jmsPropertyType in fields.Keys)
			{
				if (fields.get(jmsPropertyType).id.Equals(input))
				{
					return jmsPropertyType;
				}
			}
			return JMSPropertyType.STRING;
		}
	}
}
