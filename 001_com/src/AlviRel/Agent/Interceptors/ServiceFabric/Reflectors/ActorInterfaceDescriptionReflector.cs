/*
 * Wraps the actor interface description that the Service Fabric actors library builds for an
 * interface type. It reaches the library only through reflection. Create binds a static delegate
 * to the static ActorInterfaceDescription.Create(Type) method, calls it with the given type and
 * hands the result to the base reflector, which exposes the described methods. If the type, the
 * method or the binding is missing, a warning is logged and the delegate returns null, so the base
 * reflector ends up with an empty method list.
 */
using AlviRel.Log;
using System;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ActorInterfaceDescriptionReflector : InterfaceDescriptionReflector
    {
        private static readonly object SyncLock = new object();
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ActorInterfaceDescriptionReflector");
        private static Func<Type, object> _createDelegate;

        public ActorInterfaceDescriptionReflector(object interfaceDescription)
            : base(interfaceDescription)
        {
        }

        /// <summary>
        /// The delegate is built on the first call and reused afterwards, so the reflection lookups
        /// normally run once.
        /// </summary>
        public static InterfaceDescriptionReflector Create(Type type)
        {
            InitOnceCreateDelegate();
            return new ActorInterfaceDescriptionReflector(_createDelegate(type));
        }

        private static void InitOnceCreateDelegate()
        {
            // Every failure path below stores a null-returning lambda rather than null, so once
            // set this field stays non-null and the warnings are not repeated.
            if(_createDelegate != null)
            {
                return;
            }
            Func<Type, object> createDelegate;
            Type actorInterfaceDescriptionType = Type.GetType("Microsoft.ServiceFabric.Actors.Remoting.Description.ActorInterfaceDescription, Microsoft.ServiceFabric.Actors");
            if(actorInterfaceDescriptionType == null)
            {
                Log.Warn("Type Microsoft.ServiceFabric.Actors.Remoting.Description.ActorInterfaceDescription was not found");
                createDelegate = input => null;
            }
            else
            {
                var methodInfo = actorInterfaceDescriptionType.GetMethod("Create", new Type[] { typeof(Type) });
                if(methodInfo == null)
                {
                    Log.Warn("Method Microsoft.ServiceFabric.Actors.Remoting.Description.ActorInterfaceDescription::Create(System.Type) was not found");
                    createDelegate = input => null;
                }
                else
                {
                    // Passing false for throwOnBindFailure makes CreateDelegate return null
                    // instead of throwing when the method can't bind to Func<Type, object>; the
                    // next check handles that case.
                    createDelegate = (Func<Type, object>)Delegate.CreateDelegate(typeof(Func<Type, object>), methodInfo, false);
                    if(createDelegate == null)
                    {
                        Log.Warn("Method Microsoft.ServiceFabric.Actors.Remoting.Description.ActorInterfaceDescription::Create(System.Type) delegate creation failed");
                        createDelegate = input => null;
                    }
                }
            }

            lock(SyncLock)
            {
                _createDelegate = createDelegate;
            }
        }
    }
}
