using System;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Reflection
{
    /// <summary>
    /// Holds the dynamic reflection configuration.
    ///
    /// Dynamic reflectors are the ones
    /// that dynamically determine the reflected type based on all the subclasses of some base type
    /// that they might be able to reflect (either by inspecting them statically with the TypeResolver
    /// or finding them dynamically with the DynamicReflector).
    ///
    /// Dynamic reflection performs a lot of operations to resolve the class type and therefore is considered
    /// to have a bit more footprint compared to the strong reflection.
    /// </summary>
    public static class DynamicReflectionConfig
    {
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Reflection.DynamicReflectionConfig");

        /// <summary>
        /// Type of the reflector used by default when dynamically finding the reflector.
        /// </summary>
        public static ReflectorType DefaultReflectorType { get; set; } = ReflectorType.Weak;

        /// <summary>
        /// Values are matched case-insensitively. Invalid or unknown text, and "Default", leave the
        /// current setting in place.
        /// </summary>
        public static void ConfigureReflectorType(string propertyValue)
        {
            var originalValue = DefaultReflectorType;

            try
            {
                // The parse call is case-insensitive
                var result = (ReflectorType)Enum.Parse(typeof(ReflectorType), propertyValue, ignoreCase: true);
                if (result != ReflectorType.Default)
                {
                    DefaultReflectorType = result;
                }
            }
            catch (FormatException)
            {
            }
            catch (ArgumentException)
            {
            }

            // Logs only when the value actually changed, so repeated identical settings stay
            // quiet.
            if (DefaultReflectorType != originalValue)
            {
                Log.Info($"Dynamic reflector reference type set to {DefaultReflectorType}");
            }
        }
    }
}
