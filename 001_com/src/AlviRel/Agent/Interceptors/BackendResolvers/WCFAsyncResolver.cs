/*
 * Extracts the WCF action and remote endpoint address from an intercepted asynchronous call object
 * using reflection-built getters. The action is resolved once in the constructor by reading the
 * object's "operation" member and then that member's "Action". The remote address is read through
 * the Rpc, Channel, RemoteAddress chain.
 */
using AlviRel.Log;
using System.ServiceModel;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
	internal class WCFAsyncResolver : AWCFResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFSyncResolver");

        /// <summary>
        /// Built on the first GetRemoteAddress call and then shared by every instance.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<EndpointAddress, object> _getRemoteAddress;
        private static readonly string[] RemoteAddressGetterChain = new[] { "Rpc", "Channel", "RemoteAddress" };
        private const string ActionGetterString = "Action";
        private const string OperationGetterString = "operation";

        /// <summary>
        /// ResolveAction is static because it runs before the base constructor, when no instance
        /// state exists yet.
        /// </summary>
        public WCFAsyncResolver(object invokedObject) : base(ResolveAction(invokedObject), invokedObject)
        {
        }

        protected override EndpointAddress GetRemoteAddress(object invokedObject)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getRemoteAddress, invokedObject, RemoteAddressGetterChain);

            return _getRemoteAddress.Call(invokedObject);
        }

        /// <summary>
        /// Returns null when the invoked object or its operation is null; otherwise returns the
        /// operation's Action string.
        /// </summary>
        private static string ResolveAction(object invokedObject)
        {
            if (invokedObject == null)
                return null;

            var operation = DynamicMethodUtils.InitOnceGetterDelegateCache<object, object>(invokedObject, OperationGetterString).Call(invokedObject);

            if (operation == null)
                return null;

            return DynamicMethodUtils.InitOnceGetterDelegateCache<string, object>(operation, ActionGetterString).Call(operation);
        }
        /// <summary>
        /// Uses the RemoteAddress property supplied by the base class.
        /// </summary>
        public string GetDetails()
        {
            return RemoteAddress.ToString();
        }
    }
}
