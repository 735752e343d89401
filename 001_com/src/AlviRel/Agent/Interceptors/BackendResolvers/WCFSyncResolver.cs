/*
 * Identifies synchronous WCF calls. The SOAP action comes from the headers of the first
 * parameter's Message and goes to the base resolver together with the invoked object, and the
 * endpoint is read from the invoked object's RemoteAddress property.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    internal class WCFSyncResolver : AWCFResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFSyncResolver");
        private const String RemoteAddressPropertName = "RemoteAddress";

        public WCFSyncResolver(Object invokedObject, Object[] paramValues) : base(ResolveAction(paramValues), invokedObject)
        {
        }

        protected override EndpointAddress GetRemoteAddress(Object invokedObject)
        {
            if (invokedObject == null)
            {
                return null;
            }
            // The getter delegate is looked up for the invoked object and the property name, and
            // then called on that same object.
            return DynamicMethodUtils.InitOnceGetterDelegateCache<EndpointAddress, Object>(invokedObject,
                RemoteAddressPropertName).Call(invokedObject);
        }

        private static String ResolveAction(object[] paramValues)
        {
            // The first parameter must be a Message; anything else, including null, gives a null
            // action.
            var message = paramValues[0] as Message;
            if (message == null)
            {
                return null;
            }
            return message.Headers.Action;
        }
    }
}
