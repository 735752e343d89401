/*
 * Builds InterfaceDescriptionReflector wrappers around objects made by calling the static
 * Create(Type) method of Service Fabric's ServiceInterfaceDescription type through reflection. The
 * first call to Create resolves that method into a typed delegate and stores it in a static field,
 * so later calls invoke the delegate directly. If the type, the method or the delegate cannot be
 * obtained, a warning is logged and a delegate returning null takes its place, so Create still
 * returns a wrapper, around null.
 */
using System;
using System.Reflection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ServiceInterfaceDescriptionReflector : InterfaceDescriptionReflector
    {
        private static readonly object SyncLock = new object();

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ServiceInterfaceDescriptionReflector");

        private static Func<Type, object> _createDelegate;

        public ServiceInterfaceDescriptionReflector(object serviceInterfaceDescription) : base(
            serviceInterfaceDescription)
        {
        }

        public static InterfaceDescriptionReflector Create(Type type)
        {
            InitOnceCreateDelegate();

            var serviceInterfaceDescriptionObject =
                _createDelegate(type);
            return new ServiceInterfaceDescriptionReflector(serviceInterfaceDescriptionObject);
        }

        private static void InitOnceCreateDelegate()
        {
            // Several threads may pass this check together and each build a delegate; the lock
            // guards only the final store, and every thread stores an equivalent delegate, so the
            // last writer simply wins.
            if (_createDelegate == null)
            {
                Func<Type, object> newCreateDelegate;
                // The type is looked up first in the Microsoft.ServiceFabric.Services assembly and
                // then in Microsoft.ServiceFabric.Services.Remoting; the first one found is used.
                var serviceInterfaceDescriptionType =
                                Type.GetType("Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription, Microsoft.ServiceFabric.Services")
                            ??  Type.GetType("Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription, Microsoft.ServiceFabric.Services.Remoting");
                if (serviceInterfaceDescriptionType == null)
                {
                    Log.Warn(
                        "Type Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription was not found");
                    newCreateDelegate = input => null;
                }
                else
                {
                    var createMethodInfo = serviceInterfaceDescriptionType.GetMethod("Create",
                        new[] {typeof(Type)});

                    if (createMethodInfo == null)
                    {
                        Log.Warn(
                            "Method Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription::Create(System.Type) was not found");
                        newCreateDelegate = input => null;
                    }
                    else
                    {
                        // With throwOnBindFailure set to false, CreateDelegate returns null
                        // instead of throwing when the method cannot bind to Func<Type, object>,
                        // and the check below handles that case.
                        newCreateDelegate =
                            (Func<Type, object>) Delegate.CreateDelegate(typeof(Func<Type, object>),
                                createMethodInfo, false);
                        if (newCreateDelegate == null)
                        {
                            Log.Warn(
                                "Method Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription::Create(System.Type) delegate creation failed");
                            newCreateDelegate = input => null;
                        }
                    }
                }

                lock (SyncLock)
                {
                    _createDelegate = newCreateDelegate;
                }
            }
        }
    }
}
