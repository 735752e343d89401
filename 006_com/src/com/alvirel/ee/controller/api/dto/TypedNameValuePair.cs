/*
 * Stores a name with a value that is either a string or a long, tagged with a type that the typed
 * constructors set. getObjectValue returns whichever value is present, and the static helpers
 * search an array for the first pair with a given name and matching type tag.
 */
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.controller.api.dto
{
    using System;

    internal class TypedNameValuePair : APersistentObject, RalbevelSerializable
    {
    	private const long serialVersionUID = 1L;

    	private string name;
        private NameValuePairType? type;
        private string stringValue;
        /// <summary>
        /// Nullable so that an absent long is distinct from a stored 0.
        /// </summary>
        private long? longValue;

        public TypedNameValuePair()
        {
        }

        public TypedNameValuePair(string name, string value)
        {
            this.name = name;
            // Only the typed constructors set the tag; the value setters leave it as is, so a pair
            // tagged LONG that holds a string is skipped by the string lookup.
            this.type = NameValuePairType.STRING;
            this.stringValue = value;
        }

        public TypedNameValuePair(string name, long value)
        {
            this.name = name;
            this.type = NameValuePairType.LONG;
            this.longValue = value;
        }

        public virtual string getName()
        {
            return this.name;
        }

        public virtual void setName(string name)
        {
            this.name = name;
        }

        public virtual object getObjectValue()
        {
            // The string value is checked first, so if both values are set the string is returned
            // whatever the tag says; a long comes back boxed.
            if (stringValue != null)
                return stringValue;
            if (longValue != null)
                return longValue;
            return null;
        }

        public virtual string getStringValue()
        {
            return stringValue;
        }

        public virtual void setStringValue(string stringValue)
        {
            this.stringValue = stringValue;
        }

        public virtual long? getLongValue()
        {
            return longValue;
        }

        public virtual void setLongValue(long? longValue)
        {
            this.longValue = longValue;
        }

        public virtual NameValuePairType? getType()
        {
            return type;
        }

        public virtual void setType(NameValuePairType? type)
        {
            this.type = type;
        }

        public override string ToString()
        {
            object value = getObjectValue();
            // Null pieces concatenate as empty text, so a pair named port with no value renders as
            // "port :  = ".
            return this.name + " : " + (value == null ? null : ReflectionUtilityCommon.getClassSimpleName(value.GetType())) + " = " + (value == null ? null : value.ToString());
        }

        public static String getStringValue(String propertyName, TypedNameValuePair[] typedNameValuePairs)
        {
            String foundValue = null;
            if (typedNameValuePairs != null)
            {
                foreach (TypedNameValuePair typedNameValuePair in typedNameValuePairs)
                {
                    // Name matching uses ordinal, case-sensitive string equality; a pair with the
                    // right name but another tag is skipped and the search goes on, and the first
                    // full match wins.
                    if (typedNameValuePair.getName().Equals(propertyName) && typedNameValuePair.type == NameValuePairType.STRING)
                    {
                        foundValue = typedNameValuePair.getStringValue();
                        break;
                    }
                }
            }

            // Null when the array is null, nothing matches, or the matching pair holds a null
            // string.
            return foundValue;
        }

        public static long? getLongValue(String propertyName, TypedNameValuePair[] typedNameValuePairs)
        {
            long? foundValue = null;
            if (typedNameValuePairs != null)
            {
                foreach (TypedNameValuePair typedNameValuePair in typedNameValuePairs)
                {
                    if (typedNameValuePair.getName().Equals(propertyName) && typedNameValuePair.type == NameValuePairType.LONG)
                    {
                        foundValue = typedNameValuePair.getLongValue();
                        break;
                    }
                }
            }

            return foundValue;
        }

        public static long? getLongValue(String propertyName, TypedNameValuePair[] typedNameValuePairs, long defaultVal)
        {
            long? foundValue = getLongValue(propertyName, typedNameValuePairs);
            // The default is used whenever the lookup gives null, including when a LONG pair with
            // that name exists but holds no long value.
            if (foundValue != null)
                return foundValue;
            return defaultVal;
        }
    }
}
