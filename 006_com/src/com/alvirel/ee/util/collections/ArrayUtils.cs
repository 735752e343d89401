using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Text;
using com.alvirel.ee.util.stringop;
using System.Collections.Generic;
using com.alvirel.ee.util.reflect;


namespace com.alvirel.ee.util.collections
{

    /**
	 * A collection of utility methods used to manipulate arrays.
	 */
    internal class ArrayUtils
    {
        public enum ArrayType
        {
            OBJECT = 0,
            INT = 1,
            FLOAT = 2,
            BOOLEAN = 3,
            BYTE = 4,
            CHAR = 5,
            DOUBLE = 6,
            LONG = 7,
            SHORT = 8
        }

        protected ArrayUtils()
        {

        }

        public static string objectArrayListToString<T>(List<T> a, int maxLength)
        {
            if (a == null)
                return "null";

            // An empty list gives iMax -1 and renders as "[]".
            int iMax = a.Count - 1;
            if (iMax == -1)
                return "[]";

            StringBuilder b = new StringBuilder();
            b.Append('[');
            for (int i = 0; ; i++)
            {
                string argumentString = System.Convert.ToString(a[i]);
                // Each element is cut to maxLength separately. The running total is checked only
                // after an element is appended, so the output can exceed maxLength by up to one
                // element plus the warning token. For example, with maxLength 5 and elements "abc"
                // and "defgh", the output is "[abc, defgh]", because the length check runs only
                // before a separator.
                if (argumentString.Length > maxLength)
                {
                    // if one argument's length is greater than maximum requested length, reduce it
                    string argumentSubString = argumentString.Substring(0, maxLength);
                    b.Append(argumentSubString);
                    b.Append(getWarningToken(maxLength));
                }
                else
                { // add the complete string
                    b.Append(argumentString);
                }
                // The last element closes with ']' before the length check, so a complete
                // rendering never carries the warning token.
                if (i == iMax)
                    return b.Append(']').ToString();
                if (b.Length > maxLength)
                {
                    b.Append(ArrayUtils.getWarningToken(maxLength));
                    return b.ToString();
                }

                else
                {
                    b.Append(", ");
                }
            }
        }

        public static string getWarningToken(int maxLength)
        {
            // The token begins with "]" so that it closes the bracket opened at the start.
            return "] ... Max length limit [" + maxLength + "] reached, not all data points were captured";
        }
        ///<summary>
        /// Combines 2 arrays of same T type and returns a List with all the combined elements. Null arrays are skipped.
        /// <param name="array1">T[]</param>
        /// <param name="array2">T[]</param>
        /// <returns>List of all elements of both arrays
        /// </returns>
        public static System.Collections.Generic.IList<T> union<T>(T[] array1, T[] array2)
        {
            List<T> allNames = new List<T>();
            if (array1 != null)
            {
                foreach (T name in array1)
                {
                    allNames.Add(name);
                }
            }

            if (array2 != null)
            {
                foreach (T name in array2)
                {
                    allNames.Add(name);
                }
            }
            return allNames;

        }

        ///<summary>
        /// converts long HashSet to  long[] 
        /// <param name="set">ADHashSet of long? </param>
        /// <returns>Long[]
        /// </returns>
        public static long[] setToPrimitiveArray(ADHashSet<long?> set)
        {
            if (set == null)
            {
                return null;
            }

            long[] values = new long[set.Count];
            int i = 0;
            // Each long? is unboxed to long, so a null element throws InvalidOperationException.
            foreach (long l in set)
            {
                values[i++] = l;
            }
            return values;
        }


        public static long[] listToPrimitiveArray(IList<long?> list)
        {
            if (list == null)
            {
                return null;
            }
            long[] values = new long[list.Count];
            int i = 0;
            // As above, a null entry in the list throws when converted to long.
            foreach (long l in list)
            {
                long val = l;
                values[i++] = val;
            }
            return values;
        }
        ///<summary>
        //Works with only int[] and string [] don't use it for other things
        ///<param name="arr">int[]</param>
        ///<param name="length">int</param>
        ///<returns>Copy of int[] (0 upto length instances
        /// </returns>

        public static int[] copyOf(int[] arr, int length)
        {
            // The length must not exceed arr.Length, or Array.Copy throws. The result holds no
            // padding beyond the copied elements.
            int[] copyarray = new int[length];
            Array.Copy(arr, 0, copyarray, 0, length);
            return copyarray;
        }
        ///<summary>
        //Works with only int[] and string [] don't use it for other things
        ///<param name="arr">string[]</param>
        ///<param name="length">int</param>
        ///<returns>Copy of string[] (0 upto length instances)
        /// </returns>
        public static string[] copyOf(string[] arr, int length)
        {
            string[] copyarray = new string[length];
            Array.Copy(arr, 0, copyarray, 0, length);
            return copyarray;
        }
        ///<summary>
        //Convert array of primitive longs to an ADHashSet containing Nullable elements
        ///<param name="array">long[]</param>
        ///<returns>ADHashSet of long?, or null if array is null
        /// </returns>
        public static ADHashSet<long?> primitiveArrayToSet(long[] array)
        {
            if (array == null)
            {
                return null;
            }
            var list = new ADHashSet<long?>(array.Length);
            foreach (long l in array)
            {
                list.add(new long?(l));
            }
            return list;
        }

        ///<summary>
        //Convert array of primitive longs to a List containing Nullable elements
        ///<param name="array">long[]</param>
        ///<returns>IList of long? </returns>
        public static IList<long?> primitiveArrayToList(long[] array)
        {
            if (array == null)
            {
                return null;
            }

            var list = new List<long?>(array.Length);
            foreach (long l in array)
            {
                list.Add(new long?(l));
            }
            return list;
        }

        /**
         * This calls Java toString() for regular objects, uses our own implementation for arrays to avoid the "[Ljava..." problem.
         * @param obj Object to convert to friendly string
         * @return The object converted to string, especially arrays.
         */
        public static String arrayFriendlyToString<T>(T[] array)
        {
            return arrayFriendlyToString((object)array);
        }

        public static String arrayFriendlyToString(object obj)
        {
            // A null object renders as the empty string, not "null".
            String result = "";
            if (obj != null)
            {
                if (ReflectionUtilityCommon.isArray(obj.GetType()))
                {
                    // Arrays and enumerations get a rendering of their elements instead of the
                    // bare type name that ToString gives.
                    result = ArrayUtilsHelper.arrayToStringJavaSpecific(obj);
                }
                else if(ArrayUtilsHelper.checkIfEnumeration(obj))
                {
                    result = ArrayUtilsHelper.enumerationToStringJavasSpecific(obj);
                }
                else
                {

                    // A throwing ToString is turned into an error text that names the exception
                    // type and the object's type, so rendering an object never propagates that
                    // failure.
                    try
                    {
                        result = obj.ToString();
                    }
                    catch (System.Exception t)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Error :").Append(ReflectionUtilityCommon.getName(t.GetType())).Append(" while invoking toString : ").Append(ReflectionUtilityCommon.getName(obj.GetType()));
                        result = sb.ToString();
                    }
                }
            }
            return result;
        }


        /** Create an array of size <code>size</code>, where all elements are <code>obj</code>.*/
        public static T[] createArrayContainingElement<T>(T obj, int size)
        {
            T[] result = ReflectionUtilityCommon.newArray<T>(obj, size);
            // Every slot holds the same reference, so for a reference type, changing one element's
            // state is seen through all of them.
            for (int i = 0; i < size; i++)
            {
                result[i] = obj;
            }
            return result;
        }

        /** Convert the array of objects to an ArrayList.  If <code>objs == null</code>, the result is always an empty ADList.
         * @param objs The objects to convert to an ADList.
         * @return The ADList representing <code>objs</code>, which will be an empty list if <code>objs == null</code>.
         */
        public static IList<T> safeArrayList<T>(params T[] objs)
        {
            if (objs == null)
            {
                return new List<T>(0);
            }
            else
            {
                return CollectionHelper.asList(objs);
            }
        }


        /** Hash objs in order.  If <code>obj == null</code>, the result is always 0.
         * @param obj The objects to hash.
         * @return The hash code of the passed in array. If obj is null, the result is always 0;
         */
        public static int getHashCode<T>(T[] obj)
        {
            if (obj == null)
            {
                return 0;
            }
            int result = 1;
            foreach (T thisObj in obj)
            {
                object cleanObj = thisObj;
                // This uses the 31-based fold with a start of 1 and 0 for null, so {a,b} gives
                // 31*(31+h(a))+h(b). A null array gives 0, while an empty array gives 1.
                result = 31 * result + (cleanObj == null ? 0 : cleanObj.GetHashCode());
            }
            return result;
        }

        /** Whether the specified long array is empty or not. */
        public static bool isEmpty(long[] array)
        {
            return array == null || array.Length == 0;
        }

        /** Whether the specified array is empty or not. */
        public static bool isEmpty<T>(T[] array)
        {
            return array == null || array.Length == 0;
        }

        /** Whether the specified array has the specified length or not.
         * @param array The array to check. May be null.
         * @param length The length the array must have.
         * @return True if the array has the specified length, false otherwise.
         */
        public static bool hasLength<T>(T[] array, int length)
        {
            return array != null && array.Length == length;
        }

        /** Whether the specified array exists and has an entry at the specified index.
         * @param array may be null.
         * @param index must be smaller than the length of the argument to return true, else false.
         * @return True if array argument exists and has the length of at least <code>index + 1</code>.
         */
        public static bool isIndexInBounds<T>(T[] array, int index)
        {
            // A negative index gives true for any non-null array, since only the upper bound is
            // checked.
            return array != null && array.Length > index;
        }
    }
}
