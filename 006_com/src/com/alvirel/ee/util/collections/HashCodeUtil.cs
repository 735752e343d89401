/*
 * Folds objects' hash codes into an int by starting at 17 and, for each object, multiplying by 37
 * and adding that object's hash.
 */
using System;

namespace com.alvirel.ee.util.collections
{
    internal class HashCodeUtil
    {
        /// <summary>
        /// Null arguments are skipped, not counted, so (null, x) hashes the same as (x) and an
        /// all-null call returns 17.
        /// </summary>
        [Obsolete]
        public static int calculateHashCode(params object[] hashCodeArgs)
        {
            int result = 17;
            foreach (object o in hashCodeArgs)
            {
                result = o != null ? 37 * result + o.GetHashCode() : result;
            }
            return result;
        }

        public static int calculateHashCode2(object one, object two)
        {
            // Each null adds -1 here, so position still counts. For example, (null, null) gives
            // 17*37-1 = 628, then 628*37-1 = 23235.
            int result = 17;
            result = 37 * result + (one == null ? -1 : one.GetHashCode());
            result = 37 * result + (two == null ? -1 : two.GetHashCode());
            return result;
        }

        public static int calculateHashCode3(object one, object two, object three)
        {

            int result = 17;
            result = 37 * result + (one == null ? -1 : one.GetHashCode());
            result = 37 * result + (two == null ? -1 : two.GetHashCode());
            result = 37 * result + (three == null ? -1 : three.GetHashCode());
            return result;
        }

        public static int calculateHashCode4(object one, object two, object three, object four)
        {

            int result = 17;
            result = 37 * result + (one == null ? -1 : one.GetHashCode());
            result = 37 * result + (two == null ? -1 : two.GetHashCode());
            result = 37 * result + (three == null ? -1 : three.GetHashCode());
            result = 37 * result + (four == null ? -1 : four.GetHashCode());
            return result;
        }
        /**
     * Calculates a hashcode for an array.
     * @param array
     * @return hashcode of the array
     */
        public static int calculateHashCodeForArray(object[] array)
        {
            // An empty array gives 17 and a null array gives -1. As in calculateHashCode, null
            // elements are skipped.
            int result = 17;
            if (array != null)
            {
                foreach (object value in array)
                {
                    if (value != null)
                        result = 37 * result + value.GetHashCode();
                }
            }
            else
            {
                result = -1;
            }
            return result;
        }


    }
}
