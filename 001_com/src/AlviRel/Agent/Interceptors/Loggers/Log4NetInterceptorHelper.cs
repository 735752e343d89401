/*
 * Reads a logger's name by reflection, first from the invoked object's Logger member and then from
 * that logger's Name member. Any failure in either step sets a static flag, after which every
 * later call returns null at once.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.util.reflect;

namespace AlviRel.Agent.Interceptors.loggers
{
    public abstract class Log4NetInterceptorHelper
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.error.Log4NetInterceptorHelper");
        /// <summary>
        /// Shared by all callers; it is set on the first reflection exception and never cleared.
        /// </summary>
        private static bool _isExceptionThrown;

        internal static string GetLoggerName(object invokedObject)
        {
            if (_isExceptionThrown)
            {
                // Skips further reflection once either lookup has failed anywhere.
                Log.Trace("Returning null because an exception was thrown before");
                return null;
            }

            object loggerObject = null;

            try
            {
                loggerObject = ReflectionUtility.invokeSimplePropertyOrFieldGetter(invokedObject, "Logger", false);
            }
            catch (Exception e)
            {
                _isExceptionThrown = true;
                Log.Trace(e, "Cannot find the property Logger");
            }

            // A missing or null Logger gives null without setting the failure flag.
            if (loggerObject == null)
            {
                return null;
            }

            try
            {
                // A Name that is not a string gives null through the as-cast.
                return ReflectionUtility.invokeSimplePropertyOrFieldGetter(loggerObject, "Name", false) as string;
            }
            catch (Exception e)
            {
                _isExceptionThrown = true;
                Log.Trace(e, "Cannot find the property Name");
            }

            return null;
        }
    }
}
