/*
 * Reaches System.Diagnostics.Activity through reflection, with no compile-time reference to it.
 * isActive decides once, and lazily, whether the Activity type can be loaded, and outside dual
 * agent mode it is forced off in the constructor. getTraceId and SetTag fetch Activity.Current
 * through a cached static getter and wrap it in the IActivity proxy. Any exception is logged at
 * trace level and swallowed, so callers see null or no tag.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.util.csspecific;
using AlviRel.Agent;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class OtelBridge
    {
        /// <summary>
        /// Describes the members read from the runtime Activity object. The attributes name the
        /// runtime type behind it, and the runtime type that SetTag's return maps to.
        /// </summary>
        [RuntimeTarget("System.Diagnostics.Activity, System.Diagnostics.DiagnosticSource")]
        [NugetPackage("System.Diagnostics.DiagnosticSource")]
        public interface IActivity
        {
            object TraceId { get; }
            bool IsAllDataRequested { get; }
            [return: RuntimeType("System.Diagnostics.Activity, System.Diagnostics.DiagnosticSource")]
            object SetTag(string key, object value);
        }
        
        private static readonly ZeroParameterStaticMethod<object> _CurrentActivityGetter = new(RuntimeTypes.Diagnostics.Activity, "get_Current");
        private static readonly ReflectorActivator<object, IActivity> _ActivityActivator = new();
        private static readonly AlviRel.Log.ILogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.OtelBridge");

        /// <summary>
        /// null means not yet decided. The constructor sets false outside dual mode, so the type
        /// probe never runs there.
        /// </summary>
        private bool? _isActive;
        private object _initLock = new();

        public OtelBridge()
        {
            if (!AgentMode.isDual())
            {
                // This mode should not be used in other modes.
                _isActive = false;
            }
        }

        public bool isActive()
        {
            // Double-checked locking: the probe runs at most once, and every later call reads the
            // cached result without locking.
            if (_isActive == null)
            {
                lock (_initLock)
                {
                    if (_isActive == null)
                    {
                        try
                        {
                            // With throwOnError false, a type that cannot be resolved gives null
                            // instead of an exception; any other exception lands in the catch.
                            // Either way false is cached and the probe is not retried.
                            if (Type.GetType("System.Diagnostics.Activity, System.Diagnostics.DiagnosticSource", false) != null)
                            {
                                Log.Info("Activated");
                                _isActive = true;
                            }
                            else
                            {
                                Log.Warn("Remains inactive: System.Diagnostics.Activity not loaded into context.");
                                _isActive = false;
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Warn(e, $"Remains inactive: {e.Message}");
                            _isActive = false;
                        }
                    }
                }
            }

            return _isActive.Value;
        }

        /// <summary>
        /// Returns the current trace id (AD_TRACE_ID) iff an activation currently exists.
        /// </summary>
        internal string getTraceId()
        {
            if (isActive())
            {
                try
                {
                    // Null when no activity is current, which makes getTraceId return null.
                    var currentActivityOrNull = _CurrentActivityGetter.Invoke();
                    if (currentActivityOrNull != null)
                    {
                        // Note: receiving wrapper negates the need to "wrap" whenever it's being called,
                        //       since the real object always will be an Activity.
                        var wrapper = _ActivityActivator.New(currentActivityOrNull).Wrapper;
                        // A null TraceId also yields null, through the null-conditional.
                        return wrapper.TraceId?.ToString();
                    }
                }
                catch (Exception e)
                {
                    Log.Trace(e, $"Exception in getTraceId: {e.Message}");
                }
            }

            return null;
        }

        internal void setSpanAttribute(string attributeKey, long attributeValue)
        {
            // The long is boxed to object, so it is never null and passes SetTag's null check.
            SetTag(attributeKey, attributeValue);
        }

        internal void setSpanAttribute(string attributeKey, string attributeValue)
        {
            SetTag(attributeKey, attributeValue);
        }

        private void SetTag(string key, object value)
        {
            // A null value is skipped, so the string overload never sets a tag with a null value.
            if (isActive() && value != null)
            {
                try
                {
                    var currentActivityOrNull = _CurrentActivityGetter.Invoke();
                    if (currentActivityOrNull != null)
                    {
                        var wrapper = _ActivityActivator.New(currentActivityOrNull).Wrapper;
                        Log.Trace($"TraceId = {wrapper.TraceId}; Setting tag {key}={value}");
                        wrapper.SetTag(key, value);
                    }
                }
                catch (Exception e)
                {
                    Log.Trace(e, $"Exception in SetTag: {e.Message}");
                }
            }
        }
    }
}
