/*
 * Converts arrays to plain strings and fills, sorts and creates arrays. arrayToStringJavaSpecific
 * first asks getArrayType to classify the array by its element type code, then picks the matching
 * cast and appends every element with no separators. A null result from getArrayType, for a
 * non-array or an element type it has no case for, yields an empty string. The fill helpers write
 * one value over a half-open range or the whole array, and the sort helpers sort in place through
 * Array.Sort.
 */
using AlviRel.Utils.Collections;
using System;
using System.Linq;
using System.Text;

namespace com.alvirel.ee.util.collections {
    internal class ArrayUtilsHelper {
        /// <summary>
        /// Array list and array are the same in .NET from the proxy string point of view
        /// </summary>
        internal static string arrayToStringJavaSpecific(object obj) {

            // getArrayType calls GetType on its argument, so a null argument fails here with a
            // NullReferenceException.
            var arrType = getArrayType(obj);
            // Arrays whose element type has no case in getArrayType also land here: a short[]
            // reports TypeCode.Int16, hits the default branch and comes back null, so it prints as
            // an empty string.
            if (!arrType.HasValue) {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder();
            if (arrType.HasValue) {
                // Elements are appended back to back, with no brackets or commas: an int[] {1, 2,
                // 3} gives "123" and a bool[] {true, false} gives "TrueFalse".
                switch (arrType.Value) {
                    case ArrayUtils.ArrayType.BOOLEAN:
                        Array.ForEach((bool[])obj, x => builder.Append(x));
                        break;
                    case ArrayUtils.ArrayType.BYTE:
                        Array.ForEach((byte[])obj, x => builder.Append(x));
                        break;
                    case ArrayUtils.ArrayType.CHAR:
                        Array.ForEach((char[])obj, x => builder.Append(x));
                        break;
                    case ArrayUtils.ArrayType.DOUBLE:
                        Array.ForEach((double[])obj, x => builder.Append(x));
                        break;
                    case ArrayUtils.ArrayType.FLOAT:
                        Array.ForEach((float[])obj, x => builder.Append(x));
                        break;
                    case ArrayUtils.ArrayType.INT:
                        Array.ForEach((Int32[])obj, x => builder.Append(x));
                        break;
                    case ArrayUtils.ArrayType.LONG:
                        Array.ForEach((Int64[])obj, x => builder.Append(x));
                        break;
                    case ArrayUtils.ArrayType.OBJECT: // for arrays of objects
                        // A string array reaches this case too, as does an array of a struct or
                        // nullable type, so the elements are read through Array.
                        foreach (object x in (Array)obj) builder.Append(x);
                        break;
                }
            }
            return builder.ToString();
        }

        // for testing ONLY
        public static string arrayOfCustomObjectsToString(object arr) {
            // A value that is not an Array prints as "[]", the same text as an empty array.
            Array o = arr as Array;
            if (o == null) {
                return "[]";
            }
            var stb = new StringBuilder();
            int iMax = o.Length - 1;
            if (iMax == -1) {
                stb.Append("[]");
                return stb.ToString();
            }

            stb.Append('[');
            // The loop has no exit condition of its own; it returns when i reaches iMax. For {1,
            // 2} it appends "[1", then ", ", then "2]", giving "[1, 2]".
            for (int i = 0; ; i++) {
                stb.Append(o.GetValue(i));
                if (i == iMax) {
                    stb.Append(']');
                    return stb.ToString();
                }
                stb.Append(", ");
            }
        }

        public static ArrayUtils.ArrayType? getArrayType(Object arr) {
            Type arrayType = arr.GetType();
            if (!arrayType.IsArray) {
                return null;
            }

            ArrayUtils.ArrayType? arrType = null;

            // The element type's TypeCode picks the category. String arrays and any element type
            // whose code is Object share the OBJECT category. Any other code, such as Int16,
            // Decimal or DateTime, leaves arrType null.
            switch (Type.GetTypeCode(arrayType.GetElementType())) {
                case TypeCode.Boolean: {
                        arrType = ArrayUtils.ArrayType.BOOLEAN;
                        break;
                    }
                case TypeCode.Byte: {
                        arrType = ArrayUtils.ArrayType.BYTE;
                        break;
                    }
                case TypeCode.Char: {
                        arrType = ArrayUtils.ArrayType.CHAR;
                        break;
                    }
                case TypeCode.Double: {
                        arrType = ArrayUtils.ArrayType.DOUBLE;
                        break;
                    }
                case TypeCode.Single: {
                        arrType = ArrayUtils.ArrayType.FLOAT;
                        break;
                    }
                case TypeCode.Int32: {
                        arrType = ArrayUtils.ArrayType.INT;
                        break;
                    }
                case TypeCode.Int64: {
                        arrType = ArrayUtils.ArrayType.LONG;
                        break;
                    }
                case TypeCode.String: {
                        arrType = ArrayUtils.ArrayType.OBJECT;
                        break;
                    }
                // used only in testing...
                case TypeCode.Object: {
                        arrType = ArrayUtils.ArrayType.OBJECT;
                        break;
                    }
                default: {
                        break;
                    }
            }
            return arrType;
        }

        /// <summary>
        /// Fills the half-open range [start, end). With a length-5 array, start 1 and end 3, only
        /// arr[1] and arr[2] change; start equal to end changes nothing. Reversed bounds are
        /// checked before range bounds, so (4, 2) throws ArgumentException even when 4 is out of
        /// range.
        /// </summary>
        public static void arrayFillShort(short[] arr, int start, int end, short value) {
            if (end < start) {
                throw new ArgumentException();
            }

            if (start < 0 || end > arr.Length) {
                throw new IndexOutOfRangeException();
            }

            for (int i = start; i < end; i++) {
                arr[i] = value;
            }
        }

        public static void arrayFillInt(int[] arr, int start, int end, int value) {
            if (end < start) {
                throw new ArgumentException();
            }

            if (start < 0 || end > arr.Length) {
                throw new IndexOutOfRangeException();
            }

            for (int i = start; i < end; i++) {
                arr[i] = value;
            }
        }

        public static void arrayFillString(string[] arr, int start, int end, string value) {
            if (end < start) {
                throw new ArgumentException();
            }

            if (start < 0 || end > arr.Length) {
                throw new IndexOutOfRangeException();
            }

            for (int i = start; i < end; i++) {
                arr[i] = value;
            }
        }

        /// <summary>
        /// Fills the whole array, with no range arguments to check.
        /// </summary>
        public static void arrayFillObject(object[] arr, object value) {
            for (int i = 0; i < arr.Length; i++) {
                arr[i] = value;
            }
        }

        /// <summary>
        /// Always reports false, so no object is treated as an enumeration here.
        /// </summary>
        internal static bool checkIfEnumeration(object obj) {
            return false;
        }

        internal static string enumerationToStringJavasSpecific(object obj) {
            return obj.ToString();
        }

        /// <summary>
        /// Sorts in place with the default comparer for T.
        /// </summary>
        public static void sort<T>(T[] array) {
                Array.Sort(array);
        }

        public static void sort(double[] a) {
                Array.Sort(a);
        }

        /// <summary>
        /// These sort functions sort in-place.
        /// </summary>
        public static void sort(long[] a) {
                Array.Sort(a);
        }

        public static void sort(double[] a, int fromIndex, int toIndex) {
                // toIndex is exclusive, so the count passed to Array.Sort is toIndex - fromIndex:
                // (a, 2, 5) sorts a[2], a[3] and a[4].
                Array.Sort(a, fromIndex, toIndex-fromIndex);
        }

        /**
         * Fills the specified array entirely with the specified value.
         *
         * @param  a
         *         The array to be filled
         *
         * @param  val
         *         The value to be stored in all elements of the array
         */
        public static void fill(bool[] a, bool val) {
            for (int i = 0; i < a.Length; i++) {
                a[i] = val;
            }
        }


        public static T[] createArray<T>(Type @class, int size) {
            return (T[])Array.CreateInstance(@class, size);
        }

    }
}
