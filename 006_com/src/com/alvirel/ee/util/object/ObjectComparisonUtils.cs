/*
 * Null-tolerant helpers for equality and hash codes: two nulls compare equal, a single null
 * compares unequal, and a null hashes to 0.
 */
using System;

namespace com.alvirel.ee.util.@object
{
    internal class ObjectComparisonUtils
    {
		private ObjectComparisonUtils()
		{
			//no construct.
		}

		public static bool compareHashAndToString(object o1, object o2)
		{
			if (o1 == null)
			{
				return null == o2;
			}
			if (o2 == null)
			{
				return false;
			}
			// Both the hash codes and the ToString texts must agree; Equals is not consulted.
			return o1.GetHashCode() == o2.GetHashCode() && o1.ToString().Equals(o2.ToString());
		}

		public static bool compareEquals(object o1, object o2)
		{
			if (o1 == null)
			{
				return null == o2;
			}
			return o1.Equals(o2);
		}

		public static int GetHashCode(object o1)
		{
			if(o1 == null)
			{
				return 0;
			}
			return o1.GetHashCode();
		}

		/// <summary>
		/// Returns one fixed value for true and a different fixed value for false.
		/// </summary>
		public static int GetHashCode(bool value)
		{
			if(!value)
			{
				return 1237;
			}

			return 1231;
		}
    }

}
