/*
 * Wraps an object whose type is known only at runtime and reads its Id and Name members through
 * getter delegates built by DynamicMethodUtils. The getters live in static fields, so they are set
 * up on the first read and shared by every instance afterwards. A null wrapped object makes Id
 * return 0 and Name return null.
 */
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class MethodDescriptionReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MethodDescriptionReflector");
        /// <summary>
        /// Shared by all instances: the first null constructor argument logs a warning, and later
        /// ones log only at debug level.
        /// </summary>
        private static bool _warnedMethodDescriptionIsNull;

        private static DynamicMethodUtils.SafeGetterDelegate<int, object> _idGetter;
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _nameGetter;

        private readonly object _methodDescription;

        public MethodDescriptionReflector(object methodDescription)
        {
            if (methodDescription == null)
            {
                Log.Log(_warnedMethodDescriptionIsNull ? LogLevel.Debug : LogLevel.Warn,
                    "MethodDescription object is null, reflection would not work");
                _warnedMethodDescriptionIsNull = true;
                return;
            }

            _methodDescription = methodDescription;
        }

        public int Id
        {
            get
            {
                if (_methodDescription != null)
                {
                    // Passed by ref so the static getter is filled in on first use; the flags let
                    // the member be found whether it is public or not, instance or static. Nothing
                    // is cached per instance, so each read calls the getter again.
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _idGetter, _methodDescription, "Id",
                        bindingAttr:
                        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

                    return _idGetter.Call(_methodDescription);
                }

                return 0;
            }
        }

        public string Name
        {
            get
            {
                if (_methodDescription != null)
                {
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _nameGetter, _methodDescription, "Name",
                        bindingAttr:
                        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

                    return _nameGetter.Call(_methodDescription);
                }

                return null;
            }
        }
    }
}
