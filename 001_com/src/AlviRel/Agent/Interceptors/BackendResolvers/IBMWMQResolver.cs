/*
 * Describes an IBM MQ messaging backend with a fixed host "Host", destination type "Queue" and
 * vendor "IBM", reported as a DOTNETMessaging exit point. Only the destination is read from the
 * invoked object, through a getter for its objectName member. That getter is held in a static
 * delegate shared by all instances.
 */
using System.Reflection;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    internal class IBMWMQResolver : JMSBackendResolver
    {
        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.DOTNETMessaging;
        }

        public static DynamicMethodUtils.SafeGetterDelegate<string, object> GetQueueNameDelegate;
        public static void InitGetQueueNameDelegate(object queue)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref GetQueueNameDelegate, 
                queue, "objectName", false,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        }

        public override string GetHost(object invokedObject)
        {
            return "Host";
        }

        public override string GetDestination(object invokedObject)
        {
            // Called before every read, so the shared delegate is set up from the invoked object
            // before Call uses it.
            InitGetQueueNameDelegate(invokedObject);
            return GetQueueNameDelegate.Call(invokedObject);
        }

        public override string GetDestinationType(object invokedObject)
        {
            return "Queue";
        }

        public override string GetVendor(object invokedObject)
        {
            return "IBM";
        }
    }
}
