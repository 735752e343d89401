/*
 * Converts between enum values and their names. Value-to-name results are cached per enum type in
 * a two-level concurrent map. Parsing wraps Enum.Parse, and the try variants turn any exception
 * into false. There are also helpers for the value list and its count. The value argument of the
 * getName overloads serves only to fix T, and T must be an enum.
 */
using AlviRel.Utils.Collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using System;

namespace com.alvirel.ee.util.enums {
    internal class EnumHelper {

        /// <summary>
        /// Maps each enum type to its own map from integer value to name; the maps fill on demand.
        /// </summary>
        private static ConcurrentHashMap<System.Type, ConcurrentHashMap<int, string>> cache = new ConcurrentHashMap<System.Type, ConcurrentHashMap<int, string>>();

        public static string getNameForEnumConstant<T>(int enumVal, T t) where T : struct {
            return getName<T>(enumVal, t);
        }

        public static string getNameForEnumConstant<T>(T t) where T : struct {
            // Convert.ToInt32 takes the enum's underlying integer, so for example a constant
            // defined as 3 looks up the name for 3.
            return getName<T>(Convert.ToInt32(t), t);
        }

        public static string? getName<T>(T t) where T : struct {
            return getName<T>(Convert.ToInt32(t), t);
        }

        /// <summary>
        /// T is checked at run time because the struct constraint also admits non-enum value types
        /// such as int.
        /// </summary>
        public static string? getName<T>(int enumVal, T? t) where T : struct {
            var t2 = typeof(T);

            //Making sure we are dealing with an enum
            if (!t2.IsEnum) {
                throw new ArgumentException("EnumHelper called on non-enum: " + t2);
            }

            return getNameInternal(t2, enumVal);
        }

        /// <summary>
        /// If two threads race to create a type's map, putIfAbsent returns the map that won the
        /// race, and both threads use it; a null result means this thread's map was stored.
        /// </summary>
        private static string? getNameInternal(Type type, int enumVal) {
            var typeToEnumNameMap = cache.get(type);

            if (typeToEnumNameMap == null) {
                var typeMap = new ConcurrentHashMap<int, string>();
                typeToEnumNameMap = cache.putIfAbsent(type, typeMap) ?? typeMap;
            }

            string? name = typeToEnumNameMap.get(enumVal);
            // Enum.GetName returns null for a value with no named constant, and a null read counts
            // as a miss, so such values are looked up again on each call.
            if (name == null) {
                name = Enum.GetName(type, enumVal);
                typeToEnumNameMap.put(enumVal, name);
            }

            return name;
        }

        public static E getEnum<E>(System.Type type, string name) {
            return (E)Enum.Parse(type, name);
        }

        public static E getEnum<E>(String name) where E : struct {
            return (E)Enum.Parse(typeof(E), name);
        }

        /// <summary>
        /// Any failure, such as null, an unknown name or a type that is not an enum, returns false
        /// and leaves value at its default. Enum.Parse also accepts numeric text such as "5".
        /// </summary>
        public static bool tryParse<E>(string name, out E value) where E : struct {
            value = default;
            try {
                value = (E)Enum.Parse(typeof(E), name);
                return true;
            } catch(System.Exception e) {
                return false;
            }
        }


        public static bool tryParse<E>(string name, bool ignoreCase, out E value) where E : struct {
            value = default;
            try {
                value = (E)Enum.Parse(typeof(E), name, ignoreCase);
                return true;
            } catch(System.Exception e) {
                return false;
            }
        }

        /// <summary>
        /// Both helpers return the integer value unchanged.
        /// </summary>
        public static int getHashCode(int enumVal) {
            return enumVal;
        }

        public static int getOrdinal(int enumVal) {
            return enumVal;
        }

        /// <summary>
        /// The array follows the order of Enum.GetValues, which sorts constants by their underlying
        /// value and not by declaration.
        /// </summary>
        public static E[] getValues<E>(System.Type type) {
            Array values = Enum.GetValues(type);
            E[] constants = new E[values.Length];
            for (int i = 0; i < values.Length; i++) {
                constants[i] = (E)values.GetValue(i);
            }
            return constants;
        }

        public static int getValuesCount(System.Type type) {
            return Enum.GetValues(type).Length;
        }
    }

}
