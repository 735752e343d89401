/*
 * Holds process-wide switches that decide how ASP.NET Core requests are instrumented and named.
 * The two setter methods parse raw configuration strings into nullable fields, and the read-only
 * properties combine those fields. An explicitly configured instrumentation mode wins over the
 * legacy boolean, and choosing Http turns MVC-based naming off. The weak-reference switch keeps a
 * matching reflector kind, which other code reads through GetReflectorType.
 */
using AlviRel.Common.Utilities.Reflection;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    internal static class AspDotNetCoreConfiguration
    {
        public static volatile bool EumEnabled = true;
        
        public const string NamingControllerActionProperty = "aspdotnet-core-naming-controlleraction";
        public const string NamingControllerAreaProperty = "aspdotnet-core-naming-controllerarea";
        public static bool ControllerActionNamingEnabled
        {
            get => _ControllerActionNamingEnabled;
            set => _ControllerActionNamingEnabled = value;
        }

        public static bool ControllerAreaNamingEnabled
        {
            get => _ControllerAreaNamingEnabled;
            set => _ControllerAreaNamingEnabled = value;
        }

        /// <summary>
        /// Because null is not Http, an unconfigured mode still allows MVC naming. Example: nothing
        /// configured and both flags at their default true gives true, while configuring Http gives
        /// false whatever the flags say.
        /// </summary>
        public static bool ShouldUseMvcNaming
        {
            get => _ConfiguredInstrumentation != Instrumentation.Http &&
                   (ControllerAreaNamingEnabled || ControllerActionNamingEnabled);
        }
        
        
        public const string LegacyInstrumentationProperty = "aspdotnet-core-legacy-instrumentation";
        public const string InstrumentationNodeProperty = "aspdotnet-core-instrumentation";

        /// <summary>
        /// The legacy boolean only decides the result while no mode is configured and the boolean
        /// is true. Every other combination comes down to comparing the configured mode with
        /// Legacy. Example: mode null and legacy true gives true; mode Endpoint and legacy true
        /// gives false; nothing set gives false because null is not Legacy.
        /// </summary>
        public static bool LegacyInstrumentationEnabled
        {
            get => _ConfiguredInstrumentation.HasValue || !_LegacyInstrumentationEnabled.HasValue ||
                   _LegacyInstrumentationEnabled.Value == false
                ? _ConfiguredInstrumentation == Instrumentation.Legacy
                : true;
        }

        public static Instrumentation? ConfiguredInstrumentation => _ConfiguredInstrumentation;

        private static volatile bool _ControllerActionNamingEnabled = true;
        private static volatile bool _ControllerAreaNamingEnabled = true;
        private static bool? _LegacyInstrumentationEnabled = null;
        private static Instrumentation? _ConfiguredInstrumentation = null;
        
        public enum Instrumentation
        {
            Legacy,
            ResourceInvoker,
            Endpoint,
            Http
        }

        private static readonly Log.LazyLogger Log = new ("com.alvirel.tm.AspDotNetCoreConfiguration");

        /// <summary>
        /// A value that does not parse as a boolean leaves the previous setting untouched, so the
        /// field stays null until a valid true or false is supplied.
        /// </summary>
        public static void SetLegacyInstrumentationFromProperty(string propertyValue)
        {
            if (bool.TryParse(propertyValue, out var enabled))
            {
                _LegacyInstrumentationEnabled = enabled;
            }
        }

        /// <summary>
        /// A valid value overrides any legacy setting, and the log says so. An invalid value clears
        /// the mode back to null, so LegacyInstrumentationEnabled and ShouldUseMvcNaming fall back
        /// to their unconfigured behaviour.
        /// </summary>
        public static void SetConfiguredInstrumentationFromProperty(string propertyValue)
        {
            if (com.alvirel.ee.util.enums.EnumHelper.tryParse<Instrumentation>(propertyValue, true, out var value))
            {
                if (_LegacyInstrumentationEnabled.HasValue)
                {
                    Log.Info($"{InstrumentationNodeProperty} configured to {value}. Ignoring setting in property {LegacyInstrumentationProperty} = {_LegacyInstrumentationEnabled.Value}.");
                }
                else
                {
                    Log.Info($"{InstrumentationNodeProperty} configured to {value}");
                }
                _ConfiguredInstrumentation = value;
            }
            else
            {
                Log.Warn($"{InstrumentationNodeProperty} does not contain a valid option [{propertyValue}]. Reverting to default behavior.");
                _ConfiguredInstrumentation = null;
            }
        }

        /// <summary>
        /// Both fields start as true and Weak and are only written together in the setter below, so
        /// the reflector kind stays paired with the flag.
        /// </summary>
        private static bool _useWeakReferences = true;
        private static ReflectorType _reflectorType = ReflectorType.Weak;
        public const string WeakReferencesProperty = "aspdotnet-core-weak-references";
        /// <summary>
        /// The reflector type changes only on a real transition; Weak when weak references are
        /// used, Strong otherwise.
        /// </summary>
        public static bool UseWeakReferences
        {
            get => _useWeakReferences;
            set
            {
                if (_useWeakReferences != value)
                {
                    _useWeakReferences = value;
                    _reflectorType = _useWeakReferences ? ReflectorType.Weak : ReflectorType.Strong;
                }
            }
        }

        /// <summary>
        /// Handed to ReflectorActivator constructors as a delegate rather than as a fixed value.
        /// </summary>
        public static ReflectorType GetReflectorType()
        {
            return _reflectorType;
        }
    }
}
