/*
 * Provides equality and hashing helpers that accept null. deepEquals compares two arrays element
 * by element, recursing into nested arrays, and otherwise falls back to Equals. GetHashCode maps
 * null to 0, and hash folds several values into one code that depends on their order.
 */
using System;

namespace com.alvirel
{
    internal static class Objects
    {
		public static bool deepEquals(object a, object b)
		{
			if (a == b)
			{
				return true;
			}
			else if (a == null || b == null)
			{
				return false;
			}
			else
			{
				// Element comparison is used only when both arguments are arrays; an array
				// compared with a non-array falls through to a.Equals(b).
				Array aArray = a as Array;
				if (aArray != null)
				{
					Array bArray = b as Array;
					if (bArray != null)
					{
						if (aArray.Length != bArray.Length)
						{
							return false;
						}
						for (int i = 0; i < aArray.Length; i++)
						{
							if (!deepEquals(aArray.GetValue(i),bArray.GetValue(i)))
							{
								return false;
							}
						}
						return true;
					}
				}
				return a.Equals(b);
			}
		}

		public static int GetHashCode(object obj)
		{
			if (obj == null)
			{
				return 0;
			}
			else
			{
				return obj.GetHashCode();
			}
		}

		public static int hash(params object[] values)
		{
			int result = 17;
			foreach (object value in values)
			{
				// Example: hash(1, null) is (17 * 31 + 1) * 31 + 0 = 16368.
				result = result * 31 + (value != null ? value.GetHashCode() : 0);
			}
			return result;
		}

		public static bool isNull(object obj)
		{
			return obj == null;
		}
	}
}
