/*
 * Maps each of four POJO match kinds to a hyphenated text id in a static table filled once, and
 * converts between the two in either direction.
 */
using System;
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo
{

	using com.alvirel.ee.util.csspecific.collections;

	internal class POJOMatchTypeHelper
	{

        internal class Fields
        {
            internal readonly string id;

            internal Fields(string id)
            {
                this.id = id;
            }
        }

		/// <summary>
		/// Singleton HashMap that holds all of the properties of the enums.
		/// </summary>
		private static readonly ADMap<POJOMatchType, Fields> helpers;

	    static POJOMatchTypeHelper()
	    {
	        helpers = new ADHashMap<POJOMatchType, Fields>();

	        helpers.put(POJOMatchType.MATCHES_CLASS, new Fields("matches-class"));
	        helpers.put(POJOMatchType.IMPLEMENTS_INTERFACE, new Fields("implements-interface"));
	        helpers.put(POJOMatchType.INHERITS_FROM_CLASS, new Fields("inherits-from-class"));
	        helpers.put(POJOMatchType.HAS_CLASS_ANNOTATION, new Fields("has-class-annotation"));
	    }

        /// <summary>
        /// Method will fetch ENUM value for given String value.
        /// </summary>
        public static POJOMatchType? getEnumValue(string input)
        {
            // Each id is compared exactly and case-sensitively, and the first match wins; an input
            // that matches no id, null included, ends in an ArgumentException that carries the
            // input as its message.
            foreach (POJOMatchType type in helpers.Keys)
            {
                if (helpers.get(type).id.Equals(input))
                {
                    return type;
                }
            }
            throw new System.ArgumentException(input);
        }

        public static string getStringValue(POJOMatchType? matchType)
        {
            // .Value throws InvalidOperationException when matchType has no value.
            return helpers.get(matchType.Value).id;
        }


    }

}
