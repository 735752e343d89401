/*
 * Stores a string name and string value and offers static helpers for arrays of such pairs:
 * conversion to and from ADMap instances, ordering by name, lookup by name, CSV rendering,
 * truncation and concatenation. Equality and hashing use both name and value, each compared
 * null-safely. Several helpers return the shared EMPTY_NAME_VALUE_PAIR_ARRAY for null or empty
 * input instead of allocating, and some return an input array as is, so callers may receive an
 * array they already hold.
 */
using AlviRel.Utils.Collections;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.controller.api.dto
{
    public class NameValuePair : APersistentObject, RalbevelSerializable
    {
        private const long serialVersionUID = 1L;
        private string name;
        private string value;

        public NameValuePair()
        {
        }

        public NameValuePair(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Turns any object into its ToString text; a null object leaves the value null.
        /// </summary>
        public NameValuePair(string name, object value)
            : this(name, value == null ? null : value.ToString())
        {
        }

        /// <summary>
        /// Copies from this pair into the given one, overwriting its name and value; the argument
        /// must be non-null.
        /// </summary>
        public virtual void deepCopy(NameValuePair dto)
        {
            dto.setName(name);
            dto.setValue(value);
        }

        public virtual string getName()
        {
            return name;
        }

        public virtual void setName(string name)
        {
            this.name = name;
        }

        public virtual string getValue()
        {
            return value;
        }

        public virtual void setValue(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return "Name:" + name + ", Value:" + value;
        }

        /// <summary>
        /// After the EqualsUtil.safeCompareRefs check, a pair equals another NameValuePair only
        /// when names and values both match, two nulls counting as a match; any other type gives
        /// false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (EqualsUtil.safeCompareRefs(obj, this))
            {
                return true;
            }

            if (obj is NameValuePair)
            {
                NameValuePair that = (NameValuePair)obj;
                if (getName() == null ? that.getName() != null : !getName().Equals(that.getName()))
                {
                    return false;
                }
                return getValue() == null ? that.getValue() == null : getValue().Equals(that.getValue());
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Starts from 17 and multiplies by 37 for each field, null fields adding 0, so pairs
            // equal under Equals hash alike.
            int result = 17;
            result = 37 * result + ((getName() == null) ? 0 : getName().GetHashCode());
            result = 37 * result + ((getValue() == null) ? 0 : getValue().GetHashCode());
            return result;
        }

        /// <summary>
        /// Applies one limit to both name and value; a negative limit throws
        /// InvalidOperationException.
        /// </summary>
        public virtual void truncateTo(int maxNumberChars)
        {
            if (maxNumberChars < 0)
            {
                throw new InvalidOperationException("invalid max number chars: " + maxNumberChars);
            }
            truncateTo(maxNumberChars, maxNumberChars);
        }

        /// <summary>
        /// Both limits are checked before anything changes, so a bad value limit leaves the name
        /// untouched. Strings longer than their limit are cut to their first characters, counted in
        /// UTF-16 units, and null fields stay null; with limits 3 and 10, name "abcdef" becomes
        /// "abc" and value "xy" stays "xy".
        /// </summary>
        public virtual void truncateTo(int maxNameChars, int maxValueChars)
        {
            if (maxNameChars < 0)
            {
                throw new InvalidOperationException("invalid max name chars: " + maxNameChars);
            }
            if (maxValueChars < 0)
            {
                throw new InvalidOperationException("invalid max value chars: " + maxValueChars);
            }

            string myName = this.name;
            if (myName != null && myName.Length > maxNameChars)
            {
                this.name = myName.Substring(0, maxNameChars);
            }
            string myValue = this.value;
            if (myValue != null && myValue.Length > maxValueChars)
            {
                this.value = myValue.Substring(0, maxValueChars);
            }
        }
        /// <summary>
        /// Null input gives an empty map; elements are read without a null check, so each must be
        /// non-null, unlike convertNameValuePairsToOrderedMap, which skips null elements.
        /// </summary>
        public static ADMap<string, string> convertNameValuePairsToMap(NameValuePair[] nameValues)
        {
            ADMap<string, string> map = new ADHashMap<string, string>();
            if (nameValues != null)
            {
                foreach (NameValuePair keyValue in nameValues)
                {
                    map.put(keyValue.getName(), keyValue.getValue());
                }
            }
            return map;
        }

        public static ADMap<string, string> convertNameValuePairsToOrderedMap(NameValuePair[] nameValues)
        {
            // Builds a LinkedHashMap instead of an ADHashMap; null elements of the array are
            // skipped.
            ADMap<string, string> map = new LinkedHashMap<string, string>();
            if (nameValues != null)
            {
                foreach (NameValuePair pair in nameValues)
                {
                    if (pair != null)
                    {
                        map.put(pair.getName(), pair.getValue());
                    }
                }
            }
            return map;
        }

        public static readonly NameValuePair[] EMPTY_NAME_VALUE_PAIR_ARRAY = new NameValuePair[0];

        /// <summary>
        /// Fills the array in the order the map's Keys enumerate, fetching each value by key; the
        /// array is sized to Count up front, so the map must not change during the loop.
        /// </summary>
        public static NameValuePair[] convertMap(ADMap<string, string> nameValueMap)
        {
            if (nameValueMap == null || nameValueMap.Count == 0)
                return EMPTY_NAME_VALUE_PAIR_ARRAY;

            NameValuePair[] nvps = new NameValuePair[nameValueMap.Count];
            int i = 0;
            foreach (String name in nameValueMap.Keys)
            {
                nvps[i] = new NameValuePair(name, nameValueMap.get(name));
                i++;
            }

            return nvps;
        }

        public static NameValuePair[] convertMapToOrderedNameValuePairs(ADMap<string, string> nameValueMap)
        {
            if (nameValueMap == null || nameValueMap.isEmpty())
                return EMPTY_NAME_VALUE_PAIR_ARRAY;
            // Copies the map into an ADTreeMap before converting, so the pairs come out in that
            // tree map's key order rather than the source map's.
            return convertMap(new ADTreeMap<string, string>(nameValueMap));
        }

        /// <summary>
        /// Keys a tree map by name, so pairs sharing a name collapse to one entry and the result
        /// can be shorter than the input; a pair with a null name throws ArgumentException.
        /// </summary>
        public static NameValuePair[] orderNameValuePairs(NameValuePair[] pairs)
        {
            if (pairs == null || pairs.Length == 0)
            { return EMPTY_NAME_VALUE_PAIR_ARRAY; }

            ADMap<string, NameValuePair> mapTransactionNameToValue =
                new ADTreeMap<string, NameValuePair>();

            foreach (NameValuePair pair in pairs)
            {
                if (pair.getName() == null)
                { throw new ArgumentException("name value pair cannot have a null name"); }

                mapTransactionNameToValue.put(pair.getName(), pair);
            }
            // The array is sized to the map's count after collapsing, so three pairs named b, a, b
            // give a two-element array.
            return CollectionHelper.collectionToArray(mapTransactionNameToValue.values(), new NameValuePair[mapTransactionNameToValue.Count]);
        }

        /// <summary>
        /// Builds pairs with null values from a list of names; the one-element case returns without
        /// copying or sorting, otherwise a copy of the list is sorted with CollectionHelper.sort,
        /// so the caller's list keeps its order. Duplicate names are kept, and any null name throws
        /// ArgumentException.
        /// </summary>
        public static NameValuePair[] convertListToOrderedNameValuePairs(IList<string> list)
        {
            if (list == null || list.Count == 0)
            { return EMPTY_NAME_VALUE_PAIR_ARRAY; }

            if (list.Count == 1)
            {
                string name = list[0];
                if (name == null)
                { throw new ArgumentException("name value pair cannot have a null name"); }
                return new NameValuePair[] { new NameValuePair(name, (string)null) };
            }
            List<string> listOfNames = new List<string>(list);
            CollectionHelper.sort(listOfNames);
            NameValuePair[] nvps = new NameValuePair[listOfNames.Count];
            for (int i = 0; i < nvps.Length; i++)
            {
                string name = listOfNames[i];
                if (name == null)
                { throw new ArgumentException("name value pair cannot have a null name"); }
                nvps[i] = new NameValuePair(name, (string)null);
            }
            return nvps;
        }

        /// <summary>
        /// Returns the first pair whose name equals the given name, or null when none does or the
        /// array is null; a null name never matches.
        /// </summary>
        public static NameValuePair getByName(NameValuePair[] pairs, string name)
        {
            if (pairs == null) { return null; }
            foreach (NameValuePair pair in pairs)
            {
                if (pair.getName().Equals(name)) { return pair; }
            }
            return null;
        }

        /// <summary>
        /// Joins pairs as name=value separated by commas with no quoting or escaping; a null value
        /// appends nothing, so pairs (a,1) and (b,null) give "a=1,b=". A null array gives an empty
        /// string.
        /// </summary>
        public static string convertNVPToCSV(NameValuePair[] pairs)
        {
            if (pairs == null) return "";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < pairs.Length; i++)
            {
                NameValuePair pair = pairs[i];
                sb.Append(pair.getName()).Append("=").Append(pair.getValue());
                if (i != pairs.Length - 1) { sb.Append(","); }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Returns null both when no pair matches and when the matching pair's value is null, so
        /// the two cases cannot be told apart here.
        /// </summary>
        public static string safeGetValueByName(
            NameValuePair[] pairs, string name)
        {
            NameValuePair pair = getByName(pairs, name);
            return pair != null ? pair.getValue() : null;
        }

        /// <summary>
        /// When only one side has content, that side's array is returned itself without copying, so
        /// later writes to the result also change the caller's array.
        /// </summary>
        public static NameValuePair[] expandArray(
            NameValuePair[] originalArray,
            params NameValuePair[] addedPairs)
        {
            // if the array is null: then first array should simply be the added pairs
            if (originalArray == null)
                return (addedPairs != null) ? addedPairs : EMPTY_NAME_VALUE_PAIR_ARRAY;

            // nothing to add, so return the original array
            if (addedPairs == null || addedPairs.Length == 0)
                return originalArray;

            // OK, going to create a new array that will combine the original array,
            // with those pairs of things we've added
            if (originalArray.Length == 0)
                return addedPairs;
            // Originals go first and added pairs after them; lengths 2 and 1 give a three-element
            // array with the added pair at index 2.
            NameValuePair[] resultArray = new NameValuePair[originalArray.Length + addedPairs.Length];
            Array.Copy(originalArray, 0, resultArray, 0, originalArray.Length);
            Array.Copy(addedPairs, 0, resultArray, originalArray.Length, addedPairs.Length);
            return resultArray;
        }

        /// <summary>
        /// A null or empty collection returns originalArray unchanged, even when it is null,
        /// whereas the params overload returns the shared empty array for two null inputs;
        /// otherwise the collection's items are appended after the originals in its enumeration
        /// order.
        /// </summary>
        public static NameValuePair[] expandArray(NameValuePair[] originalArray, ICollection<NameValuePair> listOfPairsToAdd)
        {
            NameValuePair[] resultArray = originalArray;
            if (listOfPairsToAdd != null && listOfPairsToAdd.Count > 0)
            {
                if (resultArray == null)
                    resultArray = CollectionHelper.collectionToArray(listOfPairsToAdd, new NameValuePair[listOfPairsToAdd.Count]);
                else
                {
                    resultArray = new NameValuePair[originalArray.Length + listOfPairsToAdd.Count];
                    Array.Copy(originalArray, 0, resultArray, 0, originalArray.Length);
                    int i = originalArray.Length;
                    foreach (NameValuePair pair in listOfPairsToAdd)
                        resultArray[i++] = pair;
                }
            }
            return resultArray;
        }
    }
}
