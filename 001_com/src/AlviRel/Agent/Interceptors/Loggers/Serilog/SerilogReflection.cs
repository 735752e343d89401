/*
 * Reflection access to Serilog types that are known only by assembly-qualified name. It creates
 * LogEventProperty and ScalarValue instances through constructor wrappers and reads a
 * ScalarValue's Value. Nested classes hold the runtime types, the assembly name and minimum
 * version, the NuGet id with its version range, and the type names.
 */
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.TypeUtils;
using static AlviRel.Agent.Interceptors.Loggers.Serilog.SerilogReflection.Type;

namespace AlviRel.Agent.Interceptors.Loggers.Serilog
{
    internal static class SerilogReflection
    {
        /// <summary>
        /// Resolved through the static import of SerilogReflection.Type. The constructor is looked
        /// up with a string name and a ScalarValue as its parameter types, so the value given to
        /// CreateLogEventProperty is expected to be a ScalarValue such as CreateScalarValue
        /// returns.
        /// </summary>
        private static TwoParameterConstructor<object, string, object> LogEventPropertyConstructor = new TwoParameterConstructor<object, string, object>(
            LogEventProperty,
            (RuntimeType) typeof(string), ScalarValue);
        private static OneParameterConstructor<object, object> ScalarValueConstructor = new OneParameterConstructor<object, object>(
            ScalarValue,
            (RuntimeType) typeof(object));
        /// <summary>
        /// Reads the Value member from a marked ScalarValue instance.
        /// </summary>
        private static MarkedGetter<object, IScalarValue> ScalarValueGetter =
            new MarkedGetter<object, IScalarValue>(
                "Value");

        public static object CreateLogEventProperty(string name, object value) =>
            LogEventPropertyConstructor.Invoke(name, value);

        public static object CreateScalarValue(object value) => ScalarValueConstructor.Invoke(value);

        public static object GetScalarValue(Marker<IScalarValue> scalarValue) => ScalarValueGetter.Invoke(scalarValue);

        public static class Type
        {
            public static readonly RuntimeType
                LogEventProperty = new RuntimeType(TypeName.LogEventProperty);

            public static readonly RuntimeType ScalarValue = new RuntimeType(TypeName.ScalarValue);
        }

        public static class Assembly
        {
            public const string Name = "Serilog";
            public const string MinVersion = "2.0";
        }

        public static class NuGet
        {
            public const string Id = "Serilog";
            /// <summary>
            /// NuGet interval notation: version 2.0 or later, with no upper bound.
            /// </summary>
            public const string Versions = "[2.0,)";
        }

        /// <summary>
        /// Assembly-qualified names in "Type, Assembly" form, for resolving the types at runtime
        /// without a compile-time reference.
        /// </summary>
        public static class TypeName
        {
            public const string Logger = "Serilog.Core.Logger, Serilog";
            public const string LogEventLevel = "Serilog.Events.LogEventLevel, Serilog";
            public const string LogEvent = "Serilog.Events.LogEvent, Serilog";
            public const string LogEventProperty = "Serilog.Events.LogEventProperty, Serilog";
            public const string LogEventPropertyValue = "Serilog.Events.LogEventPropertyValue, Serilog";
            public const string ScalarValue = "Serilog.Events.ScalarValue, Serilog";
            public const string SafeAggregateSink = "Serilog.Core.Sinks.SafeAggregateSink, Serilog";
        }
    }
}
