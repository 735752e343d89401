/*
 * Binds ServiceInterfaceDescription.CreateUsingCRCId(Type, bool) into a Func<Type, bool, object>
 * held in a static field, and wraps what it returns in InterfaceDescriptionReflector objects.
 * Create resolves the delegate on its first call, then calls it with the given type and true, and
 * wraps whatever comes back in a new reflector. A missing type or method, or a failed bind, is
 * logged as a warning and replaced by a delegate that returns null, so callers still get a
 * wrapper.
 */
using System;
using System.Reflection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ServiceInterfaceDescriptionv2Reflector : InterfaceDescriptionReflector
    {
        private static readonly object SyncLock = new object();

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ServiceInterfaceDescriptionv2Reflector");

        /// <summary>
        /// Static, so the resolved delegate is shared by all calls; it stays null until
        /// InitOnceCreateDelegate has run.
        /// </summary>
        private static Func<Type, bool, object> _createDelegate;

        public ServiceInterfaceDescriptionv2Reflector(object serviceInterfaceDescription) : base(
            serviceInterfaceDescription)
        {
        }

        public static InterfaceDescriptionReflector Create(Type type)
        {
            InitOnceCreateDelegate();

            var serviceInterfaceDescriptionObject =
                _createDelegate(type, true);
            return new ServiceInterfaceDescriptionv2Reflector(serviceInterfaceDescriptionObject);
        }

        private static void InitOnceCreateDelegate()
        {
            // Threads that race past this null check each resolve the method; the lock protects
            // only the final store, and any winner holds an equivalent delegate.
            if (_createDelegate == null)
            {
                Func<Type, bool, object> newCreateDelegate;
                // Searched first in the Microsoft.ServiceFabric.Services assembly and then in
                // Microsoft.ServiceFabric.Services.Remoting.
                var serviceInterfaceDescriptionType =
                                Type.GetType("Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription, Microsoft.ServiceFabric.Services")
                            ?? Type.GetType("Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription, Microsoft.ServiceFabric.Services.Remoting");
                if (serviceInterfaceDescriptionType == null)
                {
                    Log.Warn(
                        "Type Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription was not found");
                    newCreateDelegate = (input, input2) => null;
                }
                else
                {
                    // Both a Type and a bool parameter are required, so an overload with a
                    // different signature is not picked up.
                    var createMethodInfo = serviceInterfaceDescriptionType.GetMethod("CreateUsingCRCId",
                        new[] { typeof(Type), typeof(bool) });

                    if (createMethodInfo == null)
                    {
                        Log.Warn(
                            "Method Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription::CreateUsingCRCId(System.Type, bool) was not found");
                        newCreateDelegate = (input, input2) => null;
                    }
                    else
                    {
                        // A false throwOnBindFailure makes CreateDelegate return null on a
                        // signature mismatch, and the check below catches that case.
                        newCreateDelegate =
                            (Func<Type, bool, object>)Delegate.CreateDelegate(typeof(Func<Type, bool, object>),
                                createMethodInfo, false);
                        if (newCreateDelegate == null)
                        {
                            Log.Warn(
                                "Method Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription::CreateUsingCRCId(System.Type, bool) delegate creation failed");
                            newCreateDelegate = (input, input2) => null;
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
