/*
 * Holds the state shared by the dynamic proxy builders and, when constructed, looks up two helper
 * methods on the base type by name, logging a warning instead of throwing when either is missing.
 */
namespace AlviRel.Common.Utilities.Reflection.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Reflection.Emit;
    using AlviRel.Log;

    /// <summary>
    /// Utility class to store common fields for dynamic proxy builders.
    /// </summary>
    internal class BuilderBase
    {
        protected readonly ILogger _log;
        protected readonly Type _ownerType;
        protected readonly Type _baseType;
        protected readonly Type _runtimeType;
        protected readonly TypeBuilder _typeBuilder;
        /// <summary>
        /// The same dictionary is passed to every builder for one emitted type; after that type is
        /// created, each key names a non-public static field that gets set to its value.
        /// </summary>
        protected readonly Dictionary<string, object> _staticFieldValues;
        protected readonly MethodInfo _getOwnerMethod;
        protected readonly MethodInfo _getDefaultValueMethod;

        protected BuilderBase(
            ILogger log,
            Type ownerType,
            Type baseType,
            Type runtimeType,
            TypeBuilder typeBuilder,
            Dictionary<string, object> staticFieldValues)
        {
            _log = log;
            _ownerType = ownerType;
            _baseType = baseType;
            _runtimeType = runtimeType;
            _typeBuilder = typeBuilder;
            _staticFieldValues = staticFieldValues;

            // "get_Object" is the getter name the compiler gives a public instance property called
            // Object.
            _getOwnerMethod = _baseType.GetMethod(
                "get_Object",
                BindingFlags.Instance | BindingFlags.Public);

            // Only a warning is logged, so this field may stay null for the rest of the build.
            if (_getOwnerMethod == null)
            {
                _log.Warn("baseType.Object property not found");
            }

            // The lookup only finds a static, non-public GetDefault; a public or instance method
            // of that name leaves the field null.
            _getDefaultValueMethod = _baseType.GetMethod(
                "GetDefault",
                BindingFlags.Static | BindingFlags.NonPublic);

            if (_getDefaultValueMethod == null)
            {
                _log.Warn("baseType.GetDefault method not found");
            }
        }
    }
}
