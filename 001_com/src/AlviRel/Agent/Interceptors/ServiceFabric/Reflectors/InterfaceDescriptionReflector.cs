/*
 * Base class of the interface description reflectors. It holds the description object that a
 * subclass obtains, and on the first MethodsReflectors access it turns the description's Methods
 * member into an array of MethodDescriptionReflector. That array is then cached. The getter for
 * Methods lives in a static field, so one delegate serves every instance of this class and of its
 * subclasses.
 */
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using System.Reflection;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class InterfaceDescriptionReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.InterfaceDescriptionReflector");
        private static bool _warnedInterfaceDescriptionIsNull;
        private static DynamicMethodUtils.SafeGetterDelegate<object[], object> _methodsGetter;
        private MethodDescriptionReflector[] _methodsReflectors;
        private readonly object _interfaceDescription;

        protected InterfaceDescriptionReflector(object interfaceDescription)
        {
            // Uses the same warn-once-then-debug scheme as the proxy reflector; a null description
            // leaves the field null, and the method list later comes out empty.
            if (interfaceDescription == null)
            {
                Log.Log(_warnedInterfaceDescriptionIsNull ? LogLevel.Debug : LogLevel.Warn, "InterfaceDescription object is null, reflection would not work");
                _warnedInterfaceDescriptionIsNull = true;
                return;
            }
            _interfaceDescription = interfaceDescription;
        }

        public MethodDescriptionReflector[] MethodsReflectors
        {
            get
            {
                // The empty array returned on failure is non-null, so it is cached too and the
                // reflection is not retried for this instance.
                return _methodsReflectors ?? (_methodsReflectors = GetMethodsReflectors());
            }
        }

        private MethodDescriptionReflector[] GetMethodsReflectors()
        {
            if (_interfaceDescription != null)
            {
                DynamicMethodUtils.InitOnceGetterDelegate(ref _methodsGetter, _interfaceDescription, "Methods", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                var methods = _methodsGetter.Call(_interfaceDescription);
                if(methods != null)
                {
                    var serviceMethods = new MethodDescriptionReflector[methods.Length];
                    for (int i = 0; i < serviceMethods.Length; i++)
                    {
                        // Makes one wrapper per entry, in the order of the description's Methods
                        // array.
                        serviceMethods[i] = new MethodDescriptionReflector(methods[i]);
                    }
                    return serviceMethods;
                }
                
            }
            return new MethodDescriptionReflector[0];
        }
    }
}
