/*
 * Flattens reflected transport operations into one array of outgoing-operation wrappers, multicast
 * first and then unicast, and treats a null collection as empty, so one multicast and no unicast
 * list yields a length-1 array.
 */
using System.Linq;
using AlviRel.Common.Utilities.Reflection;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    public static class TransportOperationsExtensions
    {
        private static readonly ReflectorActivator<object, IOutgoingTransportOperation> Activator =
            new ReflectorActivator<object, IOutgoingTransportOperation>(ReflectorType.Default);
        
        public static IOutgoingTransportOperation[] OutgoingTransportOperations(
            this ITransportOperations transportOperations)
        {
            return (transportOperations.MulticastTransportOperations ?? Enumerable.Empty<object>())
                .Concat(transportOperations.UnicastTransportOperations ?? Enumerable.Empty<object>())
                .Select(it => Activator.New(it).Wrapper).ToArray();
        }
    }
}
