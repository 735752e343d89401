/*
 * Maps each MessagePropertyType to a capitalized type name and back, using a map filled once in
 * the static constructor.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
	using System;
	using com.alvirel.ee.util.csspecific.collections;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

    internal class MessagePropertyTypeHelper
	{
		internal class Fields
		{
			internal string id;
			internal Fields(string id)
			{
				this.id = id;
			}
		}
		private static readonly ADMap<MessagePropertyType, Fields> fields;

        /// <summary>
        /// Nine types are registered; unlike JMSPropertyTypeHelper there is no OBJECT entry and
        /// CHARACTER uses the id "Char" rather than "Character".
        /// </summary>
        static MessagePropertyTypeHelper()
        {
            fields = new ADHashMap<MessagePropertyType, Fields>();
            fields.put(MessagePropertyType.BOOLEAN, new Fields("Boolean"));
            fields.put(MessagePropertyType.BYTE, new Fields("Byte"));
            fields.put(MessagePropertyType.SHORT, new Fields("Short"));
            fields.put(MessagePropertyType.CHARACTER, new Fields("Char"));
            fields.put(MessagePropertyType.INT, new Fields("Int"));
            fields.put(MessagePropertyType.LONG, new Fields("Long"));
            fields.put(MessagePropertyType.FLOAT, new Fields("Float"));
            fields.put(MessagePropertyType.DOUBLE, new Fields("Double"));
            fields.put(MessagePropertyType.STRING, new Fields("String"));
        }

        /// <summary>
        /// Compares ids without regard to case, so "boolean" and "BOOLEAN" both give BOOLEAN; an
        /// unknown id throws ArgumentException with the id as message instead of falling back as
        /// JMSPropertyTypeHelper does.
        /// </summary>
        public static Nullable<MessagePropertyType> getEnumValue(string id)
        {
            foreach (MessagePropertyType msgProp in fields.Keys)
            {
                if (StringOperations.eqIgnoresCase(fields.get(msgProp).id, id))
                {
                    return msgProp;
                }
            }
            throw new System.ArgumentException(id);
        }

		/// <summary>
		/// A null argument makes .Value throw InvalidOperationException.
		/// </summary>
		public static string getId(Nullable<MessagePropertyType> messagePropertyType)
		{
			return fields.get(messagePropertyType.Value).id;
		}
	}
}
